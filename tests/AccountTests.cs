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
			Engine.Wait(6.5f);
			Assert.True(Login.offlineMode);
			Assert.True(Menu.login.rOfflineMode.enabled);
			Assert.True(UR_LIB.onLibsPub);
			Assert.Equal(new[] { "Lohort Gatehouse", "Mini Cooper" }, Phone.Tiles().Select(Phone.Shown).OrderBy(n => n));
		}
	}
}
