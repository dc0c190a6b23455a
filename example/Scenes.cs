// The host's part: the scenes the scripts load by name ("loading", "splash", "mainMenuPotrait"),
// built in code from the real scripts and wired as their fields need. There are no scene files;
// pictures are blank placeholder textures named after what they show.
using UnityEngine;

namespace Example
{
	/// <summary>What the main menu holds, for the host's commands and the tests.</summary>
	public static class Menu
	{
		/// <summary>
		/// MainMenu fills these as it builds the scene. They are null until the "mainMenuPotrait"
		/// level is first built, and each later build replaces them with the new objects.
		/// </summary>
		public static mainMenu main;
		public static Login login;
		public static PUB_LIB pubLib;
		public static UR_LIB urLib;
		public static URPriv_LIB privLib;
		public static SwipeSwipe publicView, privateView, deviceView;
		/// <summary>
		/// There is one entry per sidebar category, in the order of the names array in MainMenu,
		/// which is also the order of tSums.
		/// </summary>
		public static PUB_CAT_LIB[] categories;
		public static BG_Btn highlight;
		public static TrashTrigger trash;
		public static sidebarCategory sidebar;
		public static closePopUp dim;
		public static DLFileCtrl downloads;
		public static bExclusiveAR exclusive;
		public static bDDown dropdown;
		public static SwControlAwal intro;
		public static BG_Login_Anim header;
		public static _ARefresh refresh;
		public static UpdateLink updateLink;
		public static exitApp exit;
		public static infoMainCtrl info;
		public static sideBarBackUp sliding;
		public static Camera cam, camAR;
		public static GameObject targets, videoTargets, loading, instructions, BTNS;
		public static TextMesh stats, sumAll;
		/// <summary>
		/// tSums[i] is the count label on the button of categories[i]. The "All" button's count is
		/// sumAll instead.
		/// </summary>
		public static TextMesh[] tSums;
	}

	public static class Scenes
	{
		/// <summary>
		/// Pairs each level name with the method that builds its objects. The names must match the
		/// strings the scripts pass to Application.LoadLevel, which in this host only records the
		/// name as pending.
		/// </summary>
		public static void Register()
		{
			// The loading level is a single object named "loading" that carries the loading
			// script.
			Engine.RegisterLevel("loading", () => Make("loading").AddComponent<loading>());
			Engine.RegisterLevel("splash", Splash);
			Engine.RegisterLevel("mainMenuPotrait", MainMenu);
		}

		private static void Splash()
		{
			// Saved fields come before Awake: the object wakes once they are set.
			Splash s = Make("splash", active: false).AddComponent<Splash>();
			s.SplashTime = 1f;
			s.tex = Tex("splash");
			s.texP = Tex("splashPortrait");
			s.gameObject.SetActive(true);
		}

		/// <summary>
		/// Each call makes a new texture named after its argument. Asking twice for the same name
		/// gives two separate objects that only share the name.
		/// </summary>
		internal static Texture2D Tex(string name) { return new Texture2D(name); }

		/// <summary>
		/// Coordinates are local to the parent, or world coordinates when there is no parent. With
		/// active: false the object is created inactive, so components added afterwards don't wake
		/// until it is activated. The tag is set only when one is given.
		/// </summary>
		internal static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, bool active = true, string tag = null)
		{
			var g = new GameObject(name);
			if (tag != null) g.tag = tag;
			g.transform.parent = parent;
			g.transform.localPosition = new Vector3(x, y, z);
			g.SetActive(active);
			return g;
		}

		/// <summary>
		/// Reading material here creates the renderer's material on first use, and then its main
		/// texture is set. The renderer is returned so callers can disable it or keep it in a
		/// field.
		/// </summary>
		internal static Renderer Pic(GameObject g, string texture)
		{
			Renderer r = g.AddComponent<Renderer>();
			r.material.mainTexture = Tex(texture);
			return r;
		}

		/// <summary>A tappable object: a picture and a box collider, in front of the library's pages.</summary>
		internal static GameObject Button(string name, Transform parent, float x, float y, string texture = null)
		{
			// The texture defaults to the object's name: Button("TRASH", ...) shows the "TRASH"
			// texture. The z of -3 is local, so under a parent it adds to the parent's own z.
			GameObject g = Make(name, parent, x, y, -3);
			Pic(g, texture ?? name);
			g.AddComponent<BoxCollider>();
			return g;
		}

		/// <summary>
		/// The Renderer goes on before the TextMesh. The text starts empty unless one is given.
		/// </summary>
		internal static TextMesh Label(string name, Transform parent, string text = "")
		{
			GameObject g = Make(name, parent);
			g.AddComponent<Renderer>();
			TextMesh t = g.AddComponent<TextMesh>();
			t.text = text;
			return t;
		}

		/// <summary>
		/// The argument order is kept, so index 0 of Menu.trash.tex is "trash" and index 1 is
		/// "trashOn".
		/// </summary>
		private static Texture2D[] Texs(params string[] names)
		{
			var t = new Texture2D[names.Length];
			for (int i = 0; i < names.Length; i++) t[i] = Tex(names[i]);
			return t;
		}

		private static void MainMenu()
		{
			// Both cameras sit at z -10, and screen rays in this host run along +z. An object with
			// a smaller z is therefore nearer the camera.
			GameObject camGO = Make("Main Camera", null, 0, 0, -10, tag: "MainCamera");
			Menu.cam = camGO.AddComponent<Camera>();
			// Both cameras are main cameras: Camera.main is the one enabled.
			GameObject camARGO = Make("AR Camera", null, 0, 0, -10, tag: "MainCamera");
			Menu.camAR = camARGO.AddComponent<Camera>();
			// Menu.main must be set here, before Tile and Buttons run, because both read it
			// instead of taking it as an argument.
			mainMenu m = Menu.main = Make("mainMenu").AddComponent<mainMenu>();
			m.cam = Menu.cam;
			m.camAR = Menu.camAR;
			// GOLoad sits at z 5, the same depth the AR targets below are given.
			m.GOLoad = Make("GOLoad", null, 0, 0, 5);
			m.UDTBuild = Make("UDTBuilder", active: false);
			// The UserTarget on the inactive UDTBuilder gets GOLoad's transform as its models.
			m.UDTBuild.AddComponent<UserTarget>().models = m.GOLoad.transform;
			m.addCam = Make("addCam", active: false);
			m.bsInfo = Make("bsInfo", active: false);
			Pic(m.bsInfo, "infoBackground");
			m.tempCurName = Label("currentModel", null);
			m.texBack = Tex("back");
			m.addTexBack = Tex("backFromScan");
			m.regHere = Tex("registerHere");

			// The login panel: its first child is the login itself, over the panel's picture.
			GameObject loginMenu = m.guestMenu = Make("loginMenu");
			GameObject loginGO = Make("login", loginMenu.transform, tag: "login");
			Pic(loginGO, "loginBackground");
			Login login = Menu.login = m.login = loginGO.AddComponent<Login>();
			login.bgLogin = Tex("loginBackground");
			login.blogin = Tex("blogin");
			login.binfologin = Tex("binfologin");
			login.loginContainer = Texs("loginContainer");
			// These are two separate Font objects, both empty placeholders.
			login.fnts = new[] { new Font(), new Font() };
			login.cam = Menu.cam;
			// One loading spinner object is shared: Menu.loading, login.loading, the ship target's
			// loading and every tile's DLFile all point to it.
			Menu.loading = login.loading = Make("loading", active: false);
			Pic(login.loading, "loadingSpinner");
			login.rOfflineMode = Pic(Make("offlineMode"), "offlineMode");

			// The libraries' background holds the three views of pages, each with its swipe, and
			// the tiles of each. The views start active, so their swipes set up while still empty;
			// the libraries switch the views, the tiles stay where they are put.
			GameObject bgLibs = login.BGLibs = Make("BGLibs");
			// The views are created in the order public, private, device, and m.SWSW keeps that
			// order. Each library's BGS lists the other two views, never its own.
			Menu.publicView = View("publicView", bgLibs.transform);
			Menu.privateView = View("privateView", bgLibs.transform);
			Menu.deviceView = View("deviceView", bgLibs.transform);
			Transform publicTiles = Make("publicTiles", bgLibs.transform).transform;
			Transform privateTiles = Make("privateTiles", bgLibs.transform).transform;
			Transform deviceTiles = Make("deviceTiles", bgLibs.transform).transform;
			// With bgLibs at the origin, the trigger's box spans 6 by 6.5 around (0, 0.35). This
			// host tests overlap box against box from position and scale. A tile with the
			// template's scale of 1.5 overlaps along x while its centre is within 3.75 of the
			// trigger's centre (6/2 + 1.5/2).
			GameObject trigger = Make("viewTrigger", bgLibs.transform, 0, 0.35f, 0);
			trigger.transform.localScale = new Vector3(6, 6.5f, 1);
			trigger.AddComponent<BoxCollider>().isTrigger = true;
			trigger.AddComponent<trigThumbs>();

			// Everything built under the inactive templates object is inactive in the hierarchy
			// while it stays there, so its scripts don't wake. That covers the group, the register
			// form, the download icon, the tile prefabs and both videos.
			GameObject templates = Make("templates", active: false);
			GameObject group = Make("group", templates.transform);
			_Register register = Make("registerForm", templates.transform).AddComponent<_Register>();
			register.RegContainer = Tex("registerContainer");
			register.RegButton = Tex("Register");
			register.BackButton = Tex("registerBack");
			m.regForm = register.gameObject;
			// This one Animation becomes the tDownloading of all five AR targets below.
			Animation downloadIcon = Make("downloadIcon", templates.transform).AddComponent<Animation>();
			Pic(downloadIcon.gameObject, "downloadIcon");

			// The info picture, the header and the dropdown.
			Menu.info = Make("info").AddComponent<infoMainCtrl>();
			Menu.info.info1 = Tex("info1"); Menu.info.info2 = Tex("info2"); Menu.info.info3 = Tex("info3"); Menu.info.info4 = Tex("info4");
			Menu.info.bgItem = Pic(Make("infoItemBackground"), "infoItemBackground");
			// The item background's renderer starts disabled.
			Menu.info.bgItem.enabled = false;
			BG_Login_Anim header = Menu.header = Make("header").AddComponent<BG_Login_Anim>();
			header.cam = Menu.cam;
			header.uname = Make("userHeader", header.transform);
			header.tUname = Label("userName", header.uname.transform, "guest");
			header.stats = Menu.stats = Label("stats", header.transform);
			header.BG_Sidebar = Make("sidebarBackground", header.transform, active: false);

			// The buttons shown once the login is done.
			GameObject btns = Menu.BTNS = login.BTNS = Make("BTNS", active: false);
			GameObject helpGO = Make("instructions", active: false);
			// The same inactive object is the login's help, Menu.instructions, the HELP button's
			// inst and the parent of the intro pages built by Intro.
			login.help = Menu.instructions = helpGO;

			Menu.pubLib = Button("LIBRARY", btns.transform, -4, -8).AddComponent<PUB_LIB>();
			Menu.urLib = Button("MY LIBRARY", btns.transform, -2, -8).AddComponent<UR_LIB>();
			Menu.privLib = Button("PRIVATE", btns.transform, 0, -8).AddComponent<URPriv_LIB>();
			Menu.trash = Button("TRASH", btns.transform, 2, -8).AddComponent<TrashTrigger>();
			Menu.trash.tex = Texs("trash", "trashOn");
			Menu.sidebar = Button("CATEGORY", btns.transform, 4, -8).AddComponent<sidebarCategory>();
			Menu.exclusive = Button("EXCLUSIVE", btns.transform, 4, 8).AddComponent<bExclusiveAR>();
			Menu.dropdown = Button("DDOWN", btns.transform, -4, 8).AddComponent<bDDown>();
			login.PLib = Menu.pubLib;
			login.ULib = Menu.urLib;
			login.UPLib = Menu.privLib;

			// The category sidebar with its buttons, the highlight under the chosen one, and the dim.
			GameObject category = Make("category", null, -3, 0, -4);
			category.AddComponent<Animation>();
			GameObject all = Button("All", category.transform, 0, 4);
			// Index i fixes each category's button, tag, labels and slot in Menu.categories and
			// tSums. Buttons step down from y 3, so "animals" is at 3 and "misc" at -4, below
			// "All" at 4 and above LIBRARY2 at -5.
			var names = new[] { "animals", "cars", "cartoons", "educations", "greetingCards", "landmarks", "engineerings", "misc" };
			Menu.categories = new PUB_CAT_LIB[names.Length];
			// This array has one slot more than names: index 0 is the "All" label and names[i]
			// goes to i + 1. The highlight's tMesh gets this array in that order.
			var texts = new TextMesh[names.Length + 1];
			texts[0] = Label("AllText", all.transform, "All");
			Menu.tSums = login.tSums = new TextMesh[names.Length];
			// The highlight starts as a child of "All", slightly above its centre.
			GameObject highlight = Make("highlight", all.transform, 0, 0.04f);
			Pic(highlight, "highlight");
			for (int i = 0; i < names.Length; i++)
			{
				GameObject b = Button(names[i], category.transform, 0, 3 - i);
				b.tag = names[i];
				texts[i + 1] = Label(names[i] + "Text", b.transform, names[i]);
				Menu.tSums[i] = Label(names[i] + "Sum", b.transform, "0");
				// Each category shares the public view, the public tiles parent, the stats label
				// and the highlight object. Its pref is set further down, once the tile prefabs
				// exist.
				PUB_CAT_LIB c = Menu.categories[i] = b.AddComponent<PUB_CAT_LIB>();
				c.mainLibs = publicTiles;
				c.sSwipe = Menu.publicView;
				c.swObj = Menu.publicView.GetComponent<SwipeObjs>();
				c.BGS = new[] { Menu.deviceView.gameObject, Menu.privateView.gameObject };
				c.stats = Menu.stats;
				c.bgBtn = highlight;
				c.prefabGroup = group;
			}
			// This is added after the loop. The categories hold the highlight's GameObject, not
			// this component.
			Menu.highlight = highlight.AddComponent<BG_Btn>();
			Menu.highlight.tMesh = texts;
			Menu.highlight.tMats = new[] { new Material { name = "category" }, new Material { name = "categoryChosen" } };
			GameObject dim = Make("dim", null, 0, 0, -3.5f);
			Pic(dim, "dim");
			dim.transform.localScale = new Vector3(20, 20, 1);
			// The dim's box spans 20 by 20 units around the origin.
			dim.AddComponent<BoxCollider>();
			Menu.dim = dim.AddComponent<closePopUp>();
			Menu.dim.cetegory = category;
			Menu.dim.sidebarCat = Menu.sidebar;
			Menu.sidebar.category = category;
			Menu.sidebar.transparent = dim;

			// The download panel, with its bar, percentage, name and cancel button.
			GameObject downloading = Make("downloading", null, 0, -6, -3, active: false);
			DLFileCtrl dlc = Menu.downloads = downloading.AddComponent<DLFileCtrl>();
			dlc.mMenu = m;
			dlc.tCancel = Tex("cancelDownload");
			dlc.FGBar = Make("FGBar", downloading.transform).transform;
			dlc.mainStats = Label("mainStats", downloading.transform);
			// One file-name label is shared by the tiles of all three views.
			TextMesh statsFName = Label("StatsFName", downloading.transform);

			// The exclusive AR targets, the tracker's part played by the host, in front of the
			// camera as GOLoad is.
			GameObject targets = Menu.targets = Make("targets", null, 0, 0, 5, active: false);
			itEAR ship = Target("ship", targets.transform).AddComponent<itEAR>();
			ship.mMenu = m; ship.tDownloading = downloadIcon; ship.loading = login.loading; ship.mainStats = dlc.mainStats;
			itEARImg poster = Target("poster", targets.transform).AddComponent<itEARImg>();
			poster.mMenu = m; poster.tDownloading = downloadIcon;
			// GetChild(0) is the "anchor" that Target makes, so the picture goes under it. Its
			// renderer starts disabled, as does the water texture's.
			poster.img = Make("posterImage", poster.transform.GetChild(0));
			poster.img.AddComponent<Renderer>().enabled = false;
			itEARVt water = Target("water", targets.transform).AddComponent<itEARVt>();
			water.mMenu = m; water.tDownloading = downloadIcon;
			water.img = Make("waterTexture", water.transform.GetChild(0));
			water.img.AddComponent<Renderer>().enabled = false;
			itEARVidDubai001 tour = Target("city_tour", targets.transform).AddComponent<itEARVidDubai001>();
			tour.mMenu = m; tour.tDownloading = downloadIcon;
			// The videos hang under the inactive templates object, not under their targets.
			tour.vid = Make("cityTourVideo", templates.transform);
			tour.vid.AddComponent<Renderer>();
			GameObject videoTargets = Menu.videoTargets = Make("videoTargets", null, 0, 0, 5, active: false);
			itEARVid trailer = Target("trailer", videoTargets.transform).AddComponent<itEARVid>();
			trailer.mMenu = m; trailer.tDownloading = downloadIcon;
			trailer.vid = Make("trailerVideo", templates.transform);
			trailer.vid.AddComponent<Renderer>();
			Make("trailerScreen", trailer.vid.transform).AddComponent<Renderer>().enabled = false;

			// m.bEAR and Menu.exclusive are the same component, the one on the EXCLUSIVE button.
			bExclusiveAR ex = m.bEAR = Menu.exclusive;
			ex.mainCam = Menu.cam;
			ex.camAR = Menu.camAR;
			ex.loginMenu = loginMenu;
			ex.itEAR = targets;
			ex.itEARVid = videoTargets;
			ex.bTexture = Texs("exclusive", "exclusivePressed");
			ex.DLFC = dlc;
			ex.addCam = m.addCam;
			ex.bsInfo = m.bsInfo;

			// One tile prefab a view: the same parts, wired to their own view.
			Transform tilePublic = Tile("tilePublic", templates.transform, Menu.publicView, statsFName);
			Transform tilePrivate = Tile("tilePrivate", templates.transform, Menu.privateView, statsFName);
			Transform tileDevice = Tile("tileDevice", templates.transform, Menu.deviceView, statsFName);

			PUB_LIB pub = Menu.pubLib;
			pub.mMenu = m;
			pub.pref = tilePublic;
			pub.mainLibs = publicTiles;
			pub.BGLibs = bgLibs;
			pub.sSwipe = Menu.publicView;
			pub.swObj = Menu.publicView.GetComponent<SwipeObjs>();
			pub.sumAll = Menu.sumAll = Label("sumAll", all.transform);
			pub.texULib = Texs("library", "libraryOpen");
			pub.BGS = new[] { Menu.deviceView.gameObject, Menu.privateView.gameObject };
			pub.bgBtn = highlight;
			pub.stats = Menu.stats;
			pub.gos = new[] { Menu.sidebar.gameObject };
			pub.prntBGBtn = all.transform;
			pub.prefabGroup = group;
			pub.uLIB = Menu.urLib;
			// The categories' pref can only be set now that tilePublic exists.
			foreach (PUB_CAT_LIB c in Menu.categories) c.pref = tilePublic;

			// The on-device library: its button among the others, hidden while the public library
			// shows, and "LIBRARY2" in the category sidebar, always there.
			UR_LIB library2 = Button("LIBRARY2", category.transform, 0, -5, "myLibraryEntry").AddComponent<UR_LIB>();
			// Both UR_LIB components get the same wiring. Only Menu.urLib also gets texULib and
			// gStartup, so those stay unset on LIBRARY2.
			foreach (UR_LIB ur in new[] { Menu.urLib, library2 })
			{
				ur.mMenu = m;
				ur.pref = tileDevice;
				ur.mainLibs = deviceTiles;
				ur.BGLibs = bgLibs;
				ur.sSwipe = Menu.deviceView;
				ur.swObj = Menu.deviceView.GetComponent<SwipeObjs>();
				ur.sSwipeGO = Menu.deviceView.gameObject;
				ur.btnsGO = btns;
				ur.BGS = new[] { Menu.publicView.gameObject, Menu.privateView.gameObject };
				ur.prefabGroup = group;
			}
			Menu.urLib.texULib = Texs("myLibrary", "myLibraryOpen");

			URPriv_LIB priv = Menu.privLib;
			priv.mMenu = m;
			priv.pref = tilePrivate;
			priv.mainLibs = privateTiles;
			priv.BGLibs = bgLibs;
			priv.sSwipe = Menu.privateView;
			priv.swObj = Menu.privateView.GetComponent<SwipeObjs>();
			priv.sSwipeGO = Menu.privateView.gameObject;
			priv.btnsGO = btns;
			priv.texULib = Texs("private", "privateOpen");
			priv.BGS = new[] { Menu.publicView.gameObject, Menu.deviceView.gameObject };
			priv.sidebarCat = Menu.sidebar;
			priv.prefabGroup = group;

			m.SWSW = new[] { Menu.publicView, Menu.privateView, Menu.deviceView };

			bDDown dd = Menu.dropdown;
			dd.uName = header.tUname;
			dd.tex = Tex("dropdown");
			dd.texAdd = Tex("dropdownPanel");
			dd.texOffline = Tex("offline");
			dd.tOffline = login.rOfflineMode;
			// bAnmtr is on the dropdown button itself and anmtr is on its panel. The HELP button
			// is given both.
			dd.bAnmtr = dd.gameObject.AddComponent<Animator>();
			GameObject panel = Make("dropdownPanel", dd.transform, 0, -1.5f);
			panel.AddComponent<Renderer>();
			dd.anmtr = panel.AddComponent<Animator>();
			// The "Log In" button carries its own TextMesh, which becomes dd.btnLog, next to its
			// picture and collider.
			GameObject logInOut = Button("Log In", panel.transform, 0, -0.5f, "logInOut");
			dd.btnLog = logInOut.AddComponent<TextMesh>();
			bLogInOut lio = logInOut.AddComponent<bLogInOut>();
			lio.mMenu = m;
			lio.bDD = dd;
			lio.uP = priv;
			bHelp help = Button("HELP", panel.transform, 0, -1.5f, "help").AddComponent<bHelp>();
			help.inst = helpGO;
			help.dDown = dd.anmtr;
			help.bAnmtr = dd.bAnmtr;
			help.swc = Menu.intro = Intro(helpGO);
			// Every view's SwipeObjs gets the same help object.
			foreach (SwipeSwipe v in m.SWSW) v.GetComponent<SwipeObjs>().gHelp = helpGO;

			// One inactive startup object is shared by the EXCLUSIVE button, PUB_LIB and the main
			// UR_LIB.
			startup start = Make("startup", active: false).AddComponent<startup>();
			start.BE = ex;
			pub.gStartup = start;
			Menu.urLib.gStartup = start;

			// The update notice, its store link, the back key and the version check.
			_ARefresh refresh = Menu.refresh = Make("refresh").AddComponent<_ARefresh>();
			refresh.cV = 3.1f;
			refresh.pingAddress = "127.0.0.1";
			refresh.BE = ex;
			refresh.tex = Tex("refresh");
			refresh.texP = Tex("advert");
			// The update notice is created active at z -5, and its link button is created inactive
			// beneath it.
			refresh.BGL = Make("updateNotice", null, 0, 0, -5);
			Pic(refresh.BGL, "updateBackground");
			GameObject link = Button("updateLink", refresh.BGL.transform, 0, 0);
			link.SetActive(false);
			Menu.updateLink = link.AddComponent<UpdateLink>();
			Menu.updateLink.tex = Tex("updateNow");
			Menu.exit = Make("exit").AddComponent<exitApp>();
			Menu.exit.exitText = Tex("pressBackAgainToExit");

			// The side panel, placed for the layout: its header and container, the portrait
			// panel, the sliding panel with its handle (it slides on an iPhone or iPod Touch only)
			// and the background picture.
			sideBar side = Make("sidePanel").AddComponent<sideBar>();
			Pic(side.gameObject, "sidePanel");
			side.cam = Menu.cam;
			side.bgHeader = Make("sidePanelHeader", side.transform).transform;
			Pic(side.bgHeader.gameObject, "sidePanelHeader");
			side.bContai = Pic(Make("sidePanelContainer", side.transform), "sidePanelContainer");
			side.bgTex = Texs("sidePanel", "sidePanelHeader", "sidePanelPortrait");
			Make("sidePanelPortrait").AddComponent<sideBarPotrait>().cam = Menu.cam;
			// The sliding panel is at z -5.35. Its handle, 2 units to the right, is the only part
			// of it given a collider.
			sideBarBackUp sliding = Menu.sliding = Make("slidingPanel", null, 0, 0, -5.35f).AddComponent<sideBarBackUp>();
			Pic(sliding.gameObject, "slidingPanel");
			sliding.cam = Menu.cam;
			sliding.slider = Pic(Make("sliderHandle", sliding.transform, 2), "arrowRight");
			sliding.slider.gameObject.AddComponent<BoxCollider>();
			sliding.bgTex = Texs("slidingPanel", "slidingPanelIphone");
			sliding.texR = Tex("arrowRight");
			sliding.texL = Tex("arrowLeft");
			// At z 10 the background lies behind everything else built here.
			texture background = Make("background", null, 0, 0, 10).AddComponent<texture>();
			background.gameObject.AddComponent<Renderer>();
			background.selTex = Tex("background");
		}

		/// <summary>A view of pages: its swipe control, shared by both swipe scripts.</summary>
		private static SwipeSwipe View(string name, Transform parent)
		{
			// All three scripts sit on one object, which is why a view's SwipeObjs is reached with
			// GetComponent on its SwipeSwipe. Both swipe scripts share the one SwipeControl.
			GameObject g = Make(name, parent);
			SwipeControl control = g.AddComponent<SwipeControl>();
			SwipeSwipe swipe = g.AddComponent<SwipeSwipe>();
			SwipeObjs objs = g.AddComponent<SwipeObjs>();
			swipe.swipeCtrl = control;
			objs.swipeCtrl = control;
			return swipe;
		}

		/// <summary>An AR target: its first child holds what is shown on it.</summary>
		private static GameObject Target(string name, Transform parent)
		{
			// The anchor must stay the first child, because the poster and water targets find it
			// with GetChild(0).
			GameObject g = Make(name, parent);
			Make("anchor", g.transform);
			return g;
		}

		/// <summary>A library tile: the tile itself (a tap downloads, plays or deletes), its buttons
		/// (download mark, delete icon, play), its name and its thumbnail.</summary>
		private static Transform Tile(string name, Transform parent, SwipeSwipe view, TextMesh statsFName)
		{
			// Tile reads Menu fields, so it may only run after MainMenu has set them. Each call
			// builds a fresh tile with its own textures. Only statsFName, the loading spinner and
			// the download panel are common to all tiles.
			mainMenu m = Menu.main;
			GameObject tile = Make(name, parent);
			tile.transform.localScale = new Vector3(1.5f, 1.5f, 1);
			Pic(tile, "tile");
			tile.AddComponent<BoxCollider>();
			GameObject btns = Make("btns", tile.transform);
			TextMesh fName = Label("name", tile.transform);
			// DL sits top right, DEL top left and PLAY at the bottom, each one unit nearer the
			// camera than the tile. Only DL carries a tag.
			GameObject dlGO = Make("DL", btns.transform, 0.5f, 0.5f, -1, tag: "DL");
			dlGO.AddComponent<Renderer>();
			dlGO.AddComponent<BoxCollider>();
			GameObject delGO = Make("DEL", btns.transform, -0.5f, 0.5f, -1);
			// The delete picture starts hidden.
			Pic(delGO, "delete").enabled = false;
			delGO.AddComponent<BoxCollider>();
			GameObject playGO = Make("PLAY", btns.transform, 0, -0.5f, -1);
			Pic(playGO, "play");
			playGO.AddComponent<BoxCollider>();

			PLAY play = playGO.AddComponent<PLAY>();
			play.mMenu = m;
			play.fName = fName;
			play.ARCam = Menu.camAR.gameObject;
			play.Cam = Menu.cam.gameObject;
			play.UDTBuilder = m.UDTBuild;
			play.bsInfo = m.bsInfo;
			play.tempCurFName = m.tempCurName;
			play.bEAR = Menu.exclusive;
			play.itEARVid = Menu.videoTargets;
			DLFile dl = dlGO.AddComponent<DLFile>();
			dl.mMenu = m;
			dl.sSwipe = view;
			dl.loading = Menu.loading;
			dl.downloading = Menu.downloads.gameObject;
			dl.mainStats = Menu.downloads.mainStats;
			dl.StatsFName = statsFName;
			dl.FGBar = Menu.downloads.FGBar;
			dl.fName = fName;
			dl.tex = Texs("notDownloaded", "downloaded");
			dl.play = play;
			DELETE del = delGO.AddComponent<DELETE>();
			del.mMenu = m;
			del.fName = fName;
			del.sSwipe = view;
			del.URlib = Menu.urLib;
			del.URPlib = Menu.privLib;
			del.PUBlib = Menu.pubLib;
			del.TT = Menu.trash;

			// Each collider gets a DL_DEL_PLAY_ext holding just its own parts. The tile gets both
			// delete and download, DL gets download only, DEL gets delete only, and PLAY gets
			// delete and play.
			Buttons(tile, del, dl, null);
			Buttons(dlGO, null, dl, null);
			Buttons(delGO, del, null, null);
			Buttons(playGO, del, null, play);

			GameObject thumbGO = Make("thumb", tile.transform, 0, 0, -0.5f);
			// The thumbnail starts with its renderer disabled, half a unit in front of the tile.
			thumbGO.AddComponent<Renderer>().enabled = false;
			thumbnails thumb = thumbGO.AddComponent<thumbnails>();
			thumb.fName = fName;
			thumb.sSwipe = view;
			thumb.mMenu = m;
			thumb.tDef = Tex("thumbnail");
			return tile.transform;
		}

		private static void Buttons(GameObject g, DELETE del, DLFile dl, PLAY play)
		{
			// Parts that aren't given stay null. mMenu comes from Menu.main, so this also needs
			// MainMenu to have set it first.
			DL_DEL_PLAY_ext e = g.AddComponent<DL_DEL_PLAY_ext>();
			e.del = del;
			e.dl = dl;
			e.play = play;
			e.mMenu = Menu.main;
			e.sidebarCat = Menu.sidebar;
		}

		/// <summary>The intro pages, shown again as the instructions: swiped, and each page's button
		/// closes it.</summary>
		private static SwControlAwal Intro(GameObject inst)
		{
			// The instructions object itself carries the intro's control and pages.
			SwControlAwal control = inst.AddComponent<SwControlAwal>();
			SwObjAwal pages = inst.AddComponent<SwObjAwal>();
			pages.swipeCtrl = control;
			// tObj gets five textures, while tObjIphone gets three, matching the three page
			// objects below.
			pages.tObj = Texs("intro1", "intro2", "intro3", "intro4", "introBase");
			pages.tObjIphone = Texs("introPage1", "introPage2", "introPage3");
			GameObject introBase = Make("introBase", inst.transform);
			pages.bObj = Pic(introBase, "introBase");
			GameObject done = Button("introDone", Make("buttons", introBase.transform).transform, 0, -7, "introDone");
			// The done button under the base is the only one tagged "baseAwal".
			done.tag = "baseAwal";
			done.AddComponent<btnObjAwal>().swCA = control;
			pages.obj = new Transform[3];
			// Three pages are made at z -6, each with a close button at y -6 under its own
			// "buttons" child. Every close and done button points at the same control.
			for (int i = 0; i < 3; i++)
			{
				GameObject page = Make("introPage" + (i + 1), inst.transform, 0, 0, -6);
				page.AddComponent<Renderer>();
				pages.obj[i] = page.transform;
				GameObject close = Button("introClose" + (i + 1), Make("buttons", page.transform).transform, 0, -6, "introClose");
				close.AddComponent<btnObjAwal>().swCA = control;
			}
			return control;
		}
	}
}
