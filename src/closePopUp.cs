/*
 * Clicking this object closes an open category sidebar by playing its closing animation, clearing
 * the shared flag and disabling its own renderer and collider.
 */
using System;
using UnityEngine;

[Serializable]
public class closePopUp : MonoBehaviour
{
	public GameObject cetegory;
	public sidebarCategory sidebarCat;
	
	public closePopUp()
	{}
	
	public virtual void  OnMouseDown ()
	{
			if (sidebarCategory.categoryPopUp) {
				cetegory.animation.Play("sidebar2");
				sidebarCategory.categoryPopUp = false;
				renderer.enabled = false;
				collider.enabled = false;
			}
	}
}
