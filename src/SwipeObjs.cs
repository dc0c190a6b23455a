/*
 * Scrolls a row of group transforms vertically, following the value of a SwipeControl. Start
 * derives the scroll range from the group count and device mode, then configures and sets up the
 * control. Each frame, Update disables swiping while the help object is active. It also places
 * every group so that the group whose index matches the control's smooth value sits at minXPos.
 * Start must run again whenever obj is replaced, because the range, maxValue and smoothing factor
 * all depend on its length.
 */
using System;
using UnityEngine;

[Serializable]
public class SwipeObjs : MonoBehaviour
{
	public SwipeControl swipeCtrl;

	public Transform[] obj;

	[NonSerialized]
	public static int objCount;

	public float minXPos;

	public float maxXPos;

	private float xDist;

	private float swipeSmoothFactor;

	private float rememberYPos;

	[NonSerialized]
	public static int curPos;

	[NonSerialized]
	public static string mapActivated;

	private string tempCDev;

	private float grid;

	public GameObject gHelp;

	public SwipeObjs()
	{
		this.obj = new Transform[0];
		this.swipeSmoothFactor = 1f;
	}

	/// <summary>
	/// Despite their names, minXPos and maxXPos are applied to each group's local y in Update.
	/// </summary>
	public virtual void Start()
	{
		this.tempCDev = PlayerPrefs.GetString("curDev");
		if (this.tempCDev == "L")
		{
			this.minXPos = 0.6f;
		}
		else
		{
			this.minXPos = 0.5f;
			this.grid = 1.225f;
		}
		if (this.tempCDev == "L")
		{
			this.maxXPos = (this.obj.Length - 1) * 7.445f;
		}
		else
		{
			this.maxXPos = (this.obj.Length - 1) * 6.285f;
		}
		if (!this.swipeCtrl)
		{
			this.swipeCtrl = (SwipeControl)base.gameObject.AddComponent(typeof(SwipeControl));
		}
		this.swipeCtrl.skipAutoSetup = true;
		this.swipeCtrl.clickEdgeToSwitch = false;
		if (this.tempCDev == "L")
		{
			this.swipeCtrl.SetMouseRect(new Rect((Screen.width - Screen.width / 2.1f) / 2f, Screen.height * 0.15f, Screen.width / 1.35f, Screen.height / 1.175f));
		}
		else
		{
			this.swipeCtrl.SetMouseRect(new Rect((Screen.width - Screen.width * 0.95f) / 2f, Screen.height * 0.15f, Screen.width * 0.95f, Screen.height * 0.9f));
		}
		// The swipe range runs from 0 to the last group index.
		SwipeControl.maxValue = this.obj.Length - 1f;
		if (this.tempCDev == "L")
		{
			if (this.obj.Length > 1)
			{
				this.swipeCtrl.partWidth = Screen.width / 2f;
			}
		}
		else if (this.tempCDev == "P" && this.obj.Length > 1)
		{
			this.swipeCtrl.partWidth = Screen.width / 1.2f;
		}
		this.swipeCtrl.Setup();
		// Update only uses this factor when there are at least two groups, because one group would
		// make it 1/0.
		this.swipeSmoothFactor = 1f / SwipeControl.maxValue;
		if (this.obj.Length > 0)
		{
			this.rememberYPos = this.obj[0].localPosition.y;
		}
	}

	public virtual void Update()
	{
		if (this.gHelp != null)
		{
			if (this.gHelp.active && SwipeControl.controlEnabled)
			{
				SwipeControl.controlEnabled = false;
			}
			else if (!this.gHelp.active && !SwipeControl.controlEnabled)
			{
				SwipeControl.controlEnabled = true;
			}
		}
		// Fixed scaling values for 2 to 20 groups. Any other length keeps the value from Start or
		// an earlier frame.
		int length = this.obj.Length;
		if (length == 2)
		{
			this.grid = 0.9f;
		}
		else if (length == 3)
		{
			this.grid = 0.94f;
		}
		else if (length == 4)
		{
			this.grid = 0.9525f;
		}
		else if (length == 5)
		{
			this.grid = 0.96f;
		}
		else if (length == 6)
		{
			this.grid = 0.9625f;
		}
		else if (length == 7)
		{
			this.grid = 0.967f;
		}
		else if (length == 8)
		{
			this.grid = 0.9685f;
		}
		else if (length == 9)
		{
			this.grid = 0.96975f;
		}
		else if (length == 10)
		{
			this.grid = 0.9715f;
		}
		else if (length == 11)
		{
			this.grid = 0.9725f;
		}
		else if (length == 12)
		{
			this.grid = 0.9735f;
		}
		else if (length == 13)
		{
			this.grid = 0.9745f;
		}
		else if (length == 14)
		{
			this.grid = 0.9755f;
		}
		else if (length == 15)
		{
			this.grid = 0.9765f;
		}
		else if (length == 16)
		{
			this.grid = 0.9775f;
		}
		else if (length == 17)
		{
			this.grid = 0.9785f;
		}
		else if (length == 18)
		{
			this.grid = 0.979f;
		}
		else if (length == 19)
		{
			this.grid = 0.9795f;
		}
		else if (length == 20)
		{
			this.grid = 0.98f;
		}
		// A worked portrait example with 3 groups: max = 12.57 and min = 0.5. Then xDist = 12.07 /
		// 0.94 ≈ 12.84, and each group is spaced 12.84 / 2 ≈ 6.42 apart.
		this.xDist = (this.maxXPos - this.minXPos) / this.grid;
		if (this.obj.Length > 1)
		{
			for (int i = 0; i < this.obj.Length; i++)
			{
				// This equals minXPos + (smoothValue − i) × xDist / (n − 1). At smoothValue 0 the
				// groups in the example sit at 0.5, -5.92 and -12.34, and at smoothValue 1 group 1
				// is at 0.5.
				float posY = this.minXPos - i * (this.xDist * this.swipeSmoothFactor) + this.swipeCtrl.smoothValue * this.swipeSmoothFactor * this.xDist;
				Vector3 position = this.obj[i].localPosition;
				position.y = posY;
				this.obj[i].localPosition = position;
				if (this.tempCDev == "L")
				{
					Vector3 positionL = this.obj[i].localPosition;
					positionL.x = -0.3f;
					this.obj[i].localPosition = positionL;
				}
				else if (this.tempCDev == "P")
				{
					Vector3 positionP = this.obj[i].localPosition;
					positionP.x = 0.2f;
					this.obj[i].localPosition = positionP;
				}
			}
		}
		else if (this.obj.Length != 0)
		{
			if (this.tempCDev == "L")
			{
				Vector3 positionX = this.obj[0].localPosition;
				positionX.x = -0.3f;
				this.obj[0].localPosition = positionX;
				Vector3 positionY = this.obj[0].localPosition;
				positionY.y = 0.6f;
				this.obj[0].localPosition = positionY;
			}
			else
			{
				Vector3 positionX = this.obj[0].localPosition;
				positionX.x = 0.2f;
				this.obj[0].localPosition = positionX;
				Vector3 positionY = this.obj[0].localPosition;
				positionY.y = 0.9f;
				this.obj[0].localPosition = positionY;
			}
		}
	}
}
