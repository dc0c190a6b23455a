/*
 * Runs an immediate-mode registration form while Login.regis is set, with placeholder text that
 * clears when a field gains focus and comes back when the field is left empty. Pressing the
 * enabled register button calls checkids, which asks the server whether the username is free and,
 * on "right", chains into postUser to submit all fields as a form. After a successful post it
 * hands the credentials to the Login component and stores them in PlayerPrefs. It then starts that
 * component's checkids and destroys its own game object. signUp stays true throughout so the
 * button cannot be pressed twice.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class _Register : MonoBehaviour {

	public string nameString = "Name";
	public string emailString = "email@sample.com";
	public string userString = "Username";
	public string passString = "Password";
	public string cityString = "City";
	public string countryString = "Country";
	/// <summary>
	/// Set from the register press until a server step fails or reports the name as taken, which
	/// keeps the button disabled meanwhile.
	/// </summary>
	bool signUp;
	public Rect rectRegContainer;
	public Texture2D RegContainer;
	public Texture2D RegButton;
	public Texture2D BackButton;
	public string checkUserURL = "http://accounts.example/logUnity/checkUserId.php";
	public string postUserURL = "http://accounts.example/logUnity/postUser.php";
	private string secretKey = "YOUR_SECRET_KEY"; // Edit the value and make sure it's the same as the one stored on the server
	public GUIStyle stysty;
	public Login login;
	public virtual void Start () 
	{
		// Needs an object tagged "login" that carries a Login component, or this lookup throws.
		login = (Login)GameObject.FindGameObjectWithTag("login").GetComponent(typeof(Login));
	}
	
	public virtual void OnGUI () 
	{
		if(Login.regis) 
		{
			if (GUI.Button(new Rect(-Screen.width*0.06f, Screen.height*0.03f, Screen.width*0.3f, Screen.height*0.07f), BackButton, stysty))
			{
				Login.regis = false;
				signUp = false;
				// Destroying the object removes the whole form, so a new one must be created to
				// register again.
				Destroy(this.gameObject);
			}
			// Dividing by 0.55 makes the container about 1.82 times the screen width, so it
			// extends past both sides; e.g. a 1080-wide screen gives width 1963.6 and x -441.8.
			rectRegContainer.width = Screen.width/.55f;
			rectRegContainer.height = Screen.height/1.07f;
			rectRegContainer.x = Screen.width/2 - (rectRegContainer.width/2);
			rectRegContainer.y = Screen.height/2 - (rectRegContainer.height/2.15f);
			GUI.Box(rectRegContainer,RegContainer, stysty);
			
			// The names tested here are the ones given by the SetNextControlName calls below.
			string CntrlName = GUI.GetNameOfFocusedControl();
				
			// Each branch clears its field's placeholder while the field has focus. When focus has
			// just moved to that field, it starts checkChock to restore the placeholder of the
			// field that was left. prevCtrlName only changes 0.2 seconds later, so several
			// checkChock runs can start in that window, and they all do the same restore.
			if (CntrlName == "name")
			{
				if (nameString == "Name") nameString = string.Empty;
				if (prevCtrlName != GUI.GetNameOfFocusedControl()) StartCoroutine(checkChock(nameString, "name"));
			}
			else if (CntrlName == "email")
			{
				if (emailString == "email@sample.com") emailString = string.Empty;
				if (prevCtrlName != GUI.GetNameOfFocusedControl()) StartCoroutine(checkChock(emailString, "email"));
			}
			else if (CntrlName == "username")
			{
				if (userString == "Username") userString = string.Empty;
				if (prevCtrlName != GUI.GetNameOfFocusedControl()) StartCoroutine(checkChock(userString, "username"));
			}
			else if (CntrlName == "password")
			{
				if (passString == "Password") passString = string.Empty;
				if (prevCtrlName != GUI.GetNameOfFocusedControl()) StartCoroutine(checkChock(passString, "password"));
			}
			else if (CntrlName == "city")
			{
				if (cityString == "City") cityString = string.Empty;
				if (prevCtrlName != GUI.GetNameOfFocusedControl()) StartCoroutine(checkChock(cityString, "city"));
			}
			else if (CntrlName == "country")
			{
				if (countryString == "Country") countryString = string.Empty;
				if (prevCtrlName != GUI.GetNameOfFocusedControl()) StartCoroutine(checkChock(countryString, "country"));
			}
			
			GUI.SetNextControlName("name");
			nameString = GUI.TextArea(new Rect((Screen.width - rectRegContainer.width/3.7f)/2, rectRegContainer.y + Screen.height/4.6f, rectRegContainer.width/3.7f, rectRegContainer.height/22), nameString, 30, stysty);
			GUI.SetNextControlName("email");
			// Spaces are stripped from email, username and password on every frame, so they cannot
			// be typed into those fields.
			emailString = GUI.TextArea(new Rect((Screen.width - rectRegContainer.width/3.7f)/2, rectRegContainer.y + Screen.height/3.8f, rectRegContainer.width/3.7f, rectRegContainer.height/22), emailString.Replace(" ",""), 30, stysty);
			GUI.SetNextControlName("username");
				userString = GUI.TextArea(new Rect((Screen.width - rectRegContainer.width/3.7f)/2, rectRegContainer.y + Screen.height/3.25f, rectRegContainer.width/3.7f, rectRegContainer.height/22), userString.Replace(" ",""), 15, stysty);
			GUI.SetNextControlName("password");
			// The placeholder is shown as plain text; once the field holds anything else, it is
			// drawn as a masked field limited to 15 characters.
			if (passString == "Password") passString = GUI.TextArea(new Rect((Screen.width - rectRegContainer.width/3.7f)/2, rectRegContainer.y + Screen.height/2.85f, rectRegContainer.width/3.7f, rectRegContainer.height/22), passString, 15, stysty); 
			else passString = GUI.PasswordField(new Rect((Screen.width - rectRegContainer.width/3.7f)/2, rectRegContainer.y + Screen.height/2.85f, rectRegContainer.width/3.7f, rectRegContainer.height/22), passString.Replace(" ",""), "*"[0], 15, stysty);
			GUI.SetNextControlName("city");
			cityString = GUI.TextArea(new Rect((Screen.width - rectRegContainer.width/3.7f)/2, rectRegContainer.y + Screen.height/2.55f, rectRegContainer.width/3.7f, rectRegContainer.height/22), cityString, 30, stysty);
			GUI.SetNextControlName("country");
			countryString = GUI.TextArea(new Rect((Screen.width - rectRegContainer.width/3.7f)/2, rectRegContainer.y + Screen.height/2.28f, rectRegContainer.width/3.7f, rectRegContainer.height/22), countryString, 30, stysty);
			// The button is enabled only when name, username and password are filled with
			// something other than their placeholders and the email contains a dot; city and
			// country are not checked.
			if(!signUp && nameString != "Name" && userString != "Username" && nameString != string.Empty && userString != string.Empty && passString != string.Empty && passString != "Password" && emailString.Contains(".")) GUI.enabled = true;
			else GUI.enabled = false;
			if (GUI.Button(new Rect( (Screen.width - rectRegContainer.width/5.7f)/2, rectRegContainer.y + Screen.height/1.6f, rectRegContainer.width/5.7f, rectRegContainer.height/12), RegButton, stysty))
			{
				StartCoroutine(checkids());
				signUp = true;
			}
			// Restoring GUI.enabled keeps later GUI drawing from being left disabled.
			GUI.enabled = true;
		}
	}
	
	private string prevCtrlName = ""; 
	
	/// <summary>
	/// Restores the placeholder of the previously focused field if that field was left empty, then
	/// records ctrlName as the new previous field after 0.2 seconds.
	/// </summary>
	public  virtual IEnumerator checkChock(string str, string ctrlName) 
	{
		switch (prevCtrlName)
		{
			case "name" :
				if (nameString == string.Empty) nameString = "Name";
				break;
			case "email" :
				if (emailString == string.Empty) emailString = "email@sample.com";
				break;
			case "username" :
				if (userString == string.Empty) userString = "Username";
				break;
			case "password" :
				if (passString == string.Empty) passString = "Password";
				break;
			case "city" :
				if (cityString == string.Empty) cityString = "City";
				break;
			case "country" :
				if (countryString == string.Empty) countryString = "Country";
				break;
		}
		
		yield return new WaitForSeconds(0.2f);
		prevCtrlName = ctrlName;
	}
	
	IEnumerator checkids()
	{
		// The username is URL-escaped before it goes into the query string.
		string getusers_url = checkUserURL + "?username=" + WWW.EscapeURL(userString);
		WWW hs_get = new WWW(getusers_url);
		yield return hs_get;
		
		// A network error re-enables the button by clearing signUp.
		if(!string.IsNullOrEmpty(hs_get.error))
		{
			signUp = false;
			yield break;
		}
		// The server replies "right" for a free name and "wrong" for a taken one.
		if (hs_get.text == "right")
		{
			print("welcome "+ userString + "......");
			yield return new WaitForSeconds(1);
			StartCoroutine(postUser());
		}
		else if (hs_get.text == "wrong")
		{
			print("Username already registered .........");
			yield return new WaitForSeconds(1);
			signUp = false;
		}
	}
	
	IEnumerator postUser()
	{
		// The hash field is the lowercased concatenation of all six fields followed by secretKey,
		// so the server has to build the same string for the two to match.
		string hash = (nameString + emailString + userString + passString + cityString + countryString + secretKey).ToLower();
		WWWForm form = new WWWForm();
		
		form.AddField( "name", nameString );
		form.AddField( "email", emailString );
		form.AddField( "username", userString );
		form.AddField( "password", passString );
		form.AddField( "city", cityString );
		form.AddField( "country", countryString );
		form.AddField( "hash", hash );
		
		WWW hs_post = new WWW(postUserURL, form);
		yield return hs_post;
		
		print("hasil = " + hs_post.text);
		
		if(!System.String.IsNullOrEmpty(hs_post.error))
		{
			print(hs_post.error);
			signUp = false;
		}
		else
		{
			// Clearing regis stops OnGUI from drawing the form while the login attempt runs.
			Login.regis = false;
			login.uname = userString;
			login.upass = passString;
			login.loading.SetActiveRecursively(true);
			yield return new WaitForSeconds(0.5f);
			// The credentials are written to PlayerPrefs in the same frame, just before
			// login.checkids is started.
			PlayerPrefs.SetString("userName", userString);
			PlayerPrefs.SetString("userPass", passString);
			StartCoroutine(login.checkids());
			yield return new WaitForSeconds(0.5f);
			print("Registered, lanjut login...");
			Destroy(this.gameObject);
		}
	}
}
