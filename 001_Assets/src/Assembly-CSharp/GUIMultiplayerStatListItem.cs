/*
 * Binds one key/value row of a stats list: Initialize sets both labels' text and colour,
 * UpdateValue later replaces only the value text, and Height reports the row widget's height for
 * grid spacing.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class GUIMultiplayerStatListItem : MonoBehaviour
{
	[SerializeField]
	private UIWidget contentWidget;
	[SerializeField]
	private UILabel keyLabel;
	[SerializeField]
	private UILabel valueLabel;
	[SerializeField]
	private AudioClip subtitleSound;
	public Animator animator;
	public void PlaySubtitleSound()
	{
		GUIManager.PlayGUISound(subtitleSound);
	}
	public int Height { get { return contentWidget.height; } }
	public void Initialize(string key, Color keyColor, string value, Color valueColor)
	{
		keyLabel.text = key;
		keyLabel.color = keyColor;
		valueLabel.text = value;
		valueLabel.color = valueColor;
	}
	public void UpdateValue(string value)
	{
		valueLabel.text = value;
	}
}
