// The host's part: what the asset bundles of stubs/server/data hold. A bundle's prefab can only
// hold scripts that the app has, so each model is built from the app's own content scripts, wired
// as their fields need, with blank placeholder pictures, clips and sounds.
using UnityEngine;
using static Example.Scenes;

namespace Example
{
	public static class Models
	{
		public static void Register()
		{
			Engine.RegisterAsset("Solar System model", SolarSystem);
			Engine.RegisterAsset("Happy Robot model", HappyRobot);
			Engine.RegisterAsset("Xmas Card model", XmasCard);
			Engine.RegisterAsset("Ship model", Ship);
			Engine.RegisterAsset("City Tour model", CityTour);
		}

		/// <summary>A part of a model: a picture, and a box collider when it can be touched.</summary>
		private static GameObject Part(string name, Transform model, string texture, bool touchable = false)
		{
			GameObject g = Make(name, model);
			Pic(g, texture);
			if (touchable) g.AddComponent<BoxCollider>();
			return g;
		}

		/// <summary>A slideshow on a board, with its info picture.</summary>
		private static void SolarSystem(GameObject model)
		{
			sshowController show = model.AddComponent<sshowController>();
			show.target = Part("board", model.transform, "sun").GetComponent<Renderer>();
			show.imgs = new[] { Tex("sun"), Tex("planets"), Tex("moon") };
			show.nBtn = Tex("next");
			show.pBtn = Tex("prev");
			show.nRecP = new Rect(6, 6, 1, 0.5f);
			show.pRecP = new Rect(2, 6, 1, 0.5f);
			PlayerPrefs.SetString("info", "info2");
		}

		/// <summary>Action buttons on a robot and a tappable antenna, with its info picture.</summary>
		private static void HappyRobot(GameObject model)
		{
			GameObject body = Part("body", model.transform, "robot");
			Animation anim = body.AddComponent<Animation>();
			AudioSource voice = body.AddComponent<AudioSource>();
			btnController buttons = model.AddComponent<btnController>();
			buttons.targetsTex = new[] { body.GetComponent<Renderer>() };
			buttons.targetsAni = new[] { anim };
			buttons.targetsAud = new[] { voice };
			buttons.buttons = new[]
			{
				new btn { fungsi = funct.Ganti_Texture, TextureBtn = Tex("paint"), cTexture = Tex("redRobot"), recsP = new Rect(1, -6, 1, 1) },
				new btn { fungsi = funct.Buka_Link, TextureBtn = Tex("link"), URL = "shop.example/happy-robot", recsP = new Rect(3, -6, 1, 1) },
				new btn { fungsi = funct.Mainkan_Animasi, TextureBtn = Tex("dance"), anim = new AnimationClip { name = "dance", length = 3 }, recsP = new Rect(5, -6, 1, 1) },
				new btn { fungsi = funct.Mainkan_Suara, TextureBtn = Tex("sing"), audi = new AudioClip { name = "song", length = 4 }, recsP = new Rect(7, -6, 1, 1) },
			};
			objController antenna = Part("antenna", model.transform, "antenna", true).AddComponent<objController>();
			antenna.fungsi = functObj.Ganti_Texture;
			antenna.targetsTex = buttons.targetsTex;
			antenna.cTexture = Tex("blueRobot");
			PlayerPrefs.SetString("info", "info1");
		}

		/// <summary>A greeting: santa, the text and the music play together, again and again.</summary>
		private static void XmasCard(GameObject model)
		{
			xmas card = model.AddComponent<xmas>();
			card.santa = Part("santa", model.transform, "santa").AddComponent<Animation>();
			card.santa.clip = new AnimationClip { name = "ride", length = 4 };
			card.textXM = Make("greeting", model.transform).AddComponent<Animation>();
			card.textXM.clip = new AnimationClip { name = "greetingShow", length = 4 };
			Part("greetingText", card.textXM.transform, "merryChristmas");
			card.bgm = model.AddComponent<AudioSource>();
			card.bgm.clip = new AudioClip { name = "jingle", length = 5 };
		}

		/// <summary>A ship to drag about, on scrolling water.</summary>
		private static void Ship(GameObject model)
		{
			Pic(model, "ship");
			model.AddComponent<BoxCollider>();
			model.AddComponent<dragdrag>();
			Part("sea", model.transform, "sea").AddComponent<aer>();
		}

		/// <summary>A city to spin by dragging, with its day and night pictures, a tour book and a
		/// population counter.</summary>
		private static void CityTour(GameObject model)
		{
			Pic(model, "cityDay");
			model.AddComponent<BoxCollider>();
			rotMultiTexture spin = model.AddComponent<rotMultiTexture>();
			spin.tex = new[] { Tex("cityDay"), Tex("cityNight") };
			spin.bTex = new[] { Tex("day"), Tex("night") };
			Part("tbook_003", model.transform, "tourBook", true).AddComponent<rotTexture>().tex = Tex("tourBook");
			countPopulation counter = model.AddComponent<countPopulation>();
			counter.populationText = Label("population", model.transform);
			counter.populationNumber = 12345;
		}
	}

	/// <summary>The AR tracker's user-defined target, on the UDT builder: while the builder runs, the
	/// camera has made a target of what it sees and the played model under GOLoad shows on it.</summary>
	public sealed class UserTarget : MonoBehaviour
	{
		public Transform models;

		private void Update()
		{
			foreach (Transform model in models)
				if (!model.gameObject.activeSelf) model.gameObject.SetActiveRecursively(true);
		}
	}
}
