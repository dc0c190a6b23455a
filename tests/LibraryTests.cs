using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class LibraryTests : AppTest
	{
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

			Assert.True(Phone.Tap("HELP"));
			Phone.Swipe(true);
			Engine.Wait(1);
			Assert.Equal(0f, SwipeControl.currentValue);
			Assert.Equal(0.5f, PageY(0), 2);
		}
	}
}
