using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>Scripts on the app's screens and loaded models: the host makes their objects in an
	/// empty scene, portrait ("P") unless a test says otherwise.</summary>
	public class ContentTests : AppTest
	{
		private static Texture2D Tex(string name) { return new Texture2D(name); }

		private GameObject Scene(string curDev = "P")
		{
			Engine.Init(folder + "/storage", null);
			PlayerPrefs.SetString("curDev", curDev);
			var cam = new GameObject("Main Camera") { tag = "MainCamera" };
			cam.AddComponent<Camera>();
			return cam;
		}

		private static GameObject Shown(string name)
		{
			var g = new GameObject(name);
			g.AddComponent<Renderer>();
			g.AddComponent<BoxCollider>();
			return g;
		}

		private static string Texture(GameObject g) { return g.GetComponent<Renderer>().material.mainTexture.name; }

		private static void Touch(Vector2 position, Vector2 delta, int taps)
		{
			Input.touches.Clear();
			Input.touches.Add(new Touch { position = position, deltaPosition = delta, tapCount = taps });
			Engine.Step();
		}

		[Fact]
		public void SlideshowStepsThroughItsImagesAndWraps()
		{
			Scene();
			GameObject board = Shown("board");
			sshowController show = board.AddComponent<sshowController>();
			show.target = board.GetComponent<Renderer>();
			show.imgs = new[] { Tex("slide1"), Tex("slide2"), Tex("slide3") };
			show.nRecP = new Rect(6, 2, 2, 1);
			show.pRecP = new Rect(1, 2, 2, 1);
			Engine.Step();
			Assert.Equal("slide1", Texture(board));
			Phone.Click("next");
			Phone.Click("next");
			Assert.Equal("slide3", Texture(board));
			Phone.Click("next");
			Assert.Equal("slide1", Texture(board));
			Phone.Click("prev");
			Assert.Equal("slide3", Texture(board));
		}

		[Fact]
		public void ActionButtonsAndTappableObjectsChangeTextureOpenLinksAndPlay()
		{
			Scene();
			GameObject model = Shown("model");
			Animation anim = model.AddComponent<Animation>();
			AudioSource sound = model.AddComponent<AudioSource>();
			var clip = new AnimationClip { name = "wave" };
			var song = new AudioClip { name = "song" };
			btnController buttons = new GameObject("buttons").AddComponent<btnController>();
			buttons.targetsTex = new[] { model.GetComponent<Renderer>() };
			buttons.targetsAni = new[] { anim };
			buttons.targetsAud = new[] { sound };
			buttons.buttons = new[]
			{
				new btn { fungsi = funct.Ganti_Texture, TextureBtn = Tex("paint"), cTexture = Tex("red"), recsP = new Rect(0, 8, 1, 1) },
				new btn { fungsi = funct.Buka_Link, TextureBtn = Tex("link"), URL = "shop.example/item", recsP = new Rect(2, 8, 1, 1) },
				new btn { fungsi = funct.Mainkan_Animasi, TextureBtn = Tex("animate"), anim = clip, recsP = new Rect(4, 8, 1, 1) },
				new btn { fungsi = funct.Mainkan_Suara, TextureBtn = Tex("sing"), audi = song, recsP = new Rect(6, 8, 1, 1) },
			};
			Engine.Step();
			Phone.Click("paint");
			Assert.Equal("red", Texture(model));
			Phone.Click("link");
			Assert.Equal("http://shop.example/item", Application.opened.Last());
			Phone.Click("animate");
			Assert.Equal("wave", anim.lastPlayed);
			Assert.True(anim.isPlaying);
			Phone.Click("sing");
			Assert.True(sound.isPlaying);
			Assert.Same(song, sound.clip);

			anim.Stop();
			sound.Stop();
			var actions = new[] { functObj.Ganti_Texture, functObj.Buka_Link, functObj.Mainkan_Animasi, functObj.Mainkan_Suara };
			foreach (functObj f in actions)
			{
				objController o = Shown(f.ToString()).AddComponent<objController>();
				o.fungsi = f;
				o.targetsTex = new[] { model.GetComponent<Renderer>() };
				o.targetsAni = new[] { anim };
				o.targetsAud = new[] { sound };
				o.cTexture = Tex("blue");
				o.URL = "http://help.example";
				o.anim = clip;
				o.audi = song;
			}
			Engine.Step();
			Engine.PressAndDragOff(GameObject.Find("Ganti_Texture"));
			Assert.Equal("red", Texture(model));
			foreach (functObj f in actions) Engine.Tap(GameObject.Find(f.ToString()));
			Assert.Equal("blue", Texture(model));
			Assert.Equal("http://help.example", Application.opened.Last());
			Assert.True(anim.isPlaying);
			Assert.True(sound.isPlaying);
		}

		[Fact]
		public void DragSpinsTheTextureCoastsAndStaysWithinItsTilt()
		{
			Scene();
			GameObject book = Shown("book");
			rotMultiTexture spin = book.AddComponent<rotMultiTexture>();
			spin.tex = new[] { Tex("cover"), Tex("back") };
			spin.bTex = new[] { Tex("showCover"), Tex("showBack") };
			Touch(new Vector2(500, 500), new Vector2(0, 0), 0);
			Phone.Click("showBack");
			Assert.Equal("back", Texture(book));

			Engine.Mouse(book, "OnMouseDown");
			for (int i = 0; i < 20; i++) Touch(new Vector2(500, 500), new Vector2(-100, -300), 1);
			Vector2 dragged = book.GetComponent<Renderer>().material.mainTextureOffset;
			Assert.True(dragged.x > 0);
			Assert.Equal(0.35f, dragged.y, 3);
			Touch(new Vector2(500, 500), new Vector2(0, 0), 0);
			Touch(new Vector2(500, 500), new Vector2(0, 0), 0);
			Assert.True(book.GetComponent<Renderer>().material.mainTextureOffset.x > dragged.x);

			GameObject page = Shown("tbook_003");
			page.AddComponent<rotTexture>().tex = Tex("page");
			Engine.Step();
			page.GetComponent<Renderer>().material.mainTextureOffset = new Vector2(0.2f, 0.1f);
			PlayerPrefs.SetString("reset", "1");
			Touch(new Vector2(500, 500), new Vector2(0, 0), 0);
			Assert.Equal(0.75f, page.GetComponent<Renderer>().material.mainTextureOffset.x, 3);
			Assert.Equal(1.12f, page.GetComponent<Renderer>().material.mainTextureScale.x, 3);
		}

		[Fact]
		public void DragPullsTheObjectAndResetEasesItHome()
		{
			Scene();
			GameObject toy = Shown("toy");
			toy.transform.localPosition = new Vector3(0, 0, 5);
			toy.AddComponent<dragdrag>();
			Engine.Step();
			Engine.Mouse(toy, "OnMouseDown");
			for (int i = 0; i < 30; i++) Touch(new Vector2(840, 960), new Vector2(0, 0), 1);
			Assert.True(toy.transform.position.x > 2.5f);
			Input.touches.Clear();
			PlayerPrefs.SetString("reset", "1");
			Engine.Wait(3);
			Assert.Equal(0f, toy.transform.localPosition.x, 2);
			Assert.Equal(5f, toy.transform.localPosition.z, 2);
		}

		[Fact]
		public void PopulationCountsUpWhenShownAndAgainOnReset()
		{
			Scene();
			countPopulation counter = new GameObject("counter").AddComponent<countPopulation>();
			counter.populationText = new GameObject("population").AddComponent<TextMesh>();
			counter.populationNumber = 12345;
			Engine.Wait(0.3f);
			Assert.NotEqual("12,345", counter.populationText.text);
			Engine.Wait(3);
			Assert.Equal("12,345", counter.populationText.text);
			PlayerPrefs.SetString("reset", "1");
			Engine.Wait(0.1f);
			Assert.NotEqual("12,345", counter.populationText.text);
			Engine.Wait(3);
			Assert.Equal("12,345", counter.populationText.text);
		}

		[Fact]
		public void WaterScrollsAndWrapsAndTheGreetingStartsAgain()
		{
			Scene();
			GameObject water = Shown("water");
			water.AddComponent<aer>().speedAer = 40;
			Engine.Wait(1);
			float x = water.GetComponent<Renderer>().material.mainTextureOffset.x;
			Assert.True(x > 30);
			Engine.Wait(0.5f);
			Assert.True(water.GetComponent<Renderer>().material.mainTextureOffset.x < x);

			Animation santa = new GameObject("santa").AddComponent<Animation>();
			santa.clip = new AnimationClip { name = "ride", length = 2 };
			Animation text = new GameObject("greeting").AddComponent<Animation>();
			text.clip = new AnimationClip { name = "show", length = 2 };
			Shown("greetingText").transform.parent = text.transform;
			AudioSource music = new GameObject("music").AddComponent<AudioSource>();
			music.clip = new AudioClip { length = 3 };
			xmas x2 = new GameObject("xmas").AddComponent<xmas>();
			x2.santa = santa;
			x2.textXM = text;
			x2.bgm = music;
			Engine.Step(2);
			Assert.True(santa.isPlaying && text.isPlaying && music.isPlaying);
			Engine.Wait(2.5f);
			Assert.False(santa.isPlaying);
			Engine.Wait(1);
			Assert.True(santa.isPlaying && text.isPlaying && music.isPlaying);
		}

		[Fact]
		public void PanelsArePlacedForTheLayoutAndSnapOpenOnAnIPhone()
		{
			Camera cam = Scene("L").GetComponent<Camera>();
			sideBar bar = Shown("sideBar").AddComponent<sideBar>();
			bar.cam = cam;
			bar.bgHeader = Shown("header").transform;
			bar.bContai = Shown("container").GetComponent<Renderer>();
			bar.bgTex = new[] { Tex("panel"), Tex("panelHeader"), Tex("panelPortrait") };
			texture plain = Shown("plain").AddComponent<texture>();
			plain.selTex = Tex("wood");
			Engine.Step();
			Assert.Equal(cam.ScreenToWorldPoint(new Vector3(1920 / 6f, 1920 / 2.8f, 4.65f)).x, bar.transform.position.x, 3);
			Assert.Equal("panel", Texture(bar.gameObject));
			Assert.Equal("panelHeader", Texture(bar.bgHeader.gameObject));
			Assert.Equal("wood", Texture(plain.gameObject));
			Assert.False(plain.enabled);

			cam = Scene("P").GetComponent<Camera>();
			SystemInfo.deviceModel = "iPhone";
			sideBarPotrait portrait = Shown("sideBarPotrait").AddComponent<sideBarPotrait>();
			portrait.cam = cam;
			bar = Shown("sideBar").AddComponent<sideBar>();
			bar.cam = cam;
			bar.bgHeader = Shown("header").transform;
			bar.bContai = Shown("container").GetComponent<Renderer>();
			bar.bgTex = new[] { Tex("panel"), Tex("panelHeader"), Tex("panelPortrait") };
			GameObject slider = Shown("slider");
			sideBarBackUp sliding = Shown("sliding").AddComponent<sideBarBackUp>();
			sliding.cam = cam;
			sliding.slider = slider.GetComponent<Renderer>();
			sliding.bgTex = new[] { Tex("android"), Tex("iphone") };
			sliding.texR = Tex("arrowRight");
			sliding.texL = Tex("arrowLeft");
			slider.transform.position = cam.ScreenToWorldPoint(new Vector3(40, 960, 0));
			Engine.Step();
			Assert.Equal(cam.ScreenToWorldPoint(new Vector3(0, 1920 / 3.3f, 4.65f)).y, portrait.transform.position.y, 3);
			Assert.Equal("panelPortrait", Texture(bar.bContai.gameObject));
			Assert.Equal("iphone", Texture(sliding.gameObject));
			float shut = sliding.transform.position.x, open = cam.ScreenToWorldPoint(new Vector3(1920 / 9.5f, 960, 4.65f)).x;

			Input.mousePosition = new Vector3(40, 960, 0);
			Input.mouseDown = Input.mouseHeld = true;
			for (int i = 0; i < 10; i++) Touch(new Vector2(1000, 960), new Vector2(50, 0), 1);
			Assert.True(sliding.transform.position.x > (shut + open + 1.25f) / 2);
			Input.touches.Clear();
			Input.mouseHeld = false;
			Input.mouseUp = true;
			Engine.Wait(3);
			Assert.Equal(open, sliding.transform.position.x, 3);
			Assert.Equal("arrowLeft", Texture(slider));
			SystemInfo.deviceModel = "Android phone";
		}
	}
}
