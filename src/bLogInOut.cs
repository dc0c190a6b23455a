/*
 * Runs login or logout from a full click, choosing by the game object's name, which bDDown sets to
 * "Log In" or "Log Out". Both paths close the drop-down and its button rotation.
 */
using UnityEngine;

[System.Serializable]
public class bLogInOut : MonoBehaviour {
	
	bool pressed;
	public mainMenu mMenu;
	public bDDown bDD;
	public URPriv_LIB uP;
	
	public virtual void OnMouseDown () 
	{
		pressed = true;
	}
	
	public virtual void OnMouseExit () 
	{
		pressed = false;
	}
	
	public virtual void OnMouseUp()
	{
		if (pressed)
		{
			pressed = false;
			// this.name is the game object's name; any name other than these two does nothing.
			if (this.name == "Log In") 
			{
				bDD.anmtr.SetBool("ayoBuka", false);
				bDD.bAnmtr.SetBool("rot", false);
				uP.callLib();
			}
			else if (this.name == "Log Out") 
			{
				Debug.LogWarning("tampilin warning dulu, temp ga pake dulu");
				mMenu.signOut();
		    	bDD.anmtr.SetBool("ayoBuka", false);
				bDD.bAnmtr.SetBool("rot", false);
			}
		}
	}
}
