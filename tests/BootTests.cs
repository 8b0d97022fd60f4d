/*
 * Boots the game twice, with and without the plugin permission flag, and checks the loaded tables,
 * the save data, the ad plugin's start-up and which first scene is loaded.
 */
using FenbeNia;
using UnityEngine;
using Xunit;

public class BootTests : GameTest
{
	[Fact]
	public void BootLoadsTablesAndSaveThenAsksForTheLogoWithoutPermission()
	{
		Boot();
		Assert.Equal(6, XMLTableManager.Instance.lvTable.Length);
		Assert.Equal(0, PData.Lv);
		Assert.True(BecomeAdPlugin.Instance.isInitSuccess);
		Assert.Equal(new[] { "logo" }, Host.LoadedScenes);
	}

	[Fact]
	public void BootGoesToTheIntroWhenPermissionIsGranted()
	{
		// The flag is set before Boot so the boot path sees it.
		PelraRaPlugin.PermissionGranted = true;
		Boot();
		Assert.Equal(new[] { "intro" }, Host.LoadedScenes);
		// The framework root survives the intro load with its singletons.
		Assert.NotNull(GameObject.Find("FrameworkRoot/UIManager"));
	}
}
