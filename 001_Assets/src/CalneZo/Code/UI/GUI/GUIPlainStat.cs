/*
 * Shows one named stat as a progress bar whose fill colour is sampled from the gradient at the
 * same 0 to 1 value as the fill.
 */
using UnityEngine;

public class GUIPlainStat : MonoBehaviour 
{
    [SerializeField]
    UILabel statNameLabel;

    [SerializeField]
    UIProgressBar statValueBar;

    [SerializeField]
    Gradient gradient = new Gradient { colorKeys = new[] { new GradientColorKey(Color.red, 0), new GradientColorKey(Color.yellow, 0.75f), new GradientColorKey(Color.green, 1) } };

    public void Initialize(string name, float value = 0)
    {
        statNameLabel.text = name;
        SetValue(value);
    }

    public void SetValue(float value)
    {
        statValueBar.value = value;
        // With the default gradient, 0.75 tints the bar yellow and 1 tints it green.
        statValueBar.foregroundWidget.color = gradient.Evaluate(value);
    }
}
