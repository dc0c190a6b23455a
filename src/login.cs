/*
 * Runs the login screen. On start it either browses public items as a guest or logs a saved user
 * back in. Once signed in, it pulls the user's uploads and the public item list from web
 * endpoints. Start picks the path from the "loged" PlayerPrefs key: the guest path runs
 * getPublicGuest, while the saved-user path waits for OnGUI to reload stored credentials and call
 * checkids, which chains getUser and then getUploads. Every request path arms a five-second retry
 * timer, and IsInvoking("retry") doubles as the in-flight flag that OnGUI reads to lock the form.
 * Parsed lists land in static arrays and counters that other scripts can read, and both loaders
 * end by opening a library and deactivating this screen's parent.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Login : MonoBehaviour {
	/// <summary>
	/// Applied to this object's renderer as its main texture in Start.
	/// </summary>
	public Texture2D bgLogin;
	/// <summary>
	/// Image for the login button drawn in OnGUI.
	/// </summary>
	public Texture2D blogin;
	/// <summary>
	/// Image for the full-width button under the form, which opens an external page.
	/// </summary>
	public Texture2D binfologin;
	/// <summary>
	/// Only index 0 is drawn, as the background box of the login form.
	/// </summary>
	public Texture2D[] loginContainer;
	/// <summary>
	/// Screen-space box of the login form. Start gives it a first size, and OnGUI recomputes it on
	/// each call when the curDev preference is L or P; any other value keeps the last rectangle.
	/// </summary>
	private Rect rectLoginContainer;
	
	private string log=string.Empty;
	/// <summary>
	/// Username field text; it can also hold the Username placeholder, or the value reloaded from
	/// PlayerPrefs on the saved-login path.
	/// </summary>
	public string uname=string.Empty;
	/// <summary>
	/// Password field text; it can also hold the Password placeholder, which OnGUI shows unmasked.
	/// </summary>
	public string upass=string.Empty;
	private bool getData;
	/// <summary>
	/// Raw reply of the user-data request. getUser runs only while this is empty, and its value is
	/// saved as the name preference that getUploads queries with.
	/// </summary>
	public string dataUser=string.Empty;
	public string dataUpload=string.Empty;
	[System.NonSerialized]
	public static string[] dataSplited;
	[System.NonSerialized]
	public static string[] dataSplitedPublic;
	[System.NonSerialized]
	public static string[] dataSplitedPublicAnimals;
	[System.NonSerialized]
	public static string[] dataSplitedPublicCars;
	[System.NonSerialized]
	public static string[] dataSplitedPublicCartoons;
	[System.NonSerialized]
	public static string[] dataSplitedPublicEducations;
	[System.NonSerialized]
	public static string[] dataSplitedPublicGreetingCards;
	[System.NonSerialized]
	public static string[] dataSplitedPublicLandmarks;
	[System.NonSerialized]
	public static string[] dataSplitedPublicEngineerings;
	[System.NonSerialized]
	public static string[] dataSplitedPublicMisc;
	[System.NonSerialized]
	public static string[] fNameSplited;
	[System.NonSerialized]
	public static string[] fNameSplitedPublic;
	[System.NonSerialized]
	public static string[] fNameSplitedPublicAnimals;
	[System.NonSerialized]
	public static string[] fNameSplitedPublicCars;
	[System.NonSerialized]
	public static string[] fNameSplitedPublicCartoons;
	[System.NonSerialized]
	public static string[] fNameSplitedPublicEducations;
	[System.NonSerialized]
	public static string[] fNameSplitedPublicGreetingCards;
	[System.NonSerialized]
	public static string[] fNameSplitedPublicLandmarks;
	[System.NonSerialized]
	public static string[] fNameSplitedPublicEngineerings;
	[System.NonSerialized]
	public static string[] fNameSplitedPublicMisc;
	[System.NonSerialized]
	public static bool guest=false;
	
	[System.NonSerialized]
	public static int animals;
	[System.NonSerialized]
	public static int cars;
	[System.NonSerialized]
	public static int cartoons;
	[System.NonSerialized]
	public static int educations;
	[System.NonSerialized]
	public static int greetingCards;
	[System.NonSerialized]
	public static int landmarks;
	[System.NonSerialized]
	public static int engineerings;
	[System.NonSerialized]
	public static int misc;
	
	/// <summary>
	/// Credential check; only the exact reply text right counts as success.
	/// </summary>
	public string getUserURL="http://studio.example/AR/logUnity/checkid.php";
	/// <summary>
	/// Returns the user's data for a username.
	/// </summary>
	public string UserDataURL="http://studio.example/AR/logUnity/getUser.php";
	/// <summary>
	/// Returns a newline-separated upload list for a user.
	/// </summary>
	public string UploadDataURL="http://studio.example/AR/logUnity/getUpload.php";
	/// <summary>
	/// Returns a newline-separated public item list, one path per line.
	/// </summary>
	public string PublicDataURL="http://studio.example/AR/logUnity/getItemPublic.php";
	/// <summary>
	/// Appended as the secretKey query parameter of every credential check.
	/// </summary>
	private string secretKey="YOUR_SECRET_KEY";

	[System.NonSerialized]
	public static bool loged=false;
	[System.NonSerialized]
	public static bool regis=false;
	
	[System.NonSerialized]
	public static bool offlineMode=false;
	public Renderer rOfflineMode;
	
	public GameObject BTNS;
	public GameObject BTNS2;
	/// <summary>
	/// callLib on PLib or UPLib is how each loader hands off once data is ready.
	/// </summary>
	public PUB_LIB PLib;
	public UR_LIB ULib;
	public URPriv_LIB UPLib;
	/// <summary>
	/// Loading indicator. While it is active, OnGUI also hides the login and info buttons.
	/// </summary>
	public GameObject loading;
	public Camera cam;
	public GameObject BGLibs;
	public Transform[] base1;
	public Transform[] base2;
	public GameObject gText;
	public GUIStyle stysty;
	public Font[] fnts;
	
	public GameObject help;
	
	[System.NonSerialized]
	public static bool chkMode;
	
	/// <summary>
	/// Full credential-check URL built by checkids.
	/// </summary>
	public string getusers_url;
	public WWW hs_get;
	public WWW getuser_url;
	public WWW getupload_url;
	/// <summary>
	/// Counter labels, one per category, in the order animals, cars, cartoons, educations,
	/// greetingCards, landmarks, engineerings, misc.
	/// </summary>
	public TextMesh[] tSums;
	
	/// <summary>
	/// Resets the offline and guest state, gives the login box a first size and picks the start
	/// path. With Screen.width 1000, the box is 1000/0.55 ≈ 1818 wide, wider than the screen, and x
	/// = 500 - 909 = -409 centres it.
	/// </summary>
	public void Start(){
		renderer.material.mainTexture=bgLogin;
		
		offlineMode=false;
		rOfflineMode.enabled=false;
		guest=false;
		
		rectLoginContainer.width=Screen.width/0.55f;
		rectLoginContainer.height=Screen.height/1.02f;
		rectLoginContainer.x=Screen.width/2-(rectLoginContainer.width/2);
		rectLoginContainer.y=Screen.height/2-(rectLoginContainer.height/2.15f);
		
		// A saved loged key means an earlier login completed. The fields are emptied here so that
		// OnGUI, seeing loged set, both fields empty and a retry pending, reloads them from
		// PlayerPrefs and calls checkids.
		if(PlayerPrefs.HasKey("loged")){
			loged=true;
			mainMenu.loading=true;
			uname=string.Empty;
			upass=string.Empty;
			// If the chain has not cancelled it within five seconds, retry switches to offline
			// mode and opens the public library.
			if(!IsInvoking("retry")) Invoke("retry",5);
		}else{
			// No saved login: browse public items as a guest. loged is set now so the login form
			// can appear once getPublicGuest sets guest.
			loged=true;
			loading.SetActiveRecursively(true);
			StartCoroutine(getPublicGuest());
			if(!IsInvoking("retry")) Invoke("retry",5);
		}
	}
	
	/// <summary>
	/// Runs on every GUI event. It triggers upload refreshes, lays out and draws the form, handles
	/// login input and starts the saved-credential check.
	/// </summary>
	public void OnGUI(){
		if(!regis){
			if(!help.active){
				if(chkMode){
					loading.SetActiveRecursively(true);
					// While DELETE.pressed is true, the refresh is held back and chkMode stays
					// set, so the refresh starts on a later call. The loading indicator is
					// switched on each call meanwhile.
					if(!DELETE.pressed){
						StartCoroutine(getUploads());
						chkMode=false;
					}
				}
				Vector2 t1, t2;
				// For L with Screen.height 800, the box is 400 by about 364, centred but shifted
				// right by 800*0.165 = 132. It is then passed through the current GUI.matrix, so
				// any GUI scaling applies to both position and size.
				if(PlayerPrefs.GetString("curDev")=="L"){
					rectLoginContainer.width=Screen.height/2f;
					rectLoginContainer.height=Screen.height/2.2f;
					rectLoginContainer.x=(Screen.width/2)-(rectLoginContainer.width/2)+(Screen.height*0.165f);
					rectLoginContainer.y=(Screen.height/2)-(rectLoginContainer.height/2f);
					t1=GUI.matrix.MultiplyVector(new Vector2(rectLoginContainer.x, rectLoginContainer.y));
					t2=GUI.matrix.MultiplyVector(new Vector2(rectLoginContainer.width, rectLoginContainer.height));
					rectLoginContainer=new Rect(t1.x, t1.y, t2.x, t2.y);
				}else if(PlayerPrefs.GetString("curDev")=="P"){
					rectLoginContainer.width=Screen.width/1.25f;
					rectLoginContainer.height=Screen.height/2.5f;
					rectLoginContainer.x=(Screen.width/2)-(rectLoginContainer.width/2);
					rectLoginContainer.y=(Screen.height/2)-(rectLoginContainer.height/2f);
				}
				// The form is drawn only after guest browsing has finished, and not while a
				// category pop-up is open.
				if(guest && loged){
					// Focusing a field clears its placeholder, so typing starts from an empty
					// field.
					if(GUI.GetNameOfFocusedControl()=="uname"){
						if(uname=="Username") uname=string.Empty;
					}else if(GUI.GetNameOfFocusedControl()=="upass"){
						if(upass=="Password") upass=string.Empty;
					}
					
					if(!sidebarCategory.categoryPopUp){
						if(stysty.font==null){
							// The font is chosen once, the first time the style has none: fnts[0]
							// up to 200 dpi, fnts[1] above.
							if(Screen.dpi<=200) stysty.font=fnts[0];
							else stysty.font=fnts[1];
						}
		
						GUI.Box(rectLoginContainer, loginContainer[0], stysty);
						// While a request is pending, the fields become read-only labels, with the
						// password label left blank.
						if(!IsInvoking("retry")){
							GUI.SetNextControlName("uname");
							uname=GUI.TextArea(new Rect(((Screen.width-(rectLoginContainer.width/2f))/2f), rectLoginContainer.y+(Screen.height/7.35f),rectLoginContainer.width/2f, rectLoginContainer.height/13f), uname , 15, stysty);
							GUI.SetNextControlName("upass");
							// The literal placeholder Password stays readable in a plain text
							// area; any other value is masked with asterisks. Both fields accept
							// at most 15 characters.
							if(upass=="Password") upass=GUI.TextArea(new Rect(((Screen.width-(rectLoginContainer.width/2f))/2f), rectLoginContainer.y+(Screen.height/4.95f),rectLoginContainer.width/2f, rectLoginContainer.height/13f), upass , 15, stysty);
							else upass=GUI.PasswordField(new Rect(((Screen.width-(rectLoginContainer.width/2f))/2f), rectLoginContainer.y+(Screen.height/4.95f),rectLoginContainer.width/2f, rectLoginContainer.height/13f), upass, "*"[0],15, stysty);
							GUIUtility.GetStateObject(typeof(TextEditor), GUIUtility.keyboardControl);
						}else{
							GUI.Label(new Rect(((Screen.width-(rectLoginContainer.width/2f))/2f), rectLoginContainer.y+(Screen.height/7.35f),rectLoginContainer.width/2f, rectLoginContainer.height/13), uname , stysty);
							GUI.Label(new Rect(((Screen.width-(rectLoginContainer.width/2f))/2f), rectLoginContainer.y+(Screen.height/4.95f),rectLoginContainer.width/2f, rectLoginContainer.height/13), string.Empty , stysty);
						}
						
						// The buttons disappear while loading is active, which blocks a second
						// login request.
						if(!loading.active){
							// By precedence this reads click OR (Return with both fields filled
							// and no retry pending), so a click alone gets in. The inner check
							// then makes a click with an empty field do nothing.
							if(GUI.Button(new Rect((Screen.width-(Screen.height*0.1f))/2, rectLoginContainer.y+(Screen.height/3.8f),Screen.height*0.1f, Screen.height*0.05f), blogin, stysty) || Input.GetKeyDown(KeyCode.Return) && uname!=string.Empty && upass!=string.Empty && !IsInvoking("retry")){
								if(uname!=string.Empty && upass!=string.Empty){
									loading.SetActiveRecursively(true);
									// The credentials are stored before the check so that the
									// saved-login path can reuse them on a later start.
									PlayerPrefs.SetString("userName", uname);
									PlayerPrefs.SetString("userPass", upass);
									StartCoroutine(checkids());
								}
							}
							if(GUI.Button(new Rect((Screen.width-(rectLoginContainer.width*0.95f))/2, rectLoginContainer.y+(rectLoginContainer.height/1.05f),rectLoginContainer.width*0.95f, (rectLoginContainer.height/2.5f)), binfologin, GUIStyle.none)){
								Application.OpenURL("http://arapp.example");
							}
						}  
					}
				}
				// Saved-login path, reached when Start emptied the fields and armed retry. Loading
				// the stored values makes the fields non-empty, so checkids starts once rather
				// than on every call, as long as the stored values are not empty.
				if(loged && IsInvoking("retry")){
					if(uname==string.Empty && upass==string.Empty){
						loading.SetActiveRecursively(true);
						uname=PlayerPrefs.GetString("userName");
				    	upass=PlayerPrefs.GetString("userPass");
						StartCoroutine(checkids());			
					}
				}
			}
		}
	}

	/// <summary>
	/// Sends the credentials. On the reply right, and with no user data yet, it continues into
	/// getUser. A network error switches to offline mode, stores Guest as the user name and puts
	/// the placeholders back in the fields. Any other reply does nothing more, leaving the retry
	/// timer to fire.
	/// </summary>
	public IEnumerator checkids(){
		// Arms the timeout unless one is pending, so a login from the form is also bounded to five
		// seconds.
		if(!IsInvoking("retry")) Invoke("retry",5);
		// Username and password are URL-escaped; the key is appended unchanged.
		getusers_url=getUserURL + "?username=" + WWW.EscapeURL(uname) + "&password=" + WWW.EscapeURL(upass) + "&secretKey=" + secretKey;
		hs_get = new WWW(getusers_url);
		yield return hs_get;
		print(getUserURL);
	  	if(!string.IsNullOrEmpty(hs_get.error)){
			PlayerPrefs.SetString("userName", "Guest");
			offlineMode=true;
			rOfflineMode.enabled=true;
			loading.SetActiveRecursively(false);
			CancelInvoke("retry");
			if(loged){
				uname="Username";
				upass="Password";
			}
		}else{
			if(hs_get.text=="right"){
				Debug.Log("signed");
				if(dataUser==string.Empty) StartCoroutine(getUser());
			}
		}
	}

	/// <summary>
	/// Fetches the user's data. On success it stores the reply as the name preference and chains
	/// getUploads. On failure it goes offline and, if loged is set, clears the login and calls
	/// Start again; with the loged key deleted, Start takes the guest path.
	/// </summary>
	IEnumerator getUser(){
		getuser_url=new WWW(UserDataURL+"?username="+WWW.EscapeURL(uname));
		yield return getuser_url;
        if (!string.IsNullOrEmpty(getuser_url.error)){
			offlineMode=true;
			rOfflineMode.enabled=true;
			CancelInvoke("retry");
			loading.SetActiveRecursively(false);
			dataUser=string.Empty;
			if(loged){
				uname=string.Empty;
				upass=string.Empty;
				loged=false;
				PlayerPrefs.DeleteKey("loged");
				Start();
			}
		}else {
			dataUser=getuser_url.text;
	     	PlayerPrefs.SetString("name", dataUser);
			StartCoroutine(getUploads());
		}
	}

	/// <summary>
	/// Loads the user's uploads and, unless a private library is open, the public list. It then
	/// saves the loged key, cancels the timeout and opens a library. OnGUI also runs it on its own
	/// when chkMode is set.
	/// </summary>
	IEnumerator getUploads(){
      	// Queries by the name preference, which getUser fills from the user-data reply.
      	getupload_url=new WWW(UploadDataURL+"?username="+WWW.EscapeURL(PlayerPrefs.GetString("name")));
		yield return getupload_url;
      	if (!string.IsNullOrEmpty(getupload_url.error)){
			offlineMode=true;
			rOfflineMode.enabled=true;
			// Empty arrays rather than null, so readers see zero uploads after a failure. An empty
			// reply leaves both arrays unchanged.
			dataSplited=new string[0];
			fNameSplited=new string[0];
      	}else if(!string.IsNullOrEmpty(getupload_url.text)){
			offlineMode=false;
			rOfflineMode.enabled=false;
			// Length-1 drops the last split piece, the empty text after a trailing newline. For
			// example, a.png\nb.png\n splits into 3 pieces and gives 2 entries.
			dataSplited=new string[getupload_url.text.Split("\n"[0]).Length-1];
			fNameSplited=new string[dataSplited.Length];
			for(int j=0;j<dataSplited.Length;j++){
				dataSplited[j]=getupload_url.text.Split("\n"[0])[j];
				// Example: path/my_car.png gives my_car.png, then my car. A not allow entry shows
				// In progress ...; every other name is expected to contain a dot.
				fNameSplited[j]=dataSplited[j].Substring(dataSplited[j].LastIndexOf("/")+1);
				if(fNameSplited[j]=="not allow") fNameSplited[j]="In progress ...";
				else fNameSplited[j]=fNameSplited[j].Substring(0, fNameSplited[j].LastIndexOf(".")).Replace("_", " ");
			}
		}
		
		// The public list is skipped while a private library is open, so the public arrays keep
		// their earlier contents.
		if(!URPriv_LIB.onPrivLibs){
			WWW getPublic=new WWW(PublicDataURL);
			yield return getPublic;
	      	if (!string.IsNullOrEmpty(getPublic.error)){
				offlineMode=true;
				rOfflineMode.enabled=true;
				dataSplitedPublic=new string[0];
				fNameSplitedPublic=new string[0];
			}else if(!string.IsNullOrEmpty(getPublic.text)){
				offlineMode=false;
				rOfflineMode.enabled=false;
				// The first pass counts items per category so that each category array can be
				// sized before it is filled. An entry joins the first category whose folder test
				// it passes, in this order. Entries that match none appear only in the general
				// arrays.
				animals=0;
				cars=0;
				cartoons=0;
				educations=0;
				greetingCards=0;
				landmarks=0;
				engineerings=0;
				misc=0;
				dataSplitedPublic=new string[getPublic.text.Split("\n"[0]).Length-1];
				fNameSplitedPublic=new string[dataSplitedPublic.Length];
				for(int j=0;j<dataSplitedPublic.Length;j++){
					dataSplitedPublic[j]=getPublic.text.Split("\n"[0])[j];
					if(dataSplitedPublic[j].Contains("/animals/")){
						animals+=1;
						tSums[0].text=string.Empty+animals;
						// Reallocated on every match, so its final length equals the category
						// count. A category with no matches keeps whatever array it had before.
						dataSplitedPublicAnimals=new string[animals];
						fNameSplitedPublicAnimals=new string[animals];
					}else if(dataSplitedPublic[j].Contains("/cars/")){
						cars+=1;
						tSums[1].text=string.Empty+cars;
						dataSplitedPublicCars=new string[cars];
						fNameSplitedPublicCars=new string[cars];
					}else if(dataSplitedPublic[j].Contains("/cartoons/")){
						cartoons+=1;
						tSums[2].text=string.Empty+cartoons;
						dataSplitedPublicCartoons=new string[cartoons];
						fNameSplitedPublicCartoons=new string[cartoons];
					}else if(dataSplitedPublic[j].Contains("/educations/")){
						educations+=1;
						tSums[3].text=string.Empty+educations;
						dataSplitedPublicEducations=new string[educations];
						fNameSplitedPublicEducations=new string[educations];
					}else if(dataSplitedPublic[j].Contains("/greetingCards/")){
						greetingCards+=1;
						tSums[4].text=string.Empty+greetingCards;
						dataSplitedPublicGreetingCards=new string[greetingCards];
						fNameSplitedPublicGreetingCards=new string[greetingCards];
					}else if(dataSplitedPublic[j].Contains("/landmarks/")){
						landmarks+=1;
						tSums[5].text=string.Empty+landmarks;
						dataSplitedPublicLandmarks=new string[landmarks];
						fNameSplitedPublicLandmarks=new string[landmarks];
					}else if(dataSplitedPublic[j].Contains("/engineerings/")){
						engineerings+=1;
						tSums[6].text=string.Empty+engineerings;
						dataSplitedPublicEngineerings=new string[engineerings];
						fNameSplitedPublicEngineerings=new string[engineerings];
					}else if(dataSplitedPublic[j].Contains("/misc/")){
						misc+=1;
						tSums[7].text=string.Empty+misc;
						dataSplitedPublicMisc=new string[misc];
						fNameSplitedPublicMisc=new string[misc];
					}
				}
				// After the pause the counters are zeroed and reused as fill indices: the nth
				// match in a category goes to slot n-1.
				yield return new WaitForSeconds(0.5f);
				animals=0;
				cars=0;
				cartoons=0;
				educations=0;
				greetingCards=0;
				landmarks=0;
				engineerings=0;
				misc=0;
				for(int j=0;j<dataSplitedPublic.Length;j++){
					dataSplitedPublic[j]=getPublic.text.Split("\n"[0])[j];
					// The general name keeps its extension until the end of this iteration, where
					// it is cut.
					fNameSplitedPublic[j]=dataSplitedPublic[j].Substring(dataSplitedPublic[j].LastIndexOf("/")+1).Replace("_", " ");
					if(dataSplitedPublic[j].Contains("/animals/")){
						animals+=1;
						dataSplitedPublicAnimals[animals-1]=getPublic.text.Split("\n"[0])[j];
						fNameSplitedPublicAnimals[animals-1]=dataSplitedPublicAnimals[animals-1].Substring(dataSplitedPublicAnimals[animals-1].LastIndexOf("/")+1).Replace("_", " ");
						fNameSplitedPublicAnimals[animals-1]=fNameSplitedPublicAnimals[animals-1].Substring(0, fNameSplitedPublicAnimals[animals-1].LastIndexOf(".")).Replace("_", " ");
						// Records each item's category in PlayerPrefs under cat plus its display
						// name. Items with the same display name overwrite one another's entry.
						PlayerPrefs.SetString("cat"+fNameSplitedPublicAnimals[animals-1], "animals");
					}else if(dataSplitedPublic[j].Contains("/cars/")){
						cars+=1;
						dataSplitedPublicCars[cars-1]=getPublic.text.Split("\n"[0])[j];
						fNameSplitedPublicCars[cars-1]=dataSplitedPublicCars[cars-1].Substring(dataSplitedPublicCars[cars-1].LastIndexOf("/")+1).Replace("_", " ");
						fNameSplitedPublicCars[cars-1]=fNameSplitedPublicCars[cars-1].Substring(0, fNameSplitedPublicCars[cars-1].LastIndexOf(".")).Replace("_", " ");
						PlayerPrefs.SetString("cat"+fNameSplitedPublicCars[cars-1], "cars");
					}else if(dataSplitedPublic[j].Contains("/cartoons/")){
						cartoons+=1;
						dataSplitedPublicCartoons[cartoons-1]=getPublic.text.Split("\n"[0])[j];
						fNameSplitedPublicCartoons[cartoons-1]=dataSplitedPublicCartoons[cartoons-1].Substring(dataSplitedPublicCartoons[cartoons-1].LastIndexOf("/")+1).Replace("_", " ");
						fNameSplitedPublicCartoons[cartoons-1]=fNameSplitedPublicCartoons[cartoons-1].Substring(0, fNameSplitedPublicCartoons[cartoons-1].LastIndexOf(".")).Replace("_", " ");
						PlayerPrefs.SetString("cat"+fNameSplitedPublicCartoons[cartoons-1], "cartoons");
					}else if(dataSplitedPublic[j].Contains("/educations/")){
						educations+=1;
						dataSplitedPublicEducations[educations-1]=getPublic.text.Split("\n"[0])[j];
						fNameSplitedPublicEducations[educations-1]=dataSplitedPublicEducations[educations-1].Substring(dataSplitedPublicEducations[educations-1].LastIndexOf("/")+1).Replace("_", " ");
						fNameSplitedPublicEducations[educations-1]=fNameSplitedPublicEducations[educations-1].Substring(0, fNameSplitedPublicEducations[educations-1].LastIndexOf(".")).Replace("_", " ");
						PlayerPrefs.SetString("cat"+fNameSplitedPublicEducations[educations-1], "educations");
					}else if(dataSplitedPublic[j].Contains("/greetingCards/")){
						greetingCards+=1;
						dataSplitedPublicGreetingCards[greetingCards-1]=getPublic.text.Split("\n"[0])[j];
						fNameSplitedPublicGreetingCards[greetingCards-1]=dataSplitedPublicGreetingCards[greetingCards-1].Substring(dataSplitedPublicGreetingCards[greetingCards-1].LastIndexOf("/")+1).Replace("_", " ");
						fNameSplitedPublicGreetingCards[greetingCards-1]=fNameSplitedPublicGreetingCards[greetingCards-1].Substring(0, fNameSplitedPublicGreetingCards[greetingCards-1].LastIndexOf(".")).Replace("_", " ");
						PlayerPrefs.SetString("cat"+fNameSplitedPublicGreetingCards[greetingCards-1], "greetingCards");
					}else if(dataSplitedPublic[j].Contains("/landmarks/")){
						landmarks+=1;
						dataSplitedPublicLandmarks[landmarks-1]=getPublic.text.Split("\n"[0])[j];
						fNameSplitedPublicLandmarks[landmarks-1]=dataSplitedPublicLandmarks[landmarks-1].Substring(dataSplitedPublicLandmarks[landmarks-1].LastIndexOf("/")+1).Replace("_", " ");
						fNameSplitedPublicLandmarks[landmarks-1]=fNameSplitedPublicLandmarks[landmarks-1].Substring(0, fNameSplitedPublicLandmarks[landmarks-1].LastIndexOf(".")).Replace("_", " ");
						PlayerPrefs.SetString("cat"+fNameSplitedPublicLandmarks[landmarks-1], "landmarks");
					}else if(dataSplitedPublic[j].Contains("/engineerings/")){
						engineerings+=1;
						dataSplitedPublicEngineerings[engineerings-1]=getPublic.text.Split("\n"[0])[j];
						fNameSplitedPublicEngineerings[engineerings-1]=dataSplitedPublicEngineerings[engineerings-1].Substring(dataSplitedPublicEngineerings[engineerings-1].LastIndexOf("/")+1).Replace("_", " ");
						fNameSplitedPublicEngineerings[engineerings-1]=fNameSplitedPublicEngineerings[engineerings-1].Substring(0, fNameSplitedPublicEngineerings[engineerings-1].LastIndexOf(".")).Replace("_", " ");
						PlayerPrefs.SetString("cat"+fNameSplitedPublicEngineerings[engineerings-1], "engineerings");
					}else if(dataSplitedPublic[j].Contains("/misc/")){
						misc+=1;
						dataSplitedPublicMisc[misc-1]=getPublic.text.Split("\n"[0])[j];
						fNameSplitedPublicMisc[misc-1]=dataSplitedPublicMisc[misc-1].Substring(dataSplitedPublicMisc[misc-1].LastIndexOf("/")+1).Replace("_", " ");
						fNameSplitedPublicMisc[misc-1]=fNameSplitedPublicMisc[misc-1].Substring(0, fNameSplitedPublicMisc[misc-1].LastIndexOf(".")).Replace("_", " ");
						PlayerPrefs.SetString("cat"+fNameSplitedPublicMisc[misc-1], "misc");
					}
					// Cuts the extension from the general name, so my car.png becomes my car.
					fNameSplitedPublic[j]=fNameSplitedPublic[j].Substring(0, fNameSplitedPublic[j].LastIndexOf(".")).Replace("_", " ");
				}
			}
		}
		// Saving this key makes the next Start take the saved-login path.
		PlayerPrefs.SetString("loged", "true");
		// Cancelled before the pause, so the timeout cannot fire during the hand-off.
		if(IsInvoking("retry")) CancelInvoke("retry");
		yield return new WaitForSeconds(0.3f);
		loged=true;
		BGLibs.SetActiveRecursively(true);
		mainMenu.loading=false;
		// A private library takes priority and clears guest; in every other case the public
		// library opens.
		if(URPriv_LIB.onPrivLibs){
			UPLib.callLib();
			// Deactivating the parent stops this coroutine only at its next yield, and none
			// follows, so the steps below still run.
			transform.parent.gameObject.SetActiveRecursively(false);
			guest=false;
		}else if(UR_LIB.onLibsPub){
			PLib.callLib();
		}else{
			PLib.callLib();
		}
		BTNS.SetActiveRecursively(true);
		if(BTNS2) BTNS2.SetActiveRecursively(true);
		loading.SetActiveRecursively(false);			
		transform.parent.gameObject.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Guest start. It records Guest as the user name, then loads and parses the public list with
	/// the same two passes as getUploads. Finally it opens the public library and sets guest, which
	/// lets OnGUI show the login form. Unlike getUploads, it never saves the loged key.
	/// </summary>
	IEnumerator getPublicGuest(){
		PlayerPrefs.SetString("userName", "Guest");
		// Counters are zeroed before the request, so the first pass counts from nothing.
		animals=0;
		cars=0;
		cartoons=0;
		educations=0;
		greetingCards=0;
		landmarks=0;
		engineerings=0;
		misc=0;
		WWW getPublic=new WWW(PublicDataURL);
		yield return getPublic;
      	if (!string.IsNullOrEmpty(getPublic.error)){
			offlineMode=true;
			rOfflineMode.enabled=true;
			dataSplitedPublic=new string[0];
			fNameSplitedPublic=new string[0];
		}else if(!string.IsNullOrEmpty(getPublic.text)){
			offlineMode=false;
			rOfflineMode.enabled=false;
			// Length-1 drops the empty piece after the trailing newline, as in getUploads.
			dataSplitedPublic=new string[getPublic.text.Split("\n"[0]).Length-1];
			fNameSplitedPublic=new string[dataSplitedPublic.Length];
			for(int j=0;j<dataSplitedPublic.Length;j++){
				dataSplitedPublic[j]=getPublic.text.Split("\n"[0])[j];
				if(dataSplitedPublic[j].Contains("/animals/")){
					animals+=1;
					tSums[0].text=string.Empty+animals;
					// Sized by reallocation on each match; categories with no matches keep their
					// previous array.
					dataSplitedPublicAnimals=new string[animals];
					fNameSplitedPublicAnimals=new string[animals];
				}else if(dataSplitedPublic[j].Contains("/cars/")){
					cars+=1;
					tSums[1].text=string.Empty+cars;
					dataSplitedPublicCars=new string[cars];
					fNameSplitedPublicCars=new string[cars];
				}else if(dataSplitedPublic[j].Contains("/cartoons/")){
					cartoons+=1;
					tSums[2].text=string.Empty+cartoons;
					dataSplitedPublicCartoons=new string[cartoons];
					fNameSplitedPublicCartoons=new string[cartoons];
				}else if(dataSplitedPublic[j].Contains("/educations/")){
					educations+=1;
					tSums[3].text=string.Empty+educations;
					dataSplitedPublicEducations=new string[educations];
					fNameSplitedPublicEducations=new string[educations];
				}else if(dataSplitedPublic[j].Contains("/greetingCards/")){
					greetingCards+=1;
					tSums[4].text=string.Empty+greetingCards;
					dataSplitedPublicGreetingCards=new string[greetingCards];
					fNameSplitedPublicGreetingCards=new string[greetingCards];
				}else if(dataSplitedPublic[j].Contains("/landmarks/")){
					landmarks+=1;
					tSums[5].text=string.Empty+landmarks;
					dataSplitedPublicLandmarks=new string[landmarks];
					fNameSplitedPublicLandmarks=new string[landmarks];
				}else if(dataSplitedPublic[j].Contains("/engineerings/")){
					engineerings+=1;
					tSums[6].text=string.Empty+engineerings;
					dataSplitedPublicEngineerings=new string[engineerings];
					fNameSplitedPublicEngineerings=new string[engineerings];
				}else if(dataSplitedPublic[j].Contains("/misc/")){
					misc+=1;
					tSums[7].text=string.Empty+misc;
					dataSplitedPublicMisc=new string[misc];
					fNameSplitedPublicMisc=new string[misc];
				}
			}
			// The second pass refills the arrays sized above, with each zeroed counter serving as
			// the next slot index.
			yield return new WaitForSeconds(0.5f);
			animals=0;
			cars=0;
			cartoons=0;
			educations=0;
			greetingCards=0;
			landmarks=0;
			engineerings=0;
			misc=0;
			for(int j=0;j<dataSplitedPublic.Length;j++){
				dataSplitedPublic[j]=getPublic.text.Split("\n"[0])[j];
				fNameSplitedPublic[j]=dataSplitedPublic[j].Substring(dataSplitedPublic[j].LastIndexOf("/")+1).Replace("_", " ");
				if(dataSplitedPublic[j].Contains("/animals/")){
					animals+=1;
					dataSplitedPublicAnimals[animals-1]=getPublic.text.Split("\n"[0])[j];
					fNameSplitedPublicAnimals[animals-1]=dataSplitedPublicAnimals[animals-1].Substring(dataSplitedPublicAnimals[animals-1].LastIndexOf("/")+1).Replace("_", " ");
					fNameSplitedPublicAnimals[animals-1]=fNameSplitedPublicAnimals[animals-1].Substring(0, fNameSplitedPublicAnimals[animals-1].LastIndexOf(".")).Replace("_", " ");
					// Category lookup keyed by display name; a later item with the same name
					// overwrites it.
					PlayerPrefs.SetString("cat"+fNameSplitedPublicAnimals[animals-1], "animals");
				}else if(dataSplitedPublic[j].Contains("/cars/")){
					cars+=1;
					dataSplitedPublicCars[cars-1]=getPublic.text.Split("\n"[0])[j];
					fNameSplitedPublicCars[cars-1]=dataSplitedPublicCars[cars-1].Substring(dataSplitedPublicCars[cars-1].LastIndexOf("/")+1).Replace("_", " ");
					fNameSplitedPublicCars[cars-1]=fNameSplitedPublicCars[cars-1].Substring(0, fNameSplitedPublicCars[cars-1].LastIndexOf(".")).Replace("_", " ");
					PlayerPrefs.SetString("cat"+fNameSplitedPublicCars[cars-1], "cars");
				}else if(dataSplitedPublic[j].Contains("/cartoons/")){
					cartoons+=1;
					dataSplitedPublicCartoons[cartoons-1]=getPublic.text.Split("\n"[0])[j];
					fNameSplitedPublicCartoons[cartoons-1]=dataSplitedPublicCartoons[cartoons-1].Substring(dataSplitedPublicCartoons[cartoons-1].LastIndexOf("/")+1).Replace("_", " ");
					fNameSplitedPublicCartoons[cartoons-1]=fNameSplitedPublicCartoons[cartoons-1].Substring(0, fNameSplitedPublicCartoons[cartoons-1].LastIndexOf(".")).Replace("_", " ");
					PlayerPrefs.SetString("cat"+fNameSplitedPublicCartoons[cartoons-1], "cartoons");
				}else if(dataSplitedPublic[j].Contains("/educations/")){
					educations+=1;
					dataSplitedPublicEducations[educations-1]=getPublic.text.Split("\n"[0])[j];
					fNameSplitedPublicEducations[educations-1]=dataSplitedPublicEducations[educations-1].Substring(dataSplitedPublicEducations[educations-1].LastIndexOf("/")+1).Replace("_", " ");
					fNameSplitedPublicEducations[educations-1]=fNameSplitedPublicEducations[educations-1].Substring(0, fNameSplitedPublicEducations[educations-1].LastIndexOf(".")).Replace("_", " ");
					PlayerPrefs.SetString("cat"+fNameSplitedPublicEducations[educations-1], "educations");
				}else if(dataSplitedPublic[j].Contains("/greetingCards/")){
					greetingCards+=1;
					dataSplitedPublicGreetingCards[greetingCards-1]=getPublic.text.Split("\n"[0])[j];
					fNameSplitedPublicGreetingCards[greetingCards-1]=dataSplitedPublicGreetingCards[greetingCards-1].Substring(dataSplitedPublicGreetingCards[greetingCards-1].LastIndexOf("/")+1).Replace("_", " ");
					fNameSplitedPublicGreetingCards[greetingCards-1]=fNameSplitedPublicGreetingCards[greetingCards-1].Substring(0, fNameSplitedPublicGreetingCards[greetingCards-1].LastIndexOf(".")).Replace("_", " ");
					PlayerPrefs.SetString("cat"+fNameSplitedPublicGreetingCards[greetingCards-1], "greetingCards");
				}else if(dataSplitedPublic[j].Contains("/landmarks/")){
					landmarks+=1;
					dataSplitedPublicLandmarks[landmarks-1]=getPublic.text.Split("\n"[0])[j];
					fNameSplitedPublicLandmarks[landmarks-1]=dataSplitedPublicLandmarks[landmarks-1].Substring(dataSplitedPublicLandmarks[landmarks-1].LastIndexOf("/")+1).Replace("_", " ");
					fNameSplitedPublicLandmarks[landmarks-1]=fNameSplitedPublicLandmarks[landmarks-1].Substring(0, fNameSplitedPublicLandmarks[landmarks-1].LastIndexOf(".")).Replace("_", " ");
					PlayerPrefs.SetString("cat"+fNameSplitedPublicLandmarks[landmarks-1], "landmarks");
				}else if(dataSplitedPublic[j].Contains("/engineerings/")){
					engineerings+=1;
					dataSplitedPublicEngineerings[engineerings-1]=getPublic.text.Split("\n"[0])[j];
					fNameSplitedPublicEngineerings[engineerings-1]=dataSplitedPublicEngineerings[engineerings-1].Substring(dataSplitedPublicEngineerings[engineerings-1].LastIndexOf("/")+1).Replace("_", " ");
					fNameSplitedPublicEngineerings[engineerings-1]=fNameSplitedPublicEngineerings[engineerings-1].Substring(0, fNameSplitedPublicEngineerings[engineerings-1].LastIndexOf(".")).Replace("_", " ");
					PlayerPrefs.SetString("cat"+fNameSplitedPublicEngineerings[engineerings-1], "engineerings");
				}else if(dataSplitedPublic[j].Contains("/misc/")){
					misc+=1;
					dataSplitedPublicMisc[misc-1]=getPublic.text.Split("\n"[0])[j];
					fNameSplitedPublicMisc[misc-1]=dataSplitedPublicMisc[misc-1].Substring(dataSplitedPublicMisc[misc-1].LastIndexOf("/")+1).Replace("_", " ");
					fNameSplitedPublicMisc[misc-1]=fNameSplitedPublicMisc[misc-1].Substring(0, fNameSplitedPublicMisc[misc-1].LastIndexOf(".")).Replace("_", " ");
					PlayerPrefs.SetString("cat"+fNameSplitedPublicMisc[misc-1], "misc");
				}
				fNameSplitedPublic[j]=fNameSplitedPublic[j].Substring(0, fNameSplitedPublic[j].LastIndexOf(".")).Replace("_", " ");
			}
		}
		// Final pause before the hand-off; after it the timeout is cancelled.
		yield return new WaitForSeconds(0.5f);
		if(IsInvoking("retry")) CancelInvoke("retry");
		loged=true;
		BGLibs.SetActiveRecursively(true);
		PLib.callLib();
		BTNS.SetActiveRecursively(true);
		if(BTNS2) BTNS2.SetActiveRecursively(true);
		loading.SetActiveRecursively(false);
		// Set after the hand-off; OnGUI draws the login form only once this is true.
		guest=true;
		transform.parent.gameObject.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Timeout handler, run five seconds after being armed unless cancelled. It hides loading,
	/// clears the fields and deletes the loged key so the next Start uses the guest path. It then
	/// goes offline and opens the public library without deactivating this screen.
	/// </summary>
	public void retry(){
		loading.SetActiveRecursively(false);
		uname=string.Empty;
		upass=string.Empty;
		PlayerPrefs.DeleteKey("loged");
		offlineMode=true;
		rOfflineMode.enabled=true;
		PLib.callLib();
	}
}
