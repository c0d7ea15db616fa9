/*
 * Covers game start, saving and the wall scene. Reload() restarts from the save file, so comparing
 * its player after gm.SaveStorage() shows what was saved. The save file is also read and written
 * directly through gm's Encrypt and Decrypt. Wall tests set arraySeedGot flags and level, load
 * WallScene, and check the flower, medal and membership sprites. The music toggle is checked both
 * on the shared AudioSource and in the saved isMusicOff.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class WallTests : GameTest {
	static AudioSource Music { get { return LLAudioManager.Instance.GetComponent<AudioSource>(); } }

	[Fact]
	public void Start_MakesNewGameOrLoadsSave() {
		// A new game starts with 500 gold, 5 bug sprays, one fertiliser, one growth item and one
		// entry in each collection.
		PlayerModel made = Reload().player;
		Assert.Equal(500, made.totalGoldCount);
		Assert.Equal(new[] { 5, 1, 1, 1, 1, 1 }, new[] { made.quchongCount, made.huafeiCount, made.shengzhangCount,
			made.arraySeedInGround.Count, made.arrayFlowerInGround.Count, made.arrayFlowerInHouse.Count });
		Assert.Contains("Android: ConnectGameCenter", log.ToString());
		Assert.Contains(Localization.language, new[] { "English", "Chinese" });

		player.totalGoldCount = 77;
		gm.SaveStorage();
		Assert.Equal(77, Reload().player.totalGoldCount);
	}

	[Fact]
	public void Start_StoreBonusIsPaidOnceEvenWithoutAnotherSave() {
		player.haveGotoApp = true;
		player.totalGoldCount = 100;
		gm.SaveStorage();
		// The 500 bonus is added once. The file already holds 600 with haveGotoApp cleared, so
		// reloading again cannot pay it twice.
		Assert.Equal(600, Reload().player.totalGoldCount);
		PlayerModel saved = (PlayerModel)gm.DeserializeObject(gm.Decrypt(File.ReadAllText(SaveFile)), typeof(PlayerModel));
		Assert.Equal(600, saved.totalGoldCount);
		Assert.False(saved.haveGotoApp);
	}

	[Fact]
	public void Start_UnreadableSaveStartsNewGame() {
		// Text that is not a save, and also a save that decrypts to truncated XML, both fall back
		// to a new game with its single starting seed entry.
		File.WriteAllText(SaveFile, "not a save");
		Assert.Equal(500, Reload().player.totalGoldCount);
		File.WriteAllText(SaveFile, gm.Encrypt("<PlayerModel"));
		Assert.Single(Reload().player.arraySeedInGround);
	}

	[Fact]
	public void Save_IsEncryptedXmlAndComesBack() {
		Load("GroundScene");
		Do("click spriteSoil");
		Do("click flowerNode(Clone)");
		// The wait lets the soil change be written to the file before it is read.
		Wait(5);
		string data = File.ReadAllText(SaveFile);
		Assert.DoesNotContain("PlayerModel", data);
		Assert.Contains("<isHaveSoil>true</isHaveSoil>", gm.Decrypt(data));
		Assert.True(Reload().player.arrayFlowerInGround[0].isHaveSoil);
		// PKCS7 pads 100 bytes to 112, which is 152 Base64 characters.
		Assert.Equal(152, gm.Encrypt(new string('a', 100)).Length);
	}

	[Fact]
	public void Wall_ShowsFlowersMedalsBadgeAndMusic() {
		// Marking the first eight flowers as got shows spriteFlower0 to 7 and earns the first two
		// medals.
		for (int i = 0; i < 8; i++) player.arraySeedGot[i] = true;
		Load("WallScene");
		Assert.True(Shown("spriteFlower7"));
		Assert.False(Shown("spriteFlower8"));
		Assert.True(Shown("spriteMedal1"));
		Assert.True(Shown("spriteMedal2"));
		Assert.False(Shown("spriteMedal3"));
		Assert.Equal("11", Get<UISprite>("spriteMedal2").spriteName);
		Assert.True(Shown("spriteMembership"));
		Assert.False(Shown("spriteMusicoff"));
		Assert.True(Music.isPlaying);
		Assert.Equal("Nursery", Text("buttonNursery"));
	}

	[Fact]
	public void Wall_EachMedalNeedsItsRangeAndAllEarlierOnes() {
		// Every flag from 0 to 40 except 3 is set, and only medal 1 shows, so a gap blocks every
		// later medal.
		for (int i = 0; i < 41; i++) player.arraySeedGot[i] = i != 3;
		Load("WallScene");
		Assert.True(Shown("spriteMedal1"));
		foreach (string medal in new[] { "spriteMedal2", "spriteMedal3", "spriteMedal4", "spriteMedal5" }) Assert.False(Shown(medal));

		// With 3 restored and 40 cleared, medals run up to 4 but not 5. Level 0 hides the
		// membership badge that the default level shows.
		player.arraySeedGot[3] = true;
		player.arraySeedGot[40] = false;
		player.level = 0;
		Load("WallScene");
		Assert.True(Shown("spriteMedal4"));
		Assert.False(Shown("spriteMedal5"));
		Assert.False(Shown("spriteMembership"));
	}

	[Fact]
	public void Music_TogglesThroughAudioManagerAndIsSaved() {
		Load("WallScene");
		// One click both stops the music and saves isMusicOff, and the reloaded wall keeps it off.
		Do("click buttonMusic");
		Assert.False(Music.isPlaying);
		Assert.True(Shown("spriteMusicoff"));
		Assert.True(Reload().player.isMusicOff);
		Load("WallScene");
		Assert.True(Shown("spriteMusicoff"));
		Assert.False(Music.isPlaying);
		Do("click buttonMusic");
		Assert.True(Music.isPlaying);
		Assert.False(Reload().player.isMusicOff);
	}

	[Fact]
	public void Leaderboard_OpensOnlyWhenConnected() {
		Load("WallScene");
		// While not connected, the leaderboard call is never made.
		Do("click buttonTop");
		Assert.DoesNotContain("ShowLeaderboard", log.ToString());
		AndroidJavaObject.isConnected = true;
		Do("click buttonTop");
		Assert.Contains("Android: ShowLeaderboard", log.ToString());
	}

	[Fact]
	public void Nursery_ButtonLoadsTheNursery() {
		Load("WallScene");
		Do("click buttonNursery");
		Assert.Equal("GroundScene", Engine.loadedScene);
		Assert.True(Shown("GroundScene"));
		Assert.False(Shown("WallScene"));
	}

	[Fact]
	public void EmptyScene_LogsTheLocalTime() {
		Load("EmptyScene");
		// Loading the empty scene logs a time in hours, minutes and seconds.
		Assert.Matches(@"\d{1,2}:\d{2}:\d{2}", log.ToString());
	}
}
