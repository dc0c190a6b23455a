using System;
using UnityEngine;

/// <summary>
/// Swipe control of the intro pages: the same drag as SwipeControl, with every member kept by
/// this instance.
/// </summary>
[Serializable]
public class SwControlAwal : SwipeBase
{
	public float maxValue;
	public float currentValue;
	public bool controlEnabled = true;
	public bool dragging;

	protected override float Max { get { return maxValue; } }
	protected override float Current { get { return currentValue; } set { currentValue = value; } }
	protected override bool ControlOn { get { return controlEnabled; } }
	protected override bool Dragging { set { dragging = value; } }
}
