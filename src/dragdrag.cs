/*
 * Lets a single touch drag an object across the x–z plane toward the touched world point, and
 * eases it back to its starting local position while a reset key is present in PlayerPrefs.
 * Touching the object clears that key, so a new drag ends any reset in progress.
 */
using System;
using UnityEngine;

[Serializable]
public class dragdrag : MonoBehaviour
{
	public Camera cam;

	private Vector3 cp;

	private Vector3 p;

	private bool onDrag;

	private Vector3 pa;

	private bool animatedPict;

	public virtual void Start()
	{
		pa = transform.localPosition;
		if (cam == null)
		{
			cam = GameObject.FindGameObjectWithTag("MainCamera").camera;
		}
	}
	
	public virtual void OnMouseDown()
	{
		onDrag = true;
		if (PlayerPrefs.HasKey("reset"))
		{
			PlayerPrefs.DeleteKey("reset");
		}
	}
	
	public virtual void OnMouseUp()
	{
		onDrag = false;
	}
	
	public virtual void Update()
	{
		if (PlayerPrefs.HasKey("reset"))
		{
			// Each axis covers Time.deltaTime*5 of its remaining distance to pa per frame, so the
			// object approaches its start but never lands exactly on it.
			float lerpX = Mathf.Lerp(transform.localPosition.x, pa.x, Time.deltaTime * 5);
			Vector3 posX = transform.localPosition;
			posX.x = lerpX;
			transform.localPosition = (posX);
			float lerpY = Mathf.Lerp(transform.localPosition.y, pa.y, Time.deltaTime * 5);
			Vector3 posY = transform.localPosition;
			posY.y = lerpY;
			transform.localPosition = (posY);
			float lerpZ = Mathf.Lerp(transform.localPosition.z, pa.z, Time.deltaTime * 5);
			Vector3 posZ = transform.localPosition;
			posZ.z = lerpZ;
			transform.localPosition = (posZ);
		}
		if (Input.touchCount < 1 && onDrag)
		{
			onDrag = false;
		}
		if (Input.touchCount == 1 && onDrag)
		{
			p = cam.ScreenToWorldPoint(new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 300));
			cp = transform.position;
			cp.x = Mathf.Lerp(cp.x, p.x, Time.deltaTime * 3);
			cp.z = Mathf.Lerp(cp.z, p.z, Time.deltaTime * 3);
			transform.position = (cp);
		}
		else if ((Input.touchCount < 1 && cp.x - p.x < -1f) || (Input.touchCount < 1 && !(cp.x - p.x <= 1f)))
		{
			// After the finger lifts, the object keeps gliding toward the last touch point while
			// it is more than one unit away in x.
			cp.x = Mathf.Lerp(cp.x, p.x, Time.deltaTime * 3);
			cp.y = transform.position.y;
			cp.z = Mathf.Lerp(cp.z, p.z, Time.deltaTime * 3);
			transform.position = (cp);
		}
		else
		{
			onDrag = false;
		}
	}
}
