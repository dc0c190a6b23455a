/*
 * Starts AR playback for the selected item. It runs only when no playback is active and the menu
 * camera is on. It then hides the info panels, switches to ARCam, enables UDTBuilder and loads the
 * bundle named after the selected title.
 */
using System;
using UnityEngine;

[Serializable]
public class PLAY : MonoBehaviour
{
	public mainMenu mMenu;
	public TextMesh fName;
	public GameObject ARCam, Cam, UDTBuilder;
	[NonSerialized]
	public static bool onPLAY;
	public GameObject bsInfo;
	public TextMesh tempCurFName;
	public bExclusiveAR bEAR;
	public GameObject itEARVid;

	public void playplay()
	{
		if (!onPLAY)
			if (mMenu.cam.enabled == true) {
				bsInfo.SetActive(true);
				bEAR.itEAR.SetActiveRecursively(false);
				itEARVid.SetActiveRecursively(false);
			
				onPLAY = true;
				ARCam.camera.enabled = true;
				UDTBuilder.SetActiveRecursively(true);

				// Newlines and spaces become underscores: 'Red\nCar 2' loads 'Red_Car_2.lanvilix'
				// under mainMenu.path.
				string temp = fName.text.Replace("\n", " ").Replace(" ", "_");
			
				StartCoroutine(mMenu.LoadLocalBundle(mainMenu.path+"/"+temp+".lanvilix"));
				tempCurFName.text = temp;
				Cam.camera.enabled = false;
			
				PlayerPrefs.SetString("beres", "ulang");
			}
	}

	public void Main()
	{

	}

}
