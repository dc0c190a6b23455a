/*
 * Lays out a row of objects along the x axis and slides them together as a swipe controller's
 * smoothed value changes. Start assigns textures, derives the x span from minXPos and maxXPos, and
 * sets the controller up for full-screen input before calling its Setup. Update then repositions
 * every object each frame.
 */
using System;
using UnityEngine;

[Serializable]
public class SwObjAwal : MonoBehaviour
{
	public SwControlAwal swipeCtrl;
	
	public Transform[] obj;
	
	public Renderer bObj;
	
	public Texture2D[] tObj;

	public Texture2D[] tObjIphone;

	public float minXPos;

	public float maxXPos;

	private float xDist;

	private float xDistFactor;

	private float swipeSmoothFactor;

	private float rememberYPos;

	[NonSerialized]
	public static int curPos;

	[NonSerialized]
	public static string mapActivated;

	public SwObjAwal()
	{
		maxXPos = 115;
		swipeSmoothFactor = 1f;
	}
	
	public virtual void Start()
	{
		Debug.LogWarning("mulai");
		for (int i = 0; i < obj.Length; i++)
		{
			obj[i].renderer.material.mainTexture = tObjIphone[i];
		}
		bObj.material.mainTexture = tObj[4];
		xDist = maxXPos - minXPos;
		xDistFactor = 1f / xDist;
		swipeCtrl.skipAutoSetup = true;
		swipeCtrl.clickEdgeToSwitch = false;
		swipeCtrl.SetMouseRect(new Rect(0, 0, Screen.width, Screen.height));
		swipeCtrl.maxValue = obj.Length - 1;
		swipeCtrl.partWidth = (Screen.width / swipeCtrl.maxValue);
		swipeCtrl.Setup();
		swipeSmoothFactor = 1f / swipeCtrl.maxValue;
		rememberYPos = obj[0].position.y;
	}
	
	public virtual void Update()
	{
		for (int i = 0; i < obj.Length; i++)
		{
			// Each object sits i parts of xDist/maxValue past minXPos, shifted left by smoothValue
			// parts; with minXPos 0, maxXPos 115 and five objects a part is 28.75, so object 2 at
			// smoothValue 1 sits at 28.75.
			float xPos = minXPos + i * (xDist * swipeSmoothFactor) - swipeCtrl.smoothValue * swipeSmoothFactor * xDist;
			Vector3 pos = obj[i].position;
			pos.x = xPos;
			obj[i].position = pos;
		}
	}
}
