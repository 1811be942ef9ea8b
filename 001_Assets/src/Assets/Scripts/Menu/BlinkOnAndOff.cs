using UnityEngine;

public class BlinkOnAndOff : MonoBehaviour 
{
	public UISprite spriteToMakeBlink;

	//the time you want the sprite to stay on
	private const float TimeBlinkedOn = 0.5f;

	//the time you want the sprite to stay off
	private const float TimeBlinkedOff = 0.3f;

	//the state the blink is currently in
	bool blinkedOn = true;

	//the time our last blink began
	float momentOfLastBlinkChangeState = float.MinValue;

	/// <summary>
	/// Uses Time.realtimeSinceStartup, which Time.timeScale does not affect, so blinking continues
	/// while the game is paused. The last change starts at float.MinValue, so the very first Update
	/// already switches to the off phase.
	/// </summary>
	void Update()
	{
		//the blink is currently on
		if (blinkedOn)
		{
			//check if it has already been on longer than TimeBlinkedOn
			if (Time.realtimeSinceStartup > momentOfLastBlinkChangeState + TimeBlinkedOn)
			{
				//switch the blink to off
				momentOfLastBlinkChangeState = Time.realtimeSinceStartup;
				spriteToMakeBlink.color = new Color(spriteToMakeBlink.color.r, spriteToMakeBlink.color.g, spriteToMakeBlink.color.b, TimeBlinkedOff);
				blinkedOn = false;
			}
		}
		else //the blink is currently off
		{
			//check if it has already been off longer than TimeBlinkedOff
			if (Time.realtimeSinceStartup > momentOfLastBlinkChangeState + TimeBlinkedOff)
			{
				//switch the blink to on
				momentOfLastBlinkChangeState = Time.realtimeSinceStartup;
				spriteToMakeBlink.color = new Color(spriteToMakeBlink.color.r, spriteToMakeBlink.color.g, spriteToMakeBlink.color.b, 1.0f);
				blinkedOn = true;
			}
		}
	}
}
