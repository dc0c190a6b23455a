/*
 * Drives the app through guest start, sign-in, the offline fallback, registration, sign-out and
 * the dropdown menu, then checks what the app's static classes, stored preferences and drawn GUI
 * show. Each test advances the engine clock with Engine.Wait or Engine.Step and asserts on both
 * sides of a time boundary, so the delays the app uses are pinned to a window. One test starts the
 * app with no server at all to reach the offline library. A few tests read the server's data
 * folder or the stored preferences file directly to see what was written.
 */
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class AccountTests : AppTest
	{
		[Fact]
		public void GuestStartShowsThePublicLibraryFromTheServer()
		{
			StartServer();
			StartApp();
			// The loading screen must still be up at 5.2 seconds; by 6.2 seconds it is gone and
			// the guest library is shown.
			Engine.Wait(5.2f);
			Assert.True(Menu.loading.activeSelf);
			Engine.Wait(1);
			Assert.True(Login.guest);
			Assert.False(Login.offlineMode);
			Assert.True(PUB_LIB.onPubLibs);
			Assert.Equal(new[] { "2", "2", "1", "1", "1", "2", "0", "1" }, Menu.tSums.Select(t => t.text));
			Assert.Equal("greetingCards", PlayerPrefs.GetString("catXmas Card"));
			Assert.Equal(10, Phone.Tiles().Count());
			Assert.True(Menu.BTNS.activeSelf);
			Assert.False(Menu.login.gameObject.activeInHierarchy);
			Assert.False(Menu.loading.activeSelf);
		}

		[Fact]
		public void GuestStartWithoutServerOpensTheOnDeviceLibraryOffline()
		{
			StartApp();
			// With nothing answering, 6.5 seconds is enough for the app to give up and open the
			// on-device library; the names are sorted because their display order is not part of
			// the check.
			Engine.Wait(6.5f);
			Assert.True(Login.offlineMode);
			Assert.True(Menu.login.rOfflineMode.enabled);
			Assert.True(UR_LIB.onLibsPub);
			Assert.Equal(new[] { "Lohort Gatehouse", "Mini Cooper" }, Shown().OrderBy(n => n));
		}
	
		/// <summary>
		/// Counts the log lines ending in checkid.php, which are the sign-in requests sent so far;
		/// comparing the count before and after a click shows whether the click sent one.
		/// </summary>
		private static int CheckIds() { return Engine.log.Count(l => l.EndsWith("checkid.php")); }

		[Fact]
		public void SignInListsTheUploadsAndAnEmptyFieldSendsNothing()
		{
			OpenLoginForm();
			int sent = CheckIds();
			// With the username left empty, one frame after the click the count must be unchanged,
			// so no request went out.
			Fill("uname", "");
			Phone.Click("blogin");
			Engine.Step();
			Assert.Equal(sent, CheckIds());

			SignIn("demo", "demo123");
			Assert.False(Login.guest);
			Assert.Equal("Demo", PlayerPrefs.GetString("name"));
			Assert.True(PlayerPrefs.HasKey("loged"));
			Assert.True(URPriv_LIB.onPrivLibs);
			Assert.Equal(new[] { "My Castle", "In progress ..." }, Shown());
			Assert.False(Menu.login.gameObject.activeInHierarchy);
		}

		[Fact]
		public void AWrongPasswordEndsOfflineAfterTheRetry()
		{
			OpenLoginForm();
			// Right after the wrong password the app is not offline yet; 4.5 seconds later, once
			// the retry has also failed, it is, and no login is stored.
			SignIn("demo", "nope");
			Assert.False(Login.offlineMode);
			Engine.Wait(4.5f);
			Assert.True(Login.offlineMode);
			Assert.True(Menu.login.rOfflineMode.enabled);
			Assert.False(PlayerPrefs.HasKey("loged"));
			Assert.True(UR_LIB.onLibsPub);
		}

		[Fact]
		public void AStoredLoginSignsInAgainByItself()
		{
			OpenLoginForm();
			SignIn("demo", "demo123");
			StartToLibrary();
			Assert.False(Login.guest);
			Assert.False(Login.offlineMode);
			Assert.True(PUB_LIB.onPubLibs);
			Assert.Equal("Hi, demo", Menu.header.tUname.text);
		}

		[Fact]
		public void AStoredLoginWithoutAnswerGoesOfflineAfterFiveSeconds()
		{
			OpenLoginForm();
			SignIn("demo", "demo123");
			SilentServer();
			StartApp();
			while (Application.loadedLevelName != "mainMenuPotrait") Engine.Step();
			// After SilentServer the stored login gets no answer; the switch to offline must come
			// between 4.8 and 5.8 seconds after the menu loaded.
			Engine.Wait(4.8f);
			Assert.False(Login.offlineMode);
			Engine.Wait(1);
			Assert.True(Login.offlineMode);
			Assert.True(UR_LIB.onLibsPub);
		}

		[Fact]
		public void RegisterNeedsValidFieldsRefusesATakenNameAndSignsTheNewAccountIn()
		{
			OpenLoginForm();
			Assert.True(Phone.Click("registerHere"));
			Assert.True(Login.regis);
			// The register form takes the login form's place, so the login button is no longer
			// drawn.
			Assert.DoesNotContain(GUI.drawn, c => c.texture == "blogin");
			Phone.Click("name");
			// A focused empty field shows nothing; once focus moves to another field and half a
			// second passes, it shows its "Name" label again.
			Assert.Equal("", GUI.drawn.Single(c => c.controlName == "name").text);
			Phone.Click("email");
			Engine.Wait(0.5f);
			Assert.Equal("Name", GUI.drawn.Single(c => c.controlName == "name").text);

			Fill("name", "Tester");
			Fill("email", "tester@mail.example");
			Fill("username", "demo");
			// Register stays disabled until the password is filled in as well.
			Assert.False(GUI.drawn.Single(c => c.texture == "Register").enabled);
			Fill("password", "secret1");
			Assert.True(GUI.drawn.Single(c => c.texture == "Register").enabled);
			Phone.Click("Register");
			// The taken name "demo" keeps the form open, and the button is enabled again so the
			// user can retry.
			Engine.Wait(1.5f);
			Assert.True(Login.regis);
			Assert.True(GUI.drawn.Single(c => c.texture == "Register").enabled);

			Fill("username", "tester");
			Phone.Click("Register");
			Engine.Wait(3);
			// The new account must appear in the server's accounts.json, which is read straight
			// from the data folder.
			Assert.Contains("\"tester\"", File.ReadAllText(data + "/accounts.json"));
			Assert.False(Login.regis);
			Assert.DoesNotContain(GUI.drawn, c => c.texture == "Register");
			Assert.False(Login.guest);
			Assert.Equal("Hi, tester", Menu.header.tUname.text);
			StartToLibrary();
			Assert.False(Login.guest);
			Assert.True(PUB_LIB.onPubLibs);
		}

		[Fact]
		public void BackClosesTheRegisterForm()
		{
			OpenLoginForm();
			Phone.Click("registerHere");
			Phone.Click("registerBack");
			Engine.Step();
			Assert.False(Login.regis);
			Assert.DoesNotContain(GUI.drawn, c => c.texture == "Register");
			Assert.Contains(GUI.drawn, c => c.texture == "blogin");
		}

		[Fact]
		public void SignOutClearsTheUserAndStartsAsGuest()
		{
			OpenLoginForm();
			SignIn("demo", "demo123");
			Phone.Tap("DDOWN");
			Assert.Equal("Log Out", Menu.dropdown.btnLog.text);
			Assert.True(Phone.Tap("Log Out"));
			Engine.Wait(1.5f);
			Assert.False(PlayerPrefs.HasKey("loged"));
			Assert.False(PlayerPrefs.HasKey("name"));
			// Sign-out must remove the password from the stored preferences file and leave the
			// folder at mainMenu.path empty.
			Assert.DoesNotContain("demo123", File.ReadAllText(folder + "/storage/playerprefs.json"));
			Assert.Empty(Directory.GetFiles(mainMenu.path));
			Assert.True(Login.guest);
			Assert.True(PUB_LIB.onPubLibs);
			Assert.Equal(10, Phone.Tiles().Count());
			Assert.False(Menu.dropdown.anmtr.GetBool("ayoBuka"));
		}

		[Fact]
		public void DropdownOpensClosesLogsInAndShowsHelp()
		{
			ToPublicLibrary();
			Phone.Tap("DDOWN");
			Assert.True(Menu.dropdown.anmtr.GetBool("ayoBuka"));
			Assert.Equal("Log In", Menu.dropdown.btnLog.text);
			Phone.Tap("DDOWN");
			Assert.False(Menu.dropdown.anmtr.GetBool("ayoBuka"));

			Phone.Tap("DDOWN");
			Phone.Tap("Log In");
			Engine.Step();
			Assert.False(Menu.dropdown.anmtr.GetBool("ayoBuka"));
			Assert.True(URPriv_LIB.onPrivLibs);
			Assert.Contains(GUI.drawn, c => c.texture == "blogin");

			// Setting currentValue to 2 before HELP is what lets the check for 0 afterwards prove
			// that HELP reset it.
			Menu.intro.currentValue = 2;
			Phone.Tap("DDOWN");
			Phone.Tap("HELP");
			Engine.Wait(0.2f);
			Assert.True(Menu.instructions.activeSelf);
			Assert.False(Menu.dropdown.anmtr.GetBool("ayoBuka"));
			Assert.Equal(0f, Menu.intro.currentValue);
		}

		[Fact]
		public void HeaderGreetsTheGuest()
		{
			StartServer();
			StartToLibrary();
			Assert.Equal("Hi, Guest", Menu.header.tUname.text);
			Assert.True(Menu.header.uname.activeSelf);
			Assert.True(Menu.header.BG_Sidebar.activeSelf);
		}
	}
}
