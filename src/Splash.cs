/*
 * Shows a portrait splash image, fixes the device mode to portrait, and loads the portrait main
 * menu after a delay. Awake runs before Start and adjusts the stored preference keys that decide
 * which path Start takes. On a run without the first-run marker, Start first deletes the saved
 * files with the two matched extensions. It also waits two seconds longer before setting the
 * marker.
 */
using System;
using System.Collections;
using System.IO;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class Splash : MonoBehaviour
{
	public float SplashTime;

	public Texture2D tex;

	public Texture2D texP;

	public bool PMode = true;

	private string deviceModel;

	[NonSerialized]
	public static string curDev;

	public virtual void Awake()
	{
		if (PlayerPrefs.HasKey("curDev"))
		{
			// A device mode saved on an earlier run shortens the splash to 0.2 seconds.
			this.SplashTime = 0.2f;
		}
		if (PlayerPrefs.HasKey("info"))
		{
			PlayerPrefs.DeleteKey("info");
		}
		if (PlayerPrefs.HasKey("keduakalinya"))
		{
			// Deletes the first-run marker one time, guarded by a second key, so that the next
			// Start takes the first-run path again.
			if (!PlayerPrefs.HasKey("ulangBugs_001"))
			{
				PlayerPrefs.SetString("ulangBugs_001", "octagonAR v3.1");
				PlayerPrefs.DeleteKey("keduakalinya");
			}
		}
	}

	public virtual IEnumerator Start()
	{
		this.deviceModel = SystemInfo.deviceModel;
		Splash.curDev = "P";
		iPhoneSettings.screenOrientation = iPhoneScreenOrientation.Portrait;
		if (PlayerPrefs.HasKey("keduakalinya"))
		{
			yield return new WaitForSeconds(this.SplashTime);
			Application.LoadLevel("mainMenuPotrait");
		}
		else
		{
			this.deleteAll();
			yield return new WaitForSeconds(this.SplashTime + 2f);
			PlayerPrefs.SetString("keduakalinya", "asdasdasd");
			Application.LoadLevel("mainMenuPotrait");
		}
		// This runs after the LoadLevel call, within the same step of the coroutine.
		PlayerPrefs.SetString("curDev", Splash.curDev);
	}

	public virtual void deleteAll()
	{
		DirectoryInfo directoryInfo = new DirectoryInfo(Application.persistentDataPath);
		directoryInfo.Refresh();
		// Joins the two lists of matched files into one array. Each file is then deleted by its
		// name under persistentDataPath.
		FileInfo[] files = (FileInfo[])RuntimeServices.AddArrays(typeof(FileInfo), directoryInfo.GetFiles("*.octagons"), directoryInfo.GetFiles("*.octagonar"));
		foreach (FileInfo file in files)
		{
			File.Delete(Application.persistentDataPath + "/" + file.Name);
		}
	}

	public virtual void OnGUI()
	{
		// Draws the image at full screen height with width 0.675 × height, centred horizontally.
		// For example, a 640 × 1136 screen gives a width of 766.8 at x = -63.4, so the sides are
		// cropped evenly.
		GUI.DrawTexture(new Rect((Screen.width - Screen.height * 0.675f) / 2f, 0f, Screen.height * 0.675f, Screen.height), this.texP);
	}
}
