/*
 * Covers the library screens: paging by swipe, the public list and its categories, the on-device
 * and private lists, the category sidebar, the trash toggle and thumbnail caching. SwipeObjs holds
 * the page transforms, and SwipeControl.currentValue holds the current page index. Each test
 * reaches its state by tapping named objects on the simulated phone, then steps or waits the
 * engine so that animations can finish before it asserts.
 */
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class LibraryTests : AppTest
	{
		/// <summary>
		/// The shown page sits near 0.5, while a page moved out of view sits above 6.
		/// </summary>
		private static float PageY(int page) { return Menu.publicView.GetComponent<SwipeObjs>().obj[page].localPosition.y; }

		[Fact]
		public void SwipeMovesOnePageUnlessHelpShows()
		{
			StartServer();
			StartToLibrary();
			Assert.True(Phone.Click("backFromScan"));
			Engine.Wait(1);
			Assert.Equal(0.5f, PageY(0), 2);
			Phone.Swipe(true);
			Engine.Wait(1);
			Assert.Equal(1f, SwipeControl.currentValue);
			Assert.Equal(0.5f, PageY(1), 2);
			Assert.True(PageY(0) > 6);
			Phone.Swipe(false);
			Engine.Wait(1);
			Assert.Equal(0.5f, PageY(0), 2);

			// With the help screen up, a swipe leaves the page index at 0, so help blocks paging.
			Assert.True(Phone.Tap("HELP"));
			Phone.Swipe(true);
			Engine.Wait(1);
			Assert.Equal(0f, SwipeControl.currentValue);
			Assert.Equal(0.5f, PageY(0), 2);
		}
	
		private static Transform Tile(string name) { return Phone.Find(name).transform; }

		[Fact]
		public void PublicLibraryShowsAllItemsNineAPageAndDropsThePreviousView()
		{
			ToPublicLibrary();
			Phone.Tap("cars");
			Assert.Equal(new[] { "Mini Cooper", "Vintage Racing Car" }, Shown());
			Phone.Tap("LIBRARY");
			Assert.Equal("| All", Menu.stats.text);
			Assert.Equal("10", Menu.sumAll.text);
			Assert.Equal(10, Shown().Length);
			Transform[] pages = Menu.publicView.GetComponent<SwipeObjs>().obj;
			// Ten items at nine per page give pages of 9 and 1. The parent holds only these two
			// pages, so the earlier category view was removed rather than kept.
			Assert.Equal(new[] { 9, 1 }, pages.Select(p => p.childCount));
			Assert.Equal(2, pages[0].parent.childCount);
			// Long names wrap, with the tile label breaking before the last word.
			Assert.Equal("Vintage Racing\nCar", Tile("Vintage Racing Car").GetComponentInChildren<TextMesh>().text);
		}

		[Fact]
		public void OfflineTheLibraryOpensTheOnDeviceOneAndCategoriesDoNothing()
		{
			StartApp();
			Engine.Wait(6.5f);
			Phone.Click("backFromScan");
			Phone.Tap("PRIVATE");
			Assert.True(URPriv_LIB.onPrivLibs);
			// Offline, a category tap leaves the title empty, and LIBRARY opens the on-device list
			// instead of the public one.
			Phone.Tap("animals");
			Assert.Equal(string.Empty, Menu.stats.text);
			Phone.Tap("LIBRARY");
			Assert.True(UR_LIB.onLibsPub);
			Assert.Equal(new[] { "Lohort Gatehouse", "Mini Cooper" }, Shown().OrderBy(n => n));
		}

		[Fact]
		public void CategoryShowsItsTitleItsItemsAndMovesTheHighlight()
		{
			ToPublicLibrary();
			Phone.Tap("animals");
			Assert.Equal("| Animals", Menu.stats.text);
			Assert.Equal(new[] { "Elephant", "Red Panda" }, Shown());
			// The one-second wait lets the highlight move under the chosen category.
			Engine.Wait(1);
			Assert.Equal("animals", Menu.highlight.transform.parent.name);
			Assert.Equal(0.04f, Menu.highlight.transform.localPosition.y, 2);
			Assert.Equal("categoryChosen", Phone.Find("animals").GetComponent<Renderer>().material.name);
			Phone.Tap("greetingCards");
			Assert.Equal("| Greeting Cards", Menu.stats.text);
			Assert.Equal(new[] { "Xmas Card" }, Shown());
		}

		[Fact]
		public void OnDeviceLibraryListsTheDownloadedItems()
		{
			ToPublicLibrary();
			Phone.Tap("LIBRARY2");
			Assert.True(UR_LIB.onLibsPub);
			Assert.Equal(new[] { "Lohort Gatehouse", "Mini Cooper" }, Shown().OrderBy(n => n));
			Assert.Equal(3.82f, Menu.trash.transform.localPosition.x, 2);
			Assert.Equal(-3.82f, Menu.trash.transform.localPosition.y, 2);
		}

		[Fact]
		public void PrivateLibraryShowsTheUploadsAndClosesTheSidebar()
		{
			OpenLoginForm();
			SignIn("demo", "demo123");
			Phone.Tap("LIBRARY");
			Phone.Tap("CATEGORY");
			Assert.True(sidebarCategory.categoryPopUp);
			// Choosing PRIVATE while the sidebar is open closes it with the "sidebar2" animation.
			Phone.Tap("PRIVATE");
			Assert.False(sidebarCategory.categoryPopUp);
			Assert.Equal("sidebar2", Menu.sidebar.category.animation.lastPlayed);
			Assert.True(URPriv_LIB.onPrivLibs);
			Assert.Equal(new[] { "My Castle", "In progress ..." }, Shown());
		}

		[Fact]
		public void SidebarOpensClosesClosesFromTheDimAndWaitsForADownload()
		{
			ToPublicLibrary();
			Phone.Tap("CATEGORY");
			Assert.True(sidebarCategory.categoryPopUp);
			Assert.Equal("sidebar", Menu.sidebar.category.animation.lastPlayed);
			Assert.True(Menu.dim.GetComponent<Renderer>().enabled);
			Phone.Tap("CATEGORY");
			Assert.False(sidebarCategory.categoryPopUp);
			Assert.False(Menu.dim.GetComponent<Renderer>().enabled);
			Phone.Tap("CATEGORY");
			// Tapping the dim closes the sidebar and also turns off the dim's collider, so it
			// stops catching taps.
			Phone.Tap("dim");
			Assert.False(sidebarCategory.categoryPopUp);
			Assert.False(Menu.dim.GetComponent<Collider>().enabled);

			SilentServer();
			Phone.Tap("Elephant");
			Assert.True(DLFile.count);
			// While a download is busy, CATEGORY does not open the sidebar.
			Phone.Tap("CATEGORY");
			Assert.False(sidebarCategory.categoryPopUp);
		}

		[Fact]
		public void TrashShowsAndHidesTheOpenLibrarysDeleteIcons()
		{
			ToPublicLibrary();
			Assert.False(Menu.trash.GetComponent<Renderer>().enabled);
			Phone.Tap("LIBRARY2");
			// The trash icon appears only after a step in the on-device library.
			Engine.Step();
			Assert.True(Menu.trash.GetComponent<Renderer>().enabled);
			Phone.Tap("TRASH");
			Assert.Equal("trashOn", Menu.trash.GetComponent<Renderer>().material.mainTexture.name);
			Assert.True(Part("Mini Cooper", "DEL").GetComponent<Renderer>().enabled);
			Assert.True(Part("Lohort Gatehouse", "DEL").GetComponent<Renderer>().enabled);
			Phone.Tap("TRASH");
			Assert.Equal("trash", Menu.trash.GetComponent<Renderer>().material.mainTexture.name);
			Assert.False(Part("Mini Cooper", "DEL").GetComponent<Renderer>().enabled);
		}

		[Fact]
		public void ThumbnailsAreDownloadedCachedAndTilesInViewGetTheirButtons()
		{
			ToPublicLibrary();
			Engine.Wait(1);
			string cached = Application.persistentDataPath + "/Thumbs/Mini_Cooper.octatex";
			Assert.True(File.Exists(cached));
			Assert.True(Part("Mini Cooper", "thumb").GetComponent<Renderer>().enabled);
			// Only tiles in view get their thumbnail and buttons. After a swipe, the second page's
			// tiles gain buttons and the first page's tiles lose them.
			Assert.False(Part("Elephant", "thumb").GetComponent<Renderer>().enabled);
			Assert.False(Part("Paper Plane", "btns").activeSelf);
			Phone.Swipe(true);
			Engine.Wait(1);
			Assert.True(Part("Paper Plane", "btns").activeSelf);
			Assert.False(Part("Elephant", "btns").activeSelf);

			// With the server thumbnail deleted, the tile still shows it from the Thumbs cache.
			File.Delete(data + "/thumbnails/Mini_Cooper.png");
			StartToLibrary();
			Engine.Wait(1);
			Assert.True(Part("Mini Cooper", "thumb").GetComponent<Renderer>().enabled);
		}
	}
}
