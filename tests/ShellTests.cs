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
			Assert.True(PlayerPrefs.HasKey("keduakalinya"));
			Assert.Equal("P", PlayerPrefs.GetString("curDev"));

			StartApp();
			Engine.Wait(5.3f);
			Assert.Equal("mainMenuPotrait", Application.loadedLevelName);
			StartApp();
			Engine.Wait(2.1f);
			Assert.Equal("splash", Application.loadedLevelName);
			Engine.Wait(0.2f);
			Assert.Equal("mainMenuPotrait", Application.loadedLevelName);
		}
	}
}
