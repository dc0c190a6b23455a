using System;
using UnityEngine;

/// <summary>
/// Swipe control of the library pages. The pages of every library share one value, so the value,
/// its range, the switch and the drag state are static.
/// </summary>
[Serializable]
public class SwipeControl : SwipeBase
{
	[NonSerialized]
	public static float maxValue;
	[NonSerialized]
	public static float currentValue;
	[NonSerialized]
	public static bool controlEnabled = true;
	[NonSerialized]
	public static bool dragging;

	protected override float Max { get { return maxValue; } }
	protected override float Current { get { return currentValue; } set { currentValue = value; } }
	protected override bool ControlOn { get { return controlEnabled; } }
	protected override bool Dragging { set { dragging = value; } }
}

/// <summary>
/// A horizontal drag inside the mouse rect (touch or mouse) moves the value one step for each
/// partWidth pixels dragged while control is on; dragging left goes to the next value. The value
/// stays within 0..Max, and smoothValue eases toward it every frame.
/// </summary>
public abstract class SwipeBase : MonoBehaviour
{
	public bool skipAutoSetup;
	public bool clickEdgeToSwitch;
	public float partWidth = 100f;
	public int startValue;
	public float smoothValue;

	private Rect mouseRect;
	private bool held;
	private float pressX;
	private float pressValue;

	protected abstract float Max { get; }
	protected abstract float Current { get; set; }
	protected abstract bool ControlOn { get; }
	protected abstract bool Dragging { set; }

	public virtual void Start()
	{
		if (!skipAutoSetup) Setup();
	}

	public void Setup()
	{
		Current = startValue;
		smoothValue = startValue;
	}

	public void SetMouseRect(Rect rect)
	{
		mouseRect = rect;
	}

	public virtual void Update()
	{
		bool down = Input.touchCount > 0 || Input.GetMouseButton(0);
		Vector2 at = Input.touchCount > 0 ? Input.GetTouch(0).position : (Vector2)Input.mousePosition;
		if (down && !held && ControlOn && mouseRect.Contains(at))
		{
			held = true;
			pressX = at.x;
			pressValue = Current;
		}
		else if (down && held)
		{
			float dragged = pressX - at.x;
			if (Mathf.Abs(dragged) > 10f) Dragging = true;
			if (ControlOn) Current = Mathf.Clamp(pressValue + (int)(dragged / partWidth), 0f, Max);
		}
		else if (!down && held)
		{
			held = false;
			Dragging = false;
			// A click, not a drag, near the left or right edge steps back or on.
			if (clickEdgeToSwitch && ControlOn && Mathf.Abs(pressX - at.x) <= 10f)
			{
				if (at.x < mouseRect.x + mouseRect.width * 0.1f) Current = Mathf.Clamp(Current - 1f, 0f, Max);
				else if (at.x > mouseRect.xMax - mouseRect.width * 0.1f) Current = Mathf.Clamp(Current + 1f, 0f, Max);
			}
		}
		smoothValue = Mathf.Lerp(smoothValue, Current, Time.deltaTime * 10f);
	}
}
