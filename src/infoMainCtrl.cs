/*
 * Shows bgItem and an info4 banner near the bottom of the screen only while the PlayerPrefs info
 * string equals info2, polling it every frame.
 */
using System;
using UnityEngine;

[Serializable]
public class infoMainCtrl : MonoBehaviour
{
	public Texture2D info1;

	public Texture2D info2;

	public Texture2D info3;

	public Texture2D info4;
	
	public Renderer bgItem;

	private bool nyala;

	public virtual void Update()
	{
		// nyala guards both branches so the renderer is toggled only when the state changes.
		if (PlayerPrefs.GetString("info") == "info2" && !nyala)
		{
			nyala = true;
			bgItem.enabled = true;
		}
		else if (PlayerPrefs.GetString("info") != "info2" && nyala)
		{
			nyala = false;
			bgItem.enabled = false;
		}
	}
	
	public virtual void OnGUI()
	{
		if (nyala)
		{
			GUI.DrawTexture(new Rect(Screen.width / 2 - (Screen.height * 0.55f) / 2, Screen.height / 2 + Screen.height * 0.25f, Screen.height * 0.55f, Screen.height * 0.04f), info4);
		}
	}
}
