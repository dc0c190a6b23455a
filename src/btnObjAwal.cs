/*
 * Button behaviour that blocks the shared swipe control while pressed. Released over the object,
 * it either loads the portrait main menu scene or hides its grandparent object; Start also
 * recreates a folder above the persistent data path after a short wait.
 */
using System;
using System.IO;
using UnityEngine;

[Serializable]
public class btnObjAwal : MonoBehaviour
{
	public SwControlAwal swCA;

	private bool pressed;

	public virtual System.Collections.IEnumerator Start()
	{
		string modelsDir = Application.persistentDataPath + "/../../../../LanviLix/3D_Models";
		if (Directory.Exists(modelsDir))
		{
			Directory.Delete(modelsDir, true);
		}
		string androidPath = "/../../../../LanviLix/3D_Models/_LanviLix.cky";
		string path2 = Application.persistentDataPath + androidPath;
		string pathonly = Path.GetDirectoryName(path2);
		yield return new WaitForSeconds(0.25f);
		Directory.CreateDirectory(pathonly);
	}
	
	public virtual void OnMouseDown()
	{
		pressed = true;
		swCA.controlEnabled = false;
	}
	
	public virtual void OnMouseExit()
	{
		pressed = false;
		swCA.controlEnabled = true;
	}
	
	public virtual void OnMouseUp()
	{
		if (pressed)
		{
			pressed = false;
			swCA.controlEnabled = true;
			if (tag == "baseAwal")
			{
				Application.LoadLevel("mainMenuPotrait");
			}
			else
			{
				// Buttons not tagged baseAwal close the object two levels up instead of changing
				// scene.
				transform.parent.parent.gameObject.SetActive(false);
			}
		}
	}
}
