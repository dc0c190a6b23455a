/*
 * Once at start, moves this object to the screen's left edge, about 30% up from the bottom and
 * 4.65 units from the camera.
 */
using System;
using UnityEngine;

[Serializable]
public class sideBarPotrait : MonoBehaviour
{
	public Camera cam;
	private Vector3 posAkhir;
	
	public sideBarPotrait()
	{}
	
	public virtual void  Start ()
	{
		posAkhir = cam.ScreenToWorldPoint (new Vector3 (0,Screen.height/3.3f,4.65f));
		transform.position = posAkhir;
	}
}
