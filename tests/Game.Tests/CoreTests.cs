/*
 * Checks pieces of the game core that need no running client: DragonVersion's comparisons as the
 * version gates use them, and config tables read from data/ through MyXML. The class is in no
 * collection, so xUnit may run it alongside the engine tests. The table test finds data/ by
 * walking up from the test binary's folder, then from this source file's folder. It reads the
 * Android asset files straight from disk.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

public class CoreTests
{
	// GameApp's gate compares the server's PackageInfo.Version with the installed version:
	// Build <= 0 -> only BundleVersionStr must match; otherwise the whole version (==/!=).
	// AssetUpdate orders asset versions with < and >.
	[Fact]
	public void DragonVersion_ComparesAsTheUpdateChecksUseIt()
	{
		DragonVersion local = new DragonVersion("1.0.3.57");
		DragonVersion anyBuild = new PackageInfo { BundleVersion = "1.0.3", Build = 0 }.Version;
		Assert.Equal("1.0.3.0", anyBuild.VersionStr);
		Assert.True(anyBuild.Build <= 0);
		Assert.Equal(anyBuild.BundleVersionStr, local.BundleVersionStr);
		Assert.NotEqual(new PackageInfo { BundleVersion = "1.0.4", Build = 0 }.Version.BundleVersionStr, local.BundleVersionStr);

		Assert.False(new PackageInfo { BundleVersion = "1.0.3", Build = 57 }.Version != local);
		Assert.True(new PackageInfo { BundleVersion = "1.0.3", Build = 58 }.Version != local);

		// numeric, field by field (not string order), Build last
		Assert.True(new DragonVersion("1.0.9.99") < new DragonVersion("1.0.10.0"));
		Assert.True(new DragonVersion("1.2.0.0") > new DragonVersion("1.1.99.99"));
		Assert.True(new DragonVersion("2.0.0.0") > new DragonVersion("1.99.99.99"));
		Assert.True(new DragonVersion("1.0.3.5") < new DragonVersion("1.0.3.6"));
		Assert.False(new DragonVersion("1.0.3.6") < new DragonVersion("1.0.3.6"));
		// A missing fourth field counts as 0, so 1.0.3 equals 1.0.3.0.
		Assert.True(new DragonVersion("1.0.3") == new DragonVersion("1.0.3.0"));
	}

	// Config tables from data/ through MyXML.LoadXml: the asset list the updater reads (versions as DragonVersion),
	// and the monster list -> per-file NPC sets, as DataManager.LoadMonsterList walks them.
	[Fact]
	public void MyXml_LoadsConfigTablesFromData()
	{
		string android = Path.Combine(DataDir(), "Android");

		// The Replace gives forward slashes throughout the path, on Windows too.
		AssetsConfig assets = AssetsConfig.OpenFromFile(Path.Combine(android, "assetsconfig.unity3d").Replace('\\', '/'));
		Assert.NotEmpty(assets.AssetsList);
		Assert.Equal(new DragonVersion(assets.BundleVersionStr), assets.BundleVersion);
		Assert.NotEqual(new DragonVersion(999, 999, 999, 999), assets.BundleVersion);
		AssetsData goods = assets.GetAsset("xml_goods_goods");
		Assert.NotNull(goods);
		Assert.True(goods.Version > new DragonVersion(0, 0, 0, 0), "asset version not read: " + goods.Version);

		FileConfig files = MyXML.LoadXml<FileConfig>(Path.Combine(android, "xml_monster_monsterList.unity3d"));
		Assert.NotEmpty(files.files);
		foreach (FileC f in files.files)
		{
			// Each FName such as m.xml becomes xml_monster_m.unity3d: the .xml is dropped and the
			// prefix and bundle extension are added.
			MonsterSet set = MyXML.LoadXml<MonsterSet>(Path.Combine(android, "xml_monster_" + f.FName.Replace(".xml", string.Empty) + ".unity3d"));
			Assert.NotEmpty(set.npcConfigs);
			// Every NPC must carry a name, so an entry whose baseProperty was not read fails here.
			Assert.All(set.npcConfigs, n => Assert.False(string.IsNullOrEmpty(n.baseProperty.Name)));
		}
	}

	/// <summary>
	/// CallerFilePath fills source with this file's path at compile time, giving a second start
	/// point when the binary's folder has no data/ above it.
	/// </summary>
	static string DataDir([CallerFilePath] string source = "")
	{
		foreach (string start in new[] { AppContext.BaseDirectory, Path.GetDirectoryName(source) })
			for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
				if (Directory.Exists(Path.Combine(d.FullName, "data", "Android")))
					return Path.Combine(d.FullName, "data");
		// Neither start point has data/Android in it or in a folder above it.
		throw new DirectoryNotFoundException("data/");
	}
}
