/*
 * Exercises the seed library. Trays are built from player.arraySeedInGround, next to left, right
 * and result slots and a combining machine whose cooldown runs from lastHechengTime. Tests set
 * player fields, load LibraryScene, drag or click named objects, and wait for animations before
 * checking where the seeds went and what the labels show. SeedModel's static pair rules are also
 * called directly. Because combining can fail at random, the chance test repeats it until every
 * outcome has appeared.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LibraryTests : GameTest {
	/// <summary>
	/// Null while the warning panel is hidden, otherwise its label, so a test can assert either no
	/// warning or one exact localized message.
	/// </summary>
	static string Warning { get { return Shown("warningPanel") ? Text("warningPanelLabel") : null; } }

	static SeedModel Seed(int type, int subType = 0) { return new SeedModel { flowerType = type, flowerSubType = subType }; }

	/// <summary>
	/// Overwrites only the first tray entry's type and count.
	/// </summary>
	static void Stock(int type, int count) {
		player.arraySeedInGround[0].flowerType = type;
		player.arraySeedInGround[0].seedCount = count;
	}

	[Fact]
	public void Library_ShowsTraysSeedsSlotsAndCooldown() {
		Stock(3, 2);
		player.totalSeedContainerCount = 1;
		player.librarySeedRight = Seed(4, 1);
		// Combining ran 600 seconds ago. A mask fill of about 0.75 here, together with the mask
		// vanishing at 2400 seconds, shows a 2400-second cooldown with three quarters still to
		// run.
		player.lastHechengTime = Now - 600;
		Load("LibraryScene");
		// One extra container shows 17 seed nodes (0 to 16), which matches the twelve-plus-five
		// places in the shop test.
		Assert.False(Shown("goSeedContainer0"));
		Assert.True(Shown("goSeedContainer1"));
		Assert.True(Shown("goSeedNode16"));
		Assert.False(Shown("goSeedNode17"));
		SeedInCellNode tray = Get<SeedInCellNode>("goSeedNode0");
		Assert.Equal("2", tray.goLabelCount.GetComponent<UILabel>().text);
		Assert.Equal("4.1.5", tray.goSeed.GetComponent<UISprite>().spriteName);
		Assert.Equal("5.2.5", Get<UISprite>("goSeedRight").spriteName);
		Assert.False(Shown("goSeedLeft"));
		Assert.InRange(Get<UISprite>("goMachineStartMask").fillAmount, 0.74f, 0.75f);
		Assert.Equal("Exit", Text("buttonExit"));
	}

	[Fact]
	public void Drag_ASeedToASlotAnEmptyPlaceOrBack() {
		Stock(3, 2);
		Load("LibraryScene");
		// Dropping on the left slot takes one seed, leaving 1 of 2, and blocks input until the
		// one-second move ends; the node then returns to its tray place.
		Do("drag goSeedNode0 320 250");
		Assert.False(Get<LibraryScene>("LibraryScene").canOperate);
		Wait(1);
		Assert.Equal(3, player.librarySeedLeft.flowerType);
		Assert.Equal(1, player.arraySeedInGround[0].seedCount);
		Assert.True(Shown("goSeedLeft"));
		Assert.Equal(new Vector3(-560, 100), Obj("goSeedNode0").transform.localPosition);

		// Dropping on an empty place moves the whole entry to position 1, so node 1 now shows 1
		// and node 0 shows 0.
		Do("drag goSeedNode0 160 0");
		Wait(1);
		Assert.Equal(1, player.arraySeedInGround[0].containerPosition);
		Assert.Equal("1", Get<SeedInCellNode>("goSeedNode1").goLabelCount.GetComponent<UILabel>().text);
		Assert.Equal("0", Get<SeedInCellNode>("goSeedNode0").goLabelCount.GetComponent<UILabel>().text);

		// A drop far off-screen hits nothing, so the node animates back, and the reload shows the
		// saved position is unchanged.
		Do("drag goSeedNode1 0 -1000");
		Wait(2);
		Assert.Equal(new Vector3(-400, 100), Obj("goSeedNode1").transform.localPosition);
		Assert.Equal(1, player.arraySeedInGround[0].seedCount);
		Assert.Equal(1, Reload().player.arraySeedInGround[0].containerPosition);

		// The last seed goes to the right slot, and the entry is removed once its count reaches
		// zero.
		Do("drag goSeedNode1 700 250");
		Wait(2);
		Assert.Equal(3, player.librarySeedRight.flowerType);
		Assert.Empty(player.arraySeedInGround);
	}

	[Fact]
	public void Slot_TapSendsTheSeedBackToTheTrays() {
		Stock(3, 1);
		player.librarySeedLeft = Seed(3);
		player.librarySeedRight = Seed(5);
		Load("LibraryScene");
		// The slot empties at once, but the tray count only grows after the return animation.
		Do("click goSeedLeft");
		Assert.Null(player.librarySeedLeft);
		Wait(2);
		Assert.Equal(2, player.arraySeedInGround[0].seedCount);
		Do("click goSeedRight");
		Wait(2);
		// Type 5 matches no tray entry, so it gets a new entry at the first free place, 1.
		Assert.Equal(new[] { 5, 1 }, new[] { player.arraySeedInGround[1].flowerType, player.arraySeedInGround[1].containerPosition });
		Assert.Equal("1", Get<SeedInCellNode>("goSeedNode1").goLabelCount.GetComponent<UILabel>().text);

		// Ten more entries fill places 2 to 11, so all twelve places are taken and the result seed
		// stays in its slot behind a warning.
		for (int i = 2; i < 12; i++) player.arraySeedInGround.Add(new SeedModel { containerPosition = i });
		player.librarySeedResult = Seed(6);
		Load("LibraryScene");
		Do("click goSeedResult");
		Assert.Equal(Localization.Get("LibraryNeedMoreBox"), Warning);
		Assert.NotNull(player.librarySeedResult);
	}

	[Fact]
	public void Combine_WarnsThenMakesAVarietyWithACooldown() {
		Load("LibraryScene");
		Do("click goMachineStart");
		Assert.Equal(Localization.Get("LibraryMoveSeed"), Warning);
		Do("click warningPanelClose");

		player.librarySeedLeft = Seed(3);
		player.librarySeedRight = Seed(3);
		player.librarySeedResult = Seed(4);
		Load("LibraryScene");
		Do("click goMachineStart");
		Assert.Equal(Localization.Get("LibraryMoveResultSeed"), Warning);

		player.librarySeedResult = null;
		player.librarySeedRight = Seed(1);
		Load("LibraryScene");
		Do("click goMachineStart");
		// A type 3 with type 1 pair is rejected before combining, so no cooldown starts and
		// lastHechengTime stays 0.
		Assert.Equal(Localization.Get("LibraryFail2"), Warning);
		Assert.Equal(0, player.lastHechengTime);

		player.librarySeedRight = Seed(3);
		Load("LibraryScene");
		Do("click goMachineStart");
		Assert.Null(Warning);
		Assert.True(Shown("goMachineStartMask"));
		Wait(12);
		Assert.InRange(player.lastHechengTime, Now - 15, Now);
		// Combining can succeed or fail at random, so each outcome has its own checks.
		if (player.librarySeedResult != null) {
			Assert.Equal(3, player.librarySeedResult.flowerSubType);
			Assert.Null(player.librarySeedLeft);
			Assert.True(Shown("goSeedResult"));
		} else {
			Assert.NotNull(player.librarySeedLeft);
		}
		Do("click goSeedResult");
		Wait(2);
		// The cooldown is still running, so pressing start gives no warning and no result. Moving
		// lastHechengTime 2400 seconds back then hides the mask within a tenth of a second.
		player.librarySeedLeft = player.librarySeedRight = Seed(3);
		Load("LibraryScene");
		Do("click goMachineStart");
		Assert.Null(Warning);
		Assert.Null(player.librarySeedResult);
		player.lastHechengTime = Now - 2400;
		Wait(0.1f);
		Assert.False(Shown("goMachineStartMask"));
	}

	[Fact]
	public void SeedModel_PairRulesAndChances() {
		// ValidHecheng returns "" for an allowed pair, otherwise a localization key.
		Assert.Equal("LibraryFail1", SeedModel.ValidHecheng(Seed(2), Seed(2)));
		Assert.Equal("LibraryFail2", SeedModel.ValidHecheng(Seed(2), Seed(4)));
		Assert.Equal("", SeedModel.ValidHecheng(Seed(3), Seed(2)));
		Assert.Equal("", SeedModel.ValidHecheng(Seed(8), Seed(8)));
		Assert.Null(SeedModel.InitWithSeed(Seed(1), Seed(2)));
		Assert.Null(SeedModel.InitWithSeed(Seed(5), Seed(3)));
		bool same = false, mixed = false, failed = false;
		// Tries up to 500 times until a same-type result, a mixed result and a failure have all
		// appeared. Two type 3 seeds give subtype 3 with count 1, and type 2 with type 3 gives
		// type 3 subtype 4.
		for (int i = 0; i < 500 && !(same && mixed && failed); i++) {
			SeedModel a = SeedModel.InitWithSeed(Seed(3), Seed(3));
			SeedModel b = SeedModel.InitWithSeed(Seed(2), Seed(3));
			failed |= a == null || b == null;
			if (a != null) { Assert.Equal(new[] { 3, 3, 1 }, new[] { a.flowerType, a.flowerSubType, a.seedCount }); same = true; }
			if (b != null) { Assert.Equal(new[] { 3, 4 }, new[] { b.flowerType, b.flowerSubType }); mixed = true; }
		}
		Assert.True(same && mixed && failed);
	}

	[Fact]
	public void Back_ToTheNurseryWithTheMusic() {
		Load("LibraryScene");
		LLAudioManager.Instance.Stop();
		Do("click buttonExit");
		Assert.Equal("GroundScene", Engine.loadedScene);
		Assert.True(LLAudioManager.Instance.GetComponent<AudioSource>().isPlaying);
	}
}
