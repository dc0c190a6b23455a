/*
 * Shows an ad overlay and checks the app version against a server, and while the app runs offline
 * it keeps pinging a fixed address and reloads the current level once a reply seems to arrive.
 * Start sets things up, and LateUpdate launches checkcheck whenever checkin has been cleared.
 * checkcheck clears checkin again after each failed wait, so the loop repeats with a growing
 * interval. Resuming from pause restarts the check, reloads the level on a new day and starts the
 * scan screen through BE.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class _ARefresh : MonoBehaviour
{
	public GameObject BGL;
	/// <summary>
	/// Clearing this requests one more checkcheck run from LateUpdate, which sets it back before
	/// starting the coroutine, so each request starts only one run.
	/// </summary>
	private bool checkin= true;
	int intr;
	bool nUpdate;
	bool tampilkan; // buat status untuk menampilkan layar termakan ad
	/// <summary>
	/// The update panel only appears when the server's version number is larger than this.
	/// </summary>
	public float cV; // current version
	public string pingAddress = "74.125.130.138"; // alamat yang di-ping waktu offline
	public bExclusiveAR BE;
	public Texture2D tex; // graphic refresh
	public Texture2D texP; // graphic ad
	[NonSerialized]
	public static bool dariRefresh; // value global buat tau kalo refresh otomatis
	
	public virtual IEnumerator Start() 
	{
		tampilkan = true;
		StartCoroutine(checkV()); // check versi APK
		intr = 15; // interval waktu refresh
		yield return new WaitForSeconds(5);
		// In offline mode the ping loop only starts after this five-second delay.
		if (Login.offlineMode) checkin = false;
	}
	
	public virtual void LateUpdate() 
	{	
		if (tampilkan && bExclusiveAR.onEAR) tampilkan = false;
		if (!checkin){checkin= true; StartCoroutine(checkcheck());}
		
	}
	
	public virtual IEnumerator checkV() 
	{ // check versi match apa kaga
		var wCheckV = new WWW("http://versioncheck.example/AR/logUnity/checkV.php");
		yield return wCheckV;
		BGL.SetActive(true);
		if(String.IsNullOrEmpty(wCheckV.error)) 
		{
			// The reply is split on "_" into a version and a flag, e.g. "1.2_1" gives fVer 1.2 and
			// flag "1"; with cV 1.1 the update panel is shown.
			String[] sAr = wCheckV.text.Split(new[] {"_"[0]});
			float fVer;
			bool fUpdt;
			fVer = float.Parse(sAr[0]);
			fUpdt = sAr[1] == "1" && fVer > cV;
			if(!fUpdt) {BGL.SetActive(false); yield break;} 
			// nUpdate stays true for the rest of the session, which stops checkcheck and refresh
			// from reloading the level over the update panel.
			BGL.transform.GetChild(0).gameObject.SetActive(true); nUpdate = true;
		}
		else 
		{
			BGL.SetActive(false);
		}
		
		
	}
	
	public virtual IEnumerator checkcheck() 
	{ // check internet nyala ato engga, dipake klo user OFFLINE
		if (Login.offlineMode && !nUpdate) 
		{
			Debug.LogWarning("mulai check");
			var googPing = new Ping(pingAddress);
			// The ping gets only 0.1 seconds to finish; a slower reply is treated as no
			// connection.
			yield return new WaitForSeconds(0.1f);
			if (googPing.isDone && !bExclusiveAR.onEAR) refresh();
			else 
			{
				yield return new WaitForSeconds(intr);
				if (checkin && !bExclusiveAR.onEAR) 
				{	// machine not connected to internet
					// Doubling gives waits of 15, 30, 60 seconds and so on, until a resume from
					// pause sets it back to 10.
					intr *= 2; // interval refresh dinaikin
					checkin = false;
					dariRefresh = true;
				}
				else if (checkin && bExclusiveAR.onEAR) 
				{
					// While onEAR is set, the next retry waits just 2 seconds.
					intr = 2;
					checkin = false;
					dariRefresh = true;	
				}
			}
		}
	}
	
	public virtual void OnGUI () 
	{ // ad
		if (tampilkan)
		GUI.DrawTexture(new Rect((Screen.width - Screen.height * .675f)/2,0,Screen.height* .675f, Screen.height), texP);
	}
	
	public virtual void refresh() 
	{	// load level secara otomatis
		if (!nUpdate) Application.LoadLevel(Application.loadedLevel);
	}
	
	void matiinTampilkan()
	{
		tampilkan = false;
	}
	public virtual void OnApplicationPause (bool pause) 
	{
		if (!pause) 
		{ // refresh kalo pencet power
			intr = 10;
			if (!nUpdate) StartCoroutine(checkcheck());
			PlayerPrefs.DeleteKey("TFTF");
			// Only the day of the month is stored and compared, so any day number different from
			// the one saved at pause reloads the level.
			if (PlayerPrefs.GetInt("hariTerakhir") != DateTime.Now.Day)
			{
				PlayerPrefs.SetInt("hariTerakhir", DateTime.Now.Day);
				Application.LoadLevel(Application.loadedLevel);
			}
			if (!PLAY.onPLAY) BE.tambahanBScan();
			tampilkan = false;	
		}
		else 
		{
			// Saving the day on pause gives the resume branch its reference day.
			PlayerPrefs.SetInt("hariTerakhir", DateTime.Now.Day);
			tampilkan = true;
		}
	}
	
	public virtual void OnApplicationQuit () 
	{
		dariRefresh = false;
	}
}
