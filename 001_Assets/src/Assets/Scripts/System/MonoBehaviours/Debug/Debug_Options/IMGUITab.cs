/*
 * Holds one named debug GUI tab with its draw callback and its own scroll position.
 */
using UnityEngine;
using System;

public class IMGUITab
{
	public readonly string name;
	public readonly Action onGUI;
	
	public Vector2 scrollPosition;
	
	public IMGUITab(string name, Action onGUI) 
	{ 
		this.name = name; 
		this.onGUI = onGUI;
		
		scrollPosition = Vector2.zero;
	}	
}
