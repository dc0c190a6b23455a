/*
 * Toggles a drop-down menu: a full click opens or closes the menu animator and rotates the button
 * animator with it. It also labels the menu's log button "Log In" or "Log Out", depending on
 * whether the shown user name is the guest greeting.
 */
using UnityEngine;

[System.Serializable]
public class bDDown : MonoBehaviour
{
	public TextMesh uName;
	public TextMesh btnLog;
	public Animator bAnmtr;
	public Animator anmtr;
	public Texture2D tex;
	public Texture2D texAdd;
	
	public Renderer tOffline;
	public Texture2D texOffline;
	
	/// <summary>
	/// Set on press and cleared on exit, so releasing after dragging off the object does nothing.
	/// </summary>
	bool pressed;
	public virtual void Start()
	{
		renderer.material.mainTexture = tex;
		tOffline.material.mainTexture = texOffline;
		anmtr.renderer.material.mainTexture = texAdd;
		// The menu renderer stays hidden until the first click.
		anmtr.renderer.enabled = false;
	}
	
	public virtual void OnMouseDown () 
	{
		pressed = true;
	}
	
	public virtual void OnMouseExit () 
	{
		pressed = false;
	}
	
	public virtual void OnMouseUp () 
	{
		if (pressed)
		{
			pressed = false;
			if (!anmtr.renderer.enabled) anmtr.renderer.enabled = true;
			if (!anmtr.GetBool("ayoBuka"))
			{
				bAnmtr.SetBool("rot", true);
				anmtr.SetBool("ayoBuka", true);
			}
			else 
			{
				anmtr.SetBool("ayoBuka", false);
				bAnmtr.SetBool("rot", false);
			}
			if (uName.text == "Hi, Guest") 
			{
				btnLog.text = "Log In";
				// bLogInOut reads this object name to decide which action to run.
				btnLog.gameObject.name = "Log In";
			}
			else
			{
				btnLog.text = "Log Out";
				btnLog.gameObject.name = "Log Out";
			}
		}
	}
}
