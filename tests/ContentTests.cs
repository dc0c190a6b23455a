/*
 * Plays library items or scans targets, then drives the scripts on the loaded models with clicks,
 * taps and drags, and checks the texture names and offsets, positions, text, animations and sound
 * that result. Time is advanced with Engine.Wait, so the checks on coasting, easing and counting
 * compare a value before and after a known number of seconds. The last test sets the device model
 * and the stored layout preference before checking where the side panels sit. Those positions are
 * compared with points the menu camera maps from screen pixels.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>Scripts on the models the app loads (a played item, a found target) and on the main
	/// menu's side panel.</summary>
	public class ContentTests : AppTest
	{
		private static string Texture(GameObject g) { return g.GetComponent<Renderer>().material.mainTexture.name; }

		private static Vector2 Offset(GameObject g) { return g.GetComponent<Renderer>().material.mainTextureOffset; }

		[Fact]
		public void SlideshowStepsThroughItsImagesAndWraps()
		{
			ToPublicLibrary();
			GameObject board = Play("Solar System").transform.GetChild(0).gameObject;
			Assert.Equal("sun", Texture(board));
			// The slideshow has three images: two nexts from sun reach moon, a third wraps back to
			// sun, and prev from sun wraps back to the last image, moon.
			Phone.Click("next");
			Phone.Click("next");
			Assert.Equal("moon", Texture(board));
			Phone.Click("next");
			Assert.Equal("sun", Texture(board));
			Phone.Click("prev");
			Assert.Equal("moon", Texture(board));
		}

		[Fact]
		public void ActionButtonsAndTappableObjectsChangeTextureOpenLinksAndPlay()
		{
			ToPublicLibrary();
			GameObject body = Play("Happy Robot").transform.GetChild(0).gameObject;
			Phone.Click("paint");
			Assert.Equal("redRobot", Texture(body));
			Phone.Click("link");
			Assert.Equal("http://shop.example/happy-robot", Application.opened.Last());
			// Changing buttons[1].URL at run time changes what the next click opens, so the link
			// is read on every click rather than once.
			body.transform.parent.GetComponent<btnController>().buttons[1].URL = "https://shop.example/robot";
			Phone.Click("link");
			Assert.Equal("https://shop.example/robot", Application.opened.Last());
			Phone.Click("dance");
			Assert.Equal("dance", body.GetComponent<Animation>().lastPlayed);
			Assert.True(body.GetComponent<Animation>().isPlaying);
			Phone.Click("sing");
			Assert.True(body.GetComponent<AudioSource>().isPlaying);
			Assert.Equal("song", body.GetComponent<AudioSource>().clip.name);

			// A press that is dragged off the antenna before release changes nothing; only a full
			// tap switches the texture to blueRobot.
			Engine.PressAndDragOff(GameObject.Find("antenna"));
			Assert.Equal("redRobot", Texture(body));
			Phone.Tap("antenna");
			Assert.Equal("blueRobot", Texture(body));
			objController antenna = GameObject.Find("antenna").GetComponent<objController>();
			// With fungsi set to Buka_Link, the same tap opens the object's URL instead of
			// changing the texture.
			antenna.fungsi = functObj.Buka_Link;
			antenna.URL = "https://shop.example/antenna";
			Phone.Tap("antenna");
			Assert.Equal("https://shop.example/antenna", Application.opened.Last());
		}

		[Fact]
		public void DragSpinsTheTextureCoastsAndStaysWithinItsTilt()
		{
			StartServer();
			StartScanning();
			Find("city_tour");
			Engine.Step(3);
			GameObject city = Phone.Find("City Tour model");
			Assert.True(Phone.Click("night"));
			Assert.Equal("cityNight", Texture(city));

			// A leftward drag leaves a positive x offset at release, and half a second later the
			// offset has grown further, so the texture keeps coasting after the finger lifts.
			Phone.Drag("City Tour model", -1, 0);
			Vector2 released = Offset(city);
			Assert.True(released.x > 0);
			Engine.Wait(0.5f);
			Assert.True(Offset(city).x > released.x);
			// After a downward drag and three seconds of settling, the vertical offset rests at
			// 0.35 however far the drag went.
			Phone.Drag("City Tour model", 0, -1);
			Engine.Wait(3);
			Assert.Equal(0.35f, Offset(city).y, 3);

			GameObject book = Phone.Find("tbook_003");
			// A rightward drag moves the book's x offset the other way, to below 0.6 after one
			// second.
			Phone.Drag("tbook_003", 1, 0);
			Engine.Wait(1);
			Assert.True(Offset(book).x < 0.6f);
			Find("city_tour"); // each frame puts it back, then it still coasts a little
			Assert.Equal(0.75f, Offset(book).x, 0.03f);
			Assert.Equal(1.12f, book.GetComponent<Renderer>().material.mainTextureScale.x, 3);
		}

		[Fact]
		public void DragPullsTheObjectAndResetEasesItHome()
		{
			StartServer();
			StartScanning();
			Find("ship");
			GameObject ship = Phone.Find("Ship model");
			// The drag pulls the ship more than one unit along x; finding the target again eases
			// it back to 0 in both x and z within three seconds, to two decimals.
			Phone.Drag("Ship model", 1, 0);
			Assert.True(ship.transform.localPosition.x > 1);
			Find("ship");
			Engine.Wait(3);
			Assert.Equal(0f, ship.transform.localPosition.x, 2);
			Assert.Equal(0f, ship.transform.localPosition.z, 2);
		}

		[Fact]
		public void PopulationCountsUpWhenShownAndAgainOnReset()
		{
			StartServer();
			StartScanning();
			Find("city_tour");
			Engine.Step(3);
			TextMesh population = Phone.Find("population").GetComponent<TextMesh>();
			// The counter has not reached its final text right after the target is found and shows
			// 12,345 within three seconds; finding the target again restarts the count.
			Assert.NotEqual("12,345", population.text);
			Engine.Wait(3);
			Assert.Equal("12,345", population.text);
			Find("city_tour");
			Assert.NotEqual("12,345", population.text);
			Engine.Wait(3);
			Assert.Equal("12,345", population.text);
		}

		[Fact]
		public void WaterScrollsAndWrapsAndTheGreetingStartsAgain()
		{
			StartServer();
			StartScanning();
			Find("ship");
			GameObject water = Phone.Find("sea");
			// After 249 seconds the sea's x offset is past 49, and 1.5 seconds later it is
			// smaller, which shows the offset wraps back instead of growing without bound.
			Engine.Wait(249);
			float x = Offset(water).x;
			Assert.True(x > 49);
			Engine.Wait(1.5f);
			Assert.True(Offset(water).x < x);

			Phone.Click("backFromScan");
			GameObject card = Play("Xmas Card");
			Animation santa = card.transform.GetChild(0).GetComponent<Animation>(), text = card.transform.GetChild(1).GetComponent<Animation>();
			AudioSource music = card.GetComponent<AudioSource>();
			Assert.True(santa.isPlaying && text.isPlaying && music.isPlaying);
			// Santa's animation has stopped by 4.5 seconds, and within one more second santa, the
			// text and the music are all playing again.
			Engine.Wait(4.5f);
			Assert.False(santa.isPlaying);
			Engine.Wait(1);
			Assert.True(santa.isPlaying && text.isPlaying && music.isPlaying);
		}

		[Fact]
		public void PanelsArePlacedForTheLayoutAndSnapOpenOnAnIPhone()
		{
			// Set before the library loads, so the menu picks the iPhone variant, which the
			// slidingPanelIphone texture below confirms.
			SystemInfo.deviceModel = "iPhone";
			ToPublicLibrary();
			Camera cam = Menu.cam;
			sideBar bar = Object.FindObjectsOfType(typeof(sideBar)).Cast<sideBar>().Single();
			// The side bar's height is the world y of the screen point 1920/3.3 ≈ 581.8 pixels up
			// at depth 4.65, mapped through the menu camera.
			Assert.Equal(cam.ScreenToWorldPoint(new Vector3(0, 1920 / 3.3f, 4.65f)).y, bar.transform.position.y, 3);
			Assert.Equal(bar.transform.position, Phone.Find("sidePanelPortrait").transform.position);
			Assert.Equal("sidePanel", Texture(bar.gameObject));
			Assert.Equal("sidePanelHeader", Texture(bar.bgHeader.gameObject));
			Assert.Equal("sidePanelPortrait", Texture(bar.bContai.gameObject));
			Assert.Equal("background", Texture(Phone.Find("background")));
			Assert.False(Phone.Find("background").GetComponent<texture>().enabled);
			Assert.Equal("slidingPanelIphone", Texture(Menu.sliding.gameObject));

			// open is the world x of the screen point 1920/9.5 ≈ 202.1 pixels across at height
			// 960; shut is wherever the panel started before the drag.
			float shut = Menu.sliding.transform.position.x, open = cam.ScreenToWorldPoint(new Vector3(1920 / 9.5f, 960, 4.65f)).x;
			Phone.Drag("sliderHandle", 1, 0);
			Engine.Wait(3);
			Assert.Equal(open, Menu.sliding.transform.position.x, 3);
			Assert.Equal("arrowLeft", Texture(Menu.sliding.slider.gameObject));
			Phone.Drag("sliderHandle", -1, 0);
			Engine.Wait(3);
			Assert.Equal(shut, Menu.sliding.transform.position.x, 3);
			Assert.Equal("arrowRight", Texture(Menu.sliding.slider.gameObject));

			// With curDev set to "L" and the level reloaded, the side bar sits at 1920/6 = 320
			// pixels across and uses the container texture.
			PlayerPrefs.SetString("curDev", "L");
			Engine.LoadLevel("mainMenuPotrait");
			Engine.Step();
			bar = Object.FindObjectsOfType(typeof(sideBar)).Cast<sideBar>().Single();
			Assert.Equal(Menu.cam.ScreenToWorldPoint(new Vector3(1920 / 6f, 1920 / 2.8f, 4.65f)).x, bar.transform.position.x, 3);
			Assert.Equal("sidePanelContainer", Texture(bar.bContai.gameObject));
		}
	}
}
