/*
 * Toggles the category sidebar on a full tap, playing its open or close animation and showing a
 * 60%-transparent overlay while open. The static categoryPopUp flag is shared with closePopUp,
 * which closes it from the overlay.
 */
using System;
using UnityEngine;

[Serializable]
public class sidebarCategory : MonoBehaviour
{
	[NonSerialized]
	public static bool categoryPopUp;
	public GameObject category;
	public GameObject transparent;
	private bool pressed;
	
	static sidebarCategory()
	{
		sidebarCategory.categoryPopUp = false;
	}
	
	public virtual void  Start ()
	{
		categoryPopUp = false;
		float alpha = .6f;
		Color color = transparent.renderer.material.color;
		color.a = alpha;
		transparent.renderer.material.color = color;
		transparent.renderer.enabled = false;
		transparent.collider.enabled = false;
	}
	
	public virtual void  OnMouseDown ()
	{
		// No press is recorded while DLFile.count is true, so the sidebar cannot toggle then.
		if (!DLFile.count) {
			pressed = true;
		}
	}
	
	public virtual void  OnMouseExit ()
	{
		// Leaving the collider cancels the press, so only a press released over this object
		// counts.
		pressed = false;
	}
	
	public virtual void  OnMouseUp ()
	{
		if (pressed) {
			pressed = false;
			if (!categoryPopUp) {
				categoryPopUp = true;
				category.animation.Play("sidebar");
				transparent.renderer.enabled = true;
				transparent.collider.enabled = true;
			} else {
				category.animation.Play("sidebar2");
				categoryPopUp = false;
				transparent.renderer.enabled = false;
				transparent.collider.enabled = false;
			}
		}
	}
}
