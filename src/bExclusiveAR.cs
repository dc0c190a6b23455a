/*
 * Switches from the main camera to the AR camera, either on a full click while logged in with no
 * download counting, or through tambahanBScan. Both paths cancel the download, activate itEAR with
 * each child and its second grandchild, and activate the video object. They then call PlayEAR,
 * which sets the static onEAR and PLAY.onPLAY flags. LateUpdate shows the button and makes it
 * clickable only while the main camera is on and the user is logged in.
 */
using UnityEngine;

[System.Serializable]
public class bExclusiveAR : MonoBehaviour
{
	public Camera mainCam;
	public Camera camAR;
	public GameObject loginMenu;
	public GameObject itEAR;
	public GameObject itEARVid;
	public Texture2D[] bTexture;
	public DLFileCtrl DLFC;
	public GameObject addCam;
	[System.NonSerialized]
	public static bool onEAR;
	
	bool pressed;
	public GameObject bsInfo;
	
	public virtual void Start()
	{
		renderer.material.mainTexture = bTexture[0];
		onEAR = false;
		PLAY.onPLAY = false;
		camAR.enabled = false;
	}
	
	public virtual void OnMouseDown () 
	{
		if(mainCam.enabled && Login.loged && !DLFile.count)
		{
			pressed = true;
			renderer.material.mainTexture = bTexture [1];
		}
	}
	
	public virtual void OnMouseExit()
	{
		pressed = false;
		renderer.material.mainTexture = bTexture[0];
	}
	
	public virtual void OnMouseUp () 
	{
		if (pressed)
		{
			DLFC.DLCancel();
			renderer.material.mainTexture = bTexture[0]; 
			itEAR.SetActive(true);
			for (int i=0;i<itEAR.transform.GetChildCount();i++)
			{
				itEAR.transform.GetChild(i).gameObject.active = true;
				// GetChild(1) is the second child, so it is only touched when at least two
				// children exist.
				if(itEAR.transform.GetChild(i).GetChildCount() > 1)
					itEAR.transform.GetChild(i).GetChild(1).gameObject.active = true;
			}
			itEARVid.SetActiveRecursively(true);
			PlayEAR();
			pressed = false;
		}
	}
	
	public virtual void tambahanBScan()
	{
		// Guarded by onEAR, so a call made while AR is already running does nothing.
		if (!onEAR)
		{
			DLFC.DLCancel();
			renderer.material.mainTexture = bTexture[0]; 
			itEAR.active = true;
			for (int i=0;i<itEAR.transform.GetChildCount();i++)
			{
				itEAR.transform.GetChild(i).gameObject.active = true;
				if(itEAR.transform.GetChild(i).GetChildCount() > 1)
					itEAR.transform.GetChild(i).GetChild(1).gameObject.active = true;
			}
			itEARVid.SetActiveRecursively(true);
			PlayEAR();
		}
	}
	
	void PlayEAR()
	{
		PlayerPrefs.DeleteKey("ste");
		bsInfo.SetActiveRecursively(true);
		renderer.material.mainTexture = bTexture[0];
		camAR.enabled = true; 
		PLAY.onPLAY = true;
		onEAR = true;
		// Disabling the main camera also makes LateUpdate hide this button and disable its
		// collider.
		mainCam.enabled = false;
		PlayerPrefs.DeleteKey("TFTF");
		PlayerPrefs.SetString("beres","ulang");
		PlayerPrefs.SetString("terambil","yayaya");
		loginMenu.SetActiveRecursively(false);
		addCam.SetActive(true);
	}
	
	public virtual void LateUpdate()
	{
		if(mainCam.enabled && Login.loged)
		{
			if(!renderer.enabled || !collider.enabled)
			{				
				renderer.enabled = true;
				collider.enabled = true;
			}
			if(!pressed) renderer.material.mainTexture = bTexture[0];
		}
		else
		{
			if(renderer.enabled || collider.enabled)
			{
				renderer.enabled = false;
				collider.enabled = false;
			}
		}
	}
}
