/*
 * Checks the app shell: the start chain through the loading, splash and main menu scenes, the
 * version notice, offline pings, resume handling, the first-start copy of sample models, the
 * back-key exit flow, the info overlay and the intro pages. Timing is driven by Engine.Wait, so
 * the scene names asserted between waits pin down when each scene change must happen. The first
 * StartApp behaves differently from later ones because it writes preferences that the later starts
 * read.
 */
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class ShellTests : AppTest
	{
		[Fact]
		public void StartChainClearsOldFilesOnFirstStartAndIsQuickerLater()
		{
			StartApp();
			string old = Application.persistentDataPath + "/old.octagonar";
			File.WriteAllText(old, "old");
			// On first start the loading scene holds until about 2 seconds and splash until about
			// 5.1 seconds. The stale file is already gone once splash is up.
			Engine.Wait(1.9f);
			Assert.Equal("loading", Application.loadedLevelName);
			Engine.Wait(0.2f);
			Assert.Equal("splash", Application.loadedLevelName);
			GuiControl splash = GUI.drawn.Single(c => c.texture == "splashPortrait");
			Assert.Equal(new Rect(-108, 0, 1296, 1920), splash.rect);
			Assert.False(File.Exists(old));
			Engine.Wait(2.9f);
			Assert.Equal("splash", Application.loadedLevelName);
			Engine.Wait(0.2f);
			Assert.Equal("mainMenuPotrait", Application.loadedLevelName);
			// The first start leaves "keduakalinya" set and curDev at "P", and these shape the
			// later starts.
			Assert.True(PlayerPrefs.HasKey("keduakalinya"));
			Assert.Equal("P", PlayerPrefs.GetString("curDev"));

			// The second start reaches the main menu within 5.3 seconds. The third still shows
			// splash at 2.1 seconds and reaches the menu by 2.3.
			StartApp();
			Engine.Wait(5.3f);
			Assert.Equal("mainMenuPotrait", Application.loadedLevelName);
			StartApp();
			Engine.Wait(2.1f);
			Assert.Equal("splash", Application.loadedLevelName);
			Engine.Wait(0.2f);
			Assert.Equal("mainMenuPotrait", Application.loadedLevelName);
		}
	
		[Fact]
		public void VersionCheckShowsTheUpdateNoticeForANewerVersionWithItsFlag()
		{
			StartServer();
			// The notice shows for "3.2_1". It stays hidden for a lower first part ("3.1_1") and
			// for a zero after the underscore ("3.2_0").
			File.WriteAllText(data + "/version.txt", "3.2_1");
			StartToLibrary();
			Assert.True(Menu.refresh.BGL.activeSelf);
			Assert.True(Menu.updateLink.gameObject.activeInHierarchy);
			Engine.Tap(Menu.updateLink.gameObject);
			Assert.Contains("market://details?id=com.example.arlibrary", Application.opened);

			File.WriteAllText(data + "/version.txt", "3.1_1");
			StartToLibrary();
			Assert.False(Menu.refresh.BGL.activeSelf);
			File.WriteAllText(data + "/version.txt", "3.2_0");
			StartToLibrary();
			Assert.False(Menu.refresh.BGL.activeSelf);
		}

		[Fact]
		public void WithoutServerTheNoticeHidesAndTheAdvertGoesWhenAROpens()
		{
			StartApp();
			// Without a server the advert is drawn at 5.2 seconds. A second later the notice is
			// hidden and the scan view has opened, which removes the advert.
			Engine.Wait(5.2f);
			Assert.Contains(GUI.drawn, c => c.texture == "advert");
			Engine.Wait(1);
			Assert.False(Menu.refresh.BGL.activeSelf);
			Assert.True(bExclusiveAR.onEAR);
			Assert.DoesNotContain(GUI.drawn, c => c.texture == "advert");
		}

		[Fact]
		public void OfflineRefreshReloadsWhenThePingIsAnsweredAndBacksOffWhenNot()
		{
			StartApp();
			Engine.Wait(6);
			Assert.True(Login.offlineMode);
			Phone.Click("backFromScan");
			// An unanswered ping makes every check fail. Checks are logged by 5 s, by 20 s and
			// then only between 49 and 51 s, so the gap grows after each failure, and no reload
			// happens.
			Menu.refresh.pingAddress = "10.255.255.1";
			int loads = Engine.log.Count(l => l == "Loading level mainMenuPotrait");
			Engine.Wait(5);
			Assert.Equal(1, Engine.log.Count(l => l.EndsWith("mulai check")));
			Engine.Wait(15);
			Assert.Equal(2, Engine.log.Count(l => l.EndsWith("mulai check")));
			Engine.Wait(29);
			Assert.Equal(2, Engine.log.Count(l => l.EndsWith("mulai check")));
			Engine.Wait(2);
			Assert.Equal(3, Engine.log.Count(l => l.EndsWith("mulai check")));
			Assert.Equal(loads, Engine.log.Count(l => l == "Loading level mainMenuPotrait"));

			// Once the ping is answered, the next check reloads the main menu exactly once within
			// 61 seconds.
			Menu.refresh.pingAddress = "127.0.0.1";
			Engine.Wait(61);
			Assert.Equal(loads + 1, Engine.log.Count(l => l == "Loading level mainMenuPotrait"));
		}

		[Fact]
		public void ResumeOnANewDayReloadsAndStartsTheScan()
		{
			StartApp();
			Engine.Wait(6);
			Phone.Click("backFromScan");
			Assert.False(bExclusiveAR.onEAR);
			// A pause and resume on the same day only restarts the scan. Moving "hariTerakhir" on
			// within 1 to 28 (for example 5 becomes 6 and 28 becomes 1) makes the next resume
			// reload the main menu.
			Engine.Pause(true);
			Engine.Pause(false);
			Engine.Step();
			Assert.True(bExclusiveAR.onEAR);
			int loads = Engine.log.Count(l => l == "Loading level mainMenuPotrait");
			PlayerPrefs.SetInt("hariTerakhir", PlayerPrefs.GetInt("hariTerakhir") % 28 + 1);
			Engine.Pause(false);
			Engine.Step();
			Assert.Equal(loads + 1, Engine.log.Count(l => l == "Loading level mainMenuPotrait"));
		}
	
		[Fact]
		public void FirstStartCopiesTheSampleModelsOutOfThePackageOnce()
		{
			StartApp();
			Engine.Wait(5.5f);
			string models = mainMenu.path + "/";
			Assert.Equal("Mini Cooper model", File.ReadAllText(models + "Mini_Cooper.lanvilix"));
			Assert.Equal("Lohort Gatehouse model", File.ReadAllText(models + "Lohort_Gatehouse.lanvilix"));
			// One second after the copy, two more scanMedia calls are logged, one per copied
			// sample file.
			int asked = Engine.log.Count(l => l.Contains(".scanMedia("));
			Engine.Wait(1);
			Assert.Equal(asked + 2, Engine.log.Count(l => l.Contains(".scanMedia(")));

			// A deleted sample is not copied back on a later start, so the copy runs only once.
			File.Delete(models + "Mini_Cooper.lanvilix");
			StartApp();
			Engine.Wait(6);
			Assert.False(File.Exists(models + "Mini_Cooper.lanvilix"));
		}
	
		[Fact]
		public void BackShowsTheExitTextTwoMoreReleasesQuitAndATapCancels()
		{
			ToPublicLibrary();
			Phone.Key(KeyCode.Escape);
			Assert.Contains(GUI.drawn, c => c.texture == "pressBackAgainToExit");
			// A tap hides the exit text. After that two more Escape presses are needed, and only
			// the second one requests quit.
			GUI.QueueClick(new Vector2(540, 1500));
			Engine.Step(2);
			Assert.DoesNotContain(GUI.drawn, c => c.texture == "pressBackAgainToExit");
			Phone.Key(KeyCode.Escape);
			Assert.False(Application.quitRequested);
			Phone.Key(KeyCode.Escape);
			Assert.True(Application.quitRequested);
		}

		[Fact]
		public void InfoShowsItsPictureWhileInfo2()
		{
			ToPublicLibrary();
			// Solar System shows the info picture and bgItem. Happy Robot shows the bsInfo object
			// without them.
			Play("Solar System");
			Assert.True(Menu.info.bgItem.enabled);
			Assert.Contains(GUI.drawn, c => c.texture == "info4");
			Phone.Click("back");
			Engine.Step();
			Assert.False(Menu.info.bgItem.enabled);
			Assert.DoesNotContain(GUI.drawn, c => c.texture == "info4");
			Assert.False(Menu.main.bsInfo.activeSelf);
			Play("Happy Robot");
			Assert.False(Menu.info.bgItem.enabled);
			Assert.True(Menu.main.bsInfo.activeSelf);
		}

		[Fact]
		public void IntroPagesSwipeCloseAndLeadToTheMainMenu()
		{
			ToPublicLibrary();
			Phone.Tap("HELP");
			Engine.Wait(0.5f);
			SwObjAwal pages = Menu.instructions.GetComponent<SwObjAwal>();
			Assert.Equal(pages.minXPos, pages.obj[0].position.x, 2);
			Phone.Swipe(true);
			Engine.Wait(1);
			Assert.Equal(1f, Menu.intro.currentValue);
			Assert.Equal(pages.minXPos, pages.obj[1].position.x, 2);

			// While introClose2 is held down, a swipe does not change the page. Releasing it
			// closes the second page and re-enables control.
			Engine.Mouse(Phone.Find("introClose2"), "OnMouseDown");
			Engine.Step();
			Phone.Swipe(true);
			Assert.Equal(1f, Menu.intro.currentValue);
			Engine.Mouse(Phone.Find("introClose2"), "OnMouseUp");
			Engine.Step();
			Assert.False(pages.obj[1].gameObject.activeSelf);
			Assert.True(Menu.intro.controlEnabled);

			int loads = Engine.log.Count(l => l == "Loading level mainMenuPotrait");
			Phone.Tap("introDone");
			// introDone must reload the main menu exactly once.
			Assert.Equal(loads + 1, Engine.log.Count(l => l == "Loading level mainMenuPotrait"));
		}
	}
}
