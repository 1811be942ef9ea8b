/*
 * Counts a label's number from startAtThis to endAtThis over timeToCount seconds of unscaled time,
 * writing each frame's value formatted with displayParameters inside displayFormat.
 */
using UnityEngine;

public class LabelCounter : MonoBehaviour
{
    [SerializeField]
    UILabel label;

    public UILabel Label
    {
        get
        {
            return label;
        }
    }

    [SerializeField]
    [Tooltip("How long it takes to get from our number's starting value to our desired value.  The smaller this is, the faster it will tick.")]
    float timeToCount;
    public bool startOnAwake = false;
    public float startAtThis;
    public float endAtThis;
    float timer;
    bool active;

    public string displayParameters = string.Empty;
    public string displayFormat = "{0}";

    public void StartCountdown()
    {
        active = true;
    }

    void Start()
    {
        if (startOnAwake)
            StartCountdown();
    }

    void Update()
    {
        if (active) 
        {
            
            // The value is sampled before the timer advances, so the first frame shows the start
            // value. Counting 0 to 100 over 2 s shows 50 at 1 s, and the last frame snaps to 100.
            float num = Mathf.Lerp(startAtThis, endAtThis, (timer / timeToCount));
            timer += Time.unscaledDeltaTime;
            if (timer >= timeToCount)
            {
                active = false;
                num = endAtThis;
            }

            label.text = string.Format(displayFormat, num.ToString(displayParameters));

        }
    }

    public void Reset()
    {
        timer = 0;
    }
}
