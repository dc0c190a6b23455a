/*
 * Exercises downloading, cancelling, deleting and playing items from the public, on-device and
 * private libraries. DLFile.count serves as the busy flag for a download, and mainMenu.www holds
 * the running request. SilentServer keeps a request open so that the in-progress state can be
 * inspected. A finished download lands in mainMenu.path as a .lanvilix file, with a PlayerPrefs
 * entry keyed by the item name.
 */
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class ItemTests : AppTest
	{
		[Fact]
		public void TapDownloadsTheItemIntoTheModelsFolder()
		{
			ToPublicLibrary();
			Phone.Tap("Elephant");
			// The busy flag and the downloads panel are set at tap time, before any step. After
			// one step the file is complete and the bar's x scale has reached 1.
			Assert.True(DLFile.count);
			Assert.True(Menu.downloads.gameObject.activeSelf);
			Assert.Equal("Elephant", Phone.Find("StatsFName").GetComponent<TextMesh>().text);
			Engine.Step();
			Assert.Equal("Elephant model", File.ReadAllText(mainMenu.path + "/Elephant.lanvilix"));
			Assert.Equal(1f, Menu.downloads.FGBar.localScale.x);
			Assert.False(DLFile.count);
			Assert.False(Menu.downloads.gameObject.activeSelf);
			// A second step is needed before the tile's DL mark switches to the downloaded
			// texture.
			Engine.Step();
			GameObject mark = Part("Elephant", "DL");
			Assert.True(mark.GetComponent<Renderer>().enabled);
			Assert.Equal("downloaded", mark.GetComponent<Renderer>().material.mainTexture.name);
			Assert.Equal("downloaded", PlayerPrefs.GetString("Elephant"));
		}

		[Fact]
		public void NoSecondDownloadWhileOneRuns()
		{
			ToPublicLibrary();
			SilentServer();
			Phone.Tap("Elephant");
			Assert.True(DLFile.count);
			// The running request is kept so the test can show that a tap on another tile while
			// busy leaves the same object in place and the shown name unchanged.
			WWW running = mainMenu.www;
			Engine.Step();
			Assert.Equal("0 %", Menu.downloads.mainStats.text);
			Assert.Contains("tile: Elephant (downloading)", Phone.Show());
			Assert.Contains("download bar: 0 %", Phone.Show());
			Phone.Tap("Red Panda");
			Assert.Same(running, mainMenu.www);
			Assert.Equal("Elephant", Phone.Find("StatsFName").GetComponent<TextMesh>().text);
		}

		[Fact]
		public void AFailedDownloadTurnsOfflineAndReloads()
		{
			ToPublicLibrary();
			// Removing the server file makes the download fail. Main-menu loads are counted before
			// the tap, so exactly one extra load proves the reload.
			File.Delete(data + "/public/animals/Elephant.lanvilix");
			int loads = Engine.log.Count(l => l == "Loading level mainMenuPotrait");
			Phone.Tap("Elephant");
			Engine.Step();
			Assert.True(Login.offlineMode);
			Assert.True(_ARefresh.dariRefresh);
			Assert.Equal(loads + 1, Engine.log.Count(l => l == "Loading level mainMenuPotrait"));
			Assert.False(File.Exists(mainMenu.path + "/Elephant.lanvilix"));
		}

		[Fact]
		public void CancelPutsTheTileBackAndClearsTheRequest()
		{
			ToPublicLibrary();
			SilentServer();
			Phone.Tap("Elephant");
			// The DL part is absent while downloading. After cancel it is back under "btns", so
			// the tile has been restored.
			Assert.Null(Part("Elephant", "DL"));
			Engine.Step();
			Assert.True(Phone.Click("cancelDownload"));
			Assert.Null(mainMenu.www);
			Assert.False(DLFile.count);
			Assert.False(mainMenu.loading);
			Assert.False(Menu.downloads.gameObject.activeSelf);
			Assert.Equal("btns", Part("Elephant", "DL").transform.parent.name);
			Engine.Step();
			// The step after cancel checks that no exception is logged once the request is gone.
			Assert.DoesNotContain(Engine.log, l => l.Contains("Exception"));
			Assert.False(Part("Elephant", "DL").GetComponent<Renderer>().enabled);
		}

		[Fact]
		public void DeleteOnDeviceRemovesTheFileAndRebuildsTheLibrary()
		{
			ToPublicLibrary();
			Phone.Tap("LIBRARY2");
			// Trash mode comes first, so the next tile tap deletes instead of playing. The rebuilt
			// list then holds only the remaining item.
			Phone.Tap("TRASH");
			Phone.Tap("Mini Cooper");
			Engine.Step();
			Assert.False(File.Exists(mainMenu.path + "/Mini_Cooper.lanvilix"));
			Assert.False(PlayerPrefs.HasKey("Mini Cooper"));
			Assert.Equal(new[] { "Lohort Gatehouse" }, Shown());
			Assert.Equal("trash", Menu.trash.GetComponent<Renderer>().material.mainTexture.name);
		}

		[Fact]
		public void DeletePrivateRemovesTheUploadAndListsTheRest()
		{
			OpenLoginForm();
			SignIn("demo", "demo123");
			Phone.Tap("TRASH");
			Phone.Tap("My Castle");
			// The wait gives the server time to remove the upload; the login form is not shown
			// afterwards.
			Engine.Wait(1);
			Assert.False(File.Exists(data + "/uploads/Demo/My_Castle.lanvilix"));
			Assert.Equal(new[] { "In progress ..." }, Shown());
			Assert.False(Menu.login.gameObject.activeInHierarchy);
		}

		[Fact]
		public void PlayLoadsTheModelUnderGOLoadInTheARView()
		{
			ToPublicLibrary();
			Phone.Tap("LIBRARY2");
			Phone.Tap("Mini Cooper/PLAY");
			Engine.Step();
			Assert.True(Menu.camAR.enabled);
			Assert.False(Menu.cam.enabled);
			Assert.True(Menu.main.UDTBuild.activeSelf);
			Assert.Equal("Mini_Cooper", Menu.main.tempCurName.text);
			Assert.Equal("Mini Cooper model", Menu.main.GOLoad.transform.GetChild(0).name);
		}

		[Fact]
		public void ATapOnADownloadedTilePlaysItAndBackReturnsToTheMenu()
		{
			ToPublicLibrary();
			Phone.Tap("Mini Cooper");
			Engine.Step();
			Assert.True(PLAY.onPLAY);
			Assert.True(Menu.camAR.enabled);
			GameObject model = Menu.main.GOLoad.transform.GetChild(0).gameObject;
			Assert.True(Phone.Click("back"));
			Engine.Step();
			Assert.False(Menu.camAR.enabled);
			Assert.True(Menu.cam.enabled);
			// Unity's overloaded == reports a destroyed object as null, so this checks that the
			// model was destroyed rather than only detached.
			Assert.True(model == null);
			Assert.Null(mainMenu.www);
			Assert.False(PLAY.onPLAY);
			Assert.Equal(string.Empty, Menu.main.tempCurName.text);
		}
	}
}
