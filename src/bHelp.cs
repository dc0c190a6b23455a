/*
 * On a full click, shows inst, closes the drop-down menu and its button rotation, and 0.1 seconds
 * later sets swc.currentValue to 0. Unity runs OnMouseUp as a coroutine here because it returns
 * IEnumerator.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class bHelp : MonoBehaviour
{
	public GameObject inst;
	public Animator dDown;
	public Animator bAnmtr;
	public SwControlAwal swc;
	
	bool pressed;
	
	public virtual void OnMouseDown () 
	{
		pressed = true;
	}
	
	public virtual void OnMouseExit () 
	{
		pressed = false;
	}
	
	public virtual IEnumerator OnMouseUp() 
	{
		if (pressed)
		{
			pressed = false;
			inst.SetActive(true);
			if (inst.active)
			{
				dDown.SetBool("ayoBuka", false);
				bAnmtr.SetBool("rot", false);
			}
			yield return new WaitForSeconds(0.1f);
			swc.currentValue = 0;
		}
	}
}
