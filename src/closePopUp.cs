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
		bool pop = true;
			if (sidebarCategory.categoryPopUp == pop) {
				cetegory.animation.Play("sidebar2");
				sidebarCategory.categoryPopUp = false;
				renderer.enabled = false;
				collider.enabled = false;
			}
	}
}
