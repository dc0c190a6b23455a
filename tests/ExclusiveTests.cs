/*
 * Drives the scanning view through a simulated phone and engine. It checks the switch between the
 * menu camera and the AR camera, and how each kind of found target gets its content: a model, a
 * picture, a video, a repeating video texture, or a video plus a model. Files under data +
 * "/exclusive" serve as the server copies, and files under mainMenu.path as the device cache.
 * Deleting one side or the other shows whether the content came from a download or from the cache.
 */
using System.IO;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class ExclusiveTests : AppTest
	{
		/// <summary>
		/// Content for a target hangs under the first child of the target's object, so the child
		/// count and names there show what was loaded.
		/// </summary>
		private static Transform Anchor(string target) { return GameObject.Find(target).transform.GetChild(0); }

		[Fact]
		public void ScanModeFromStartupAndFromTheButtonAndBack()
		{
			StartServer();
			StartScanning();
			Assert.True(Menu.camAR.enabled);
			Assert.False(Menu.cam.enabled);
			Assert.True(Menu.targets.activeSelf);
			Assert.True(Menu.videoTargets.activeSelf);
			Assert.False(Menu.login.transform.parent.gameObject.activeSelf);
			Assert.True(Menu.main.addCam.activeSelf);
			// Leaving the scan must swap back to the menu camera and hide the add-camera button;
			// the EXCLUSIVE tap then has to restore the same scanning state.
			Phone.Click("backFromScan");
			Assert.False(bExclusiveAR.onEAR);
			Assert.True(Menu.cam.enabled);
			Assert.False(Menu.camAR.enabled);
			Assert.False(Menu.main.addCam.activeSelf);

			Phone.Tap("EXCLUSIVE");
			Assert.True(bExclusiveAR.onEAR);
			Assert.True(Menu.camAR.enabled);
			Assert.False(Menu.cam.enabled);
		}

		[Fact]
		public void ModelTargetDownloadsItsFileThenLoadsItFromTheCache()
		{
			StartServer();
			StartScanning();
			Phone.Found("ship");
			// After one step only the download icon stands in for the model. Three more steps are
			// needed before the file is written and the icon is replaced, leaving exactly one
			// child.
			Engine.Step();
			Assert.Equal("downloadIcon", Anchor("ship").GetChild(0).name);
			Engine.Step(3);
			Assert.Equal("Ship model", File.ReadAllText(mainMenu.path + "/ship.octagons"));
			Assert.Equal(1, Anchor("ship").childCount);
			Assert.Equal("Ship model", Anchor("ship").GetChild(0).name);

			// With the server copy removed but the cache kept, the model still appears, so the
			// cached file is used without a download.
			File.Delete(data + "/exclusive/obj/andro/ship.octagons");
			StartScanning();
			Find("ship");
			Assert.Equal("Ship model", Anchor("ship").GetChild(0).name);

			// With neither copy present, nothing is attached and no "EAR" preference is stored.
			// Putting the server file back lets the next find download it again.
			File.Delete(mainMenu.path + "/ship.octagons");
			StartScanning();
			Find("ship");
			Assert.Equal(0, Anchor("ship").childCount);
			Assert.False(PlayerPrefs.HasKey("EAR"));
			File.WriteAllText(data + "/exclusive/obj/andro/ship.octagons", "Ship model");
			Find("ship");
			Assert.Equal("Ship model", Anchor("ship").GetChild(0).name);
		}

		[Fact]
		public void ImageTargetShowsItsPictureDownloadedOrCached()
		{
			StartServer();
			StartScanning();
			Find("poster");
			Assert.True(File.Exists(mainMenu.path + "/IMG/poster.octastill"));
			Renderer image = Phone.Find("poster/posterImage").GetComponent<Renderer>();
			Assert.True(image.enabled);
			Assert.Equal("poster.octastill", image.material.mainTexture.name);

			// The server image is deleted after the first run, yet the picture still shows, loaded
			// from the IMG cache folder.
			File.Delete(data + "/exclusive/img/poster.octastill");
			StartScanning();
			Find("poster");
			image = Phone.Find("poster/posterImage").GetComponent<Renderer>();
			Assert.True(image.enabled);
			Assert.Equal("poster.octastill", image.material.mainTexture.name);
		}

		[Fact]
		public void VideoTargetSavesItsVideoAndShowsIt()
		{
			StartServer();
			StartScanning();
			Find("trailer");
			Assert.Equal("trailer video", File.ReadAllText(mainMenu.path + "/trailer.m4v"));
			GameObject video = Phone.Find("trailer/trailerVideo");
			Assert.True(video.activeInHierarchy);
			Assert.True(video.transform.GetChild(0).GetComponent<Renderer>().enabled);
		}

		[Fact]
		public void VideoTextureTargetSetsItsTextureToRepeat()
		{
			StartServer();
			StartScanning();
			Find("water");
			Assert.True(File.Exists(mainMenu.path + "/VT/water.octavt"));
			Renderer texture = Phone.Find("water/waterTexture").GetComponent<Renderer>();
			Assert.True(texture.enabled);
			Assert.Equal("water.octavt", texture.material.mainTexture.name);
			// The texture must tile rather than clamp, which is why its wrap mode is checked.
			Assert.Equal(TextureWrapMode.Repeat, texture.material.mainTexture.wrapMode);
		}

		[Fact]
		public void VideoAndModelTargetGetsTheVideoThenTheModelAndLaterLoadsThem()
		{
			StartServer();
			StartScanning();
			Find("city_tour");
			// The video and the model are fetched one after the other, so three extra steps pass
			// before both files exist and the model is attached.
			Engine.Step(3);
			Assert.True(File.Exists(mainMenu.path + "/city_tour.m4v"));
			Assert.True(File.Exists(mainMenu.path + "/city_tour.octagons"));
			Assert.Equal("City Tour model", Anchor("city_tour").GetChild(0).name);
			GameObject video = Phone.Find("city_tour/cityTourVideo");
			Assert.True(video.activeInHierarchy);
			Assert.True(video.GetComponent<Renderer>().enabled);

			File.Delete(data + "/exclusive/obj/andro/city_tour.octagons");
			File.Delete(data + "/exclusive/vid/city_tour.m4v");
			StartScanning();
			Find("city_tour");
			Assert.Equal("City Tour model", Anchor("city_tour").GetChild(0).name);
			Assert.True(Phone.Find("city_tour/cityTourVideo").activeInHierarchy);

			// The video comes but the model doesn't, once with no video cached and once with it.
			File.Delete(mainMenu.path + "/city_tour.m4v");
			File.Delete(mainMenu.path + "/city_tour.octagons");
			File.WriteAllText(data + "/exclusive/vid/city_tour.m4v", "city tour video");
			StartScanning();
			Find("city_tour");
			Assert.True(File.Exists(mainMenu.path + "/city_tour.m4v"));
			// runInBackground stays false while the model is missing, both when the video had to
			// be fetched and when it was already cached.
			Assert.False(Application.runInBackground);
			Find("city_tour");
			Assert.Equal(0, Anchor("city_tour").childCount);
			Assert.False(Application.runInBackground);
			File.WriteAllText(data + "/exclusive/obj/andro/city_tour.octagons", "City Tour model");
			Find("city_tour");
			// Once the model file is back on the server, another find plus three steps fetches it
			// and attaches it.
			Engine.Step(3);
			Assert.Equal("City Tour model", Anchor("city_tour").GetChild(0).name);
		}
	}
}
