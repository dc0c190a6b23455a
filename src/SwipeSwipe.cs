using UnityEngine;




	[System.Serializable]
	public class SwipeSwipe : MonoBehaviour
	{
		public SwipeControl swipeCtrl;
		public Transform[] objs;
		
		public float minXPos=1f;
		public float maxXPos;
		
		private float xDist;
		private float xDistFactor;
		private float swipeSmoothFactor = 1;
	
	public void Start()
	{
			if(PlayerPrefs.GetString("curDev") =="L"){
				minXPos = 0.6f;
			}else{
				minXPos = 0.18f;
			}
			
			SwipeObjs.objCount = objs.Length;
			
			// The count branches always overwrite the curDev value: 3 items give 1.5, 1 or 2 give
			// 1.3, 0 or more than 3 give 1.85.
			if(objs.Length <=3 && objs.Length > 2)
				minXPos = 1.5f;
			else if(objs.Length <=2 && objs.Length > 0)
				minXPos = 1.3f;
			else
				minXPos = 1.85f;
				
			maxXPos = objs.Length;
			
			xDist = maxXPos - minXPos;
			xDistFactor = 1 / xDist;
		
	
		if (!swipeCtrl) {
			// If you didn't specify the SwipeControl on the Inspector, will automatically add a new one to this game object.
			swipeCtrl = gameObject.AddComponent<SwipeControl>();
		}
		
		swipeCtrl.skipAutoSetup = true;
		swipeCtrl.clickEdgeToSwitch = false;
		
		// You can restrict the area where user is able to give the swipe gesture on the screen to switch between values
		swipeCtrl.SetMouseRect(new Rect(0, 0, Screen.width, Screen.height));
		
		// With 5 entries maxValue is 4, so values 0 to 4 map to entries; a single entry gives
		// maxValue 1.
		if(objs.Length > 1 )
			SwipeControl.maxValue = objs.Length - 1;
		else
			SwipeControl.maxValue = objs.Length;
		// The swipe starts at the last value, not the first.
		SwipeControl.currentValue = SwipeControl.maxValue ;
		
		swipeCtrl.startValue = Mathf.RoundToInt(SwipeControl.maxValue *1);
		
		if(objs.Length > 1)
			swipeCtrl.partWidth = Screen.height / SwipeControl.maxValue;
		swipeCtrl.Setup();
		
		swipeSmoothFactor = 1.0f/SwipeControl.maxValue;
	}
	
}
