/*
 * Two-step exit on the Escape key: the first press opens a full-screen overlay showing exitText, a
 * second press quits, and tapping anywhere on the overlay cancels.
 */
using System;
using UnityEngine;

[Serializable]
public class exitApp : MonoBehaviour
{
	public bool openExitDialog;

	public Texture2D exitText;

	public int exit;

	public virtual void Start()
	{
		exit = 0;
	}
	
	public virtual void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && !openExitDialog)
		{
			openExitDialog = true;
			exit = 1;
		}
		if (openExitDialog)
		{
			if (Input.GetKeyUp(KeyCode.Escape))
			{
				exit++;
			}
			// exit becomes 1 on the first press and 2 on its release, so only a second press and
			// release pushes it past 2.
			if (exit > 2)
			{
				Application.Quit();
				print("exit");
			}
		}
	}
	
	public virtual void OnGUI()
	{
		if (openExitDialog)
		{
			GUI.depth = 5;
			GUI.depth = -18;
			if (GUI.Button(new Rect(Screen.width / Screen.width, Screen.height / Screen.height, Screen.width, Screen.height), string.Empty, GUIStyle.none))
			{
				exit = 0;
				openExitDialog = false;
			}
			GUI.DrawTexture(new Rect((Screen.width - Screen.height / 2.5f) / 2, (Screen.height - Screen.height / 12) / 2, Screen.height / 2.5f, Screen.height / 12f), exitText);
		}
	}
}
