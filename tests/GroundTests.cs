/*
 * Plays the garden scene, GroundScene, through tap, drag, send and wait commands and checks what
 * it shows, what the player model holds and, through Reload, what was saved. Each test sets the
 * model first, mostly pot 0 through Plant, and loads the scene after, so the scene comes up in
 * that state; a few change the model mid-run and let a Wait bring the change in. Time is moved by
 * setting lastCalTime, deadTime, startTime or the last gift and order times into the past rather
 * than by waiting it out. Warnings are read from WarningPanel, and Android calls are read from the
 * log.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GroundTests : GameTest {
	/// <summary>
	/// Always fills pot 0, so a later call replants the same pot that earlier results still refer
	/// to. Water and health start full, the last count is now and death is far off, so only what a
	/// test changes afterwards moves the flower.
	/// </summary>
	static FlowerModel Plant(int level, int type = 0) {
		FlowerModel pot = Pot(0);
		pot.isHaveSoil = true;
		pot.isHaveFlower = true;
		pot.flowerType = type;
		pot.flowerLevel = level;
		pot.water = 100;
		pot.health = 100;
		pot.lastCalTime = Now;
		pot.deadTime = Now + 10000;
		return pot;
	}

	/// <summary>
	/// Uses the player's NAME#N form: the n-th active pot node in hierarchy order, counting from 1.
	/// </summary>
	static FlowerNode Node(int n = 1) { return Obj("flowerNode(Clone)#" + n).GetComponent<FlowerNode>(); }
	/// <summary>
	/// Null while no warning panel is shown, so a test can assert that none came up.
	/// </summary>
	static string Warning { get { return Shown("WarningPanel") ? Text("WarningPanelLabel") : null; } }

	/// <summary>
	/// Picks a tool, taps a pot, then lets six seconds pass before the asserts read the pot.
	/// </summary>
	static void Use(string tool, string pot = "flowerNode(Clone)") {
		Do("click " + tool);
		Do("click " + pot);
		Wait(6);
	}

	[Fact]
	public void Pots_ComeUpFromTheSave() {
		// The empty pot stays first, so the filled one is pot 1 and its node is the second.
		player.arrayFlowerInGround.Add(new FlowerModel());
		FlowerModel pot = Pot(1);
		pot.potId = 2;
		pot.groundPositionX = 100;
		pot.groundPositionY = -50;
		pot.isHaveSoil = pot.isHaveFlower = pot.isHuafei = true;
		pot.water = 80;
		pot.flowerType = 3;
		pot.flowerSubType = 1;
		pot.flowerLevel = 3;
		pot.growTime = 200;
		pot.lastCalTime = Now;
		pot.deadTime = Now + 1000;
		Load("GroundScene");
		FlowerNode node = Node(2);
		Assert.Equal(new Vector3(100, -50, 0), node.transform.localPosition);
		Assert.Equal("pot3", node.spritePot.spriteName);
		Assert.Equal("soil-wet", node.goSoil.GetComponent<UISprite>().spriteName);
		Assert.Equal("4.0.2", node.goFlower.GetComponent<UISprite>().spriteName);
		Assert.True(node.goHealth.activeSelf && node.goWater.activeSelf && node.effectStar.activeSelf);
		// GetComponentsInChildren returns inactive sprites too and starts at insectLayer itself,
		// hence the activeSelf filter; the count, less one, is expected to be four.
		Assert.Equal(4, node.insectLayer.GetComponentsInChildren<UISprite>().Count(s => s.gameObject.activeSelf) - 1);
		Assert.False(Node(1).goSoil.activeSelf);
	}

	[Fact]
	public void Soil_FillsAPotOnce() {
		Load("GroundScene");
		Use("spriteSoil");
		Assert.True(Pot(0).isHaveSoil);
		Assert.True(Node().goSoil.activeSelf);
		Assert.Null(Warning);
		Do("click spriteSoil");
		Do("click flowerNode(Clone)");
		Assert.Equal(Localization.Get("GroundSoilAlready"), Warning);
	}

	[Fact]
	public void Plant_PutsTheSeedInASoiledPot() {
		Pot(0).isHaveSoil = true;
		Load("GroundScene");
		Do("click spriteSeed");
		Do("click seedCell(Clone)");
		Assert.True(Shown("spriteSeedHand"));
		Do("click flowerNode(Clone)");
		Wait(6);
		Assert.True(Pot(0).isHaveFlower);
		Assert.Equal(0, Pot(0).flowerLevel);
		Assert.Empty(player.arraySeedInGround);
		Assert.Equal("0.0.1", Node().goFlower.GetComponent<UISprite>().spriteName);
	}

	[Fact]
	public void Plant_WarnsOfNoSoilATakenPotAndPoorSoil() {
		player.arrayFlowerInGround.Add(new FlowerModel());
		Pot(1).isHaveSoil = Pot(1).isHaveFlower = true;
		// A type 4 seed is what brings GroundSoilNeedBetter at the third tap, once pot 0 has soil;
		// pot 1, already planted, brings GroundPotInvalid.
		player.arraySeedInGround[0].flowerType = 4;
		Load("GroundScene");
		Do("click spriteSeed");
		Do("click seedCell(Clone)");
		Do("click flowerNode(Clone)#1");
		Assert.Equal(Localization.Get("GroundSoilNeedFirst"), Warning);
		Do("click WarningPanelClose");
		Do("click flowerNode(Clone)#2");
		Assert.Equal(Localization.Get("GroundPotInvalid"), Warning);
		Do("click WarningPanelClose");
		Pot(0).isHaveSoil = true;
		Do("click flowerNode(Clone)#1");
		Assert.Equal(Localization.Get("GroundSoilNeedBetter"), Warning);
		Wait(6);
		Assert.False(Pot(0).isHaveFlower);
		Assert.Single(player.arraySeedInGround);
	}

	[Fact]
	public void Water_StartsGrowthThenAddsWaterAndHealth() {
		FlowerModel pot = Plant(0);
		Load("GroundScene");
		Use("spriteWater");
		Assert.Equal(1, pot.flowerLevel);
		Assert.InRange(pot.water, 99.5f, 100f);
		Assert.InRange(pot.deadTime, Now + 620, Now + 630);

		// Worked: from 50, one can with paramWater 20 is expected to bring both water and health
		// to 70, less the small drain the ranges allow.
		pot.water = pot.health = 50;
		pot.lastCalTime = Now;
		Use("spriteWater");
		Assert.InRange(pot.water, 69.5f, 70f);
		Assert.InRange(pot.health, 69.5f, 70f);
		Assert.Equal(20, pot.paramWater);
	}

	[Fact]
	public void Water_WarnsWhenTheCanIsTooSmall() {
		FlowerModel pot = Plant(2, 4);
		pot.water = 50;
		Load("GroundScene");
		Use("spriteWater");
		Assert.Equal(Localization.Get("GroundWaterNeedBetter"), Warning);
		Assert.InRange(pot.water, 49.5f, 50f);
	}

	[Fact]
	public void Growth_DrainsLevelsUpAndCollectsAtLevelSeven() {
		AndroidJavaObject.isConnected = true;
		FlowerModel pot = Plant(1);
		// Worked: 72 seconds since the last count take level 1 to 2 and drain water and health by
		// 6 each, from 100 to 94, one point per 12 seconds.
		pot.lastCalTime = Now - 72;
		Load("GroundScene");
		Assert.Equal(2, pot.flowerLevel);
		Assert.InRange(pot.water, 93.9f, 94.1f);
		Assert.InRange(pot.health, 93.9f, 94.1f);

		// 1300 seconds back reaches level 7, which records type 0 in arraySeedGot, saves it and,
		// with isConnected set, reports one flower kind.
		pot.lastCalTime = Now - 1300;
		Wait(0.1f);
		Assert.Equal(7, pot.flowerLevel);
		Assert.True(player.arraySeedGot[0]);
		PlayerModel saved = Reload().player;
		Assert.True(saved.arraySeedGot[0]);
		Assert.Equal(7, saved.arrayFlowerInGround[0].flowerLevel);
		Assert.Contains("Android: ReportScoreFlowerKinds 1", log.ToString());
		Assert.True(Node().effectFirework.activeSelf);
	}

	[Fact]
	public void Growth_DeathFloorBoosterAndPestSpray() {
		FlowerModel dead = Plant(3);
		dead.growTime = 200;
		// Worked: counting runs 5000 seconds back, but death came 100 seconds ago, so growTime
		// gains only 4900, to 5100, and health and water fall to the death values.
		dead.lastCalTime = Now - 5000;
		dead.deadTime = Now - 100;
		player.arrayFlowerInGround.Add(new FlowerModel());
		Load("GroundScene");
		Assert.Equal(FlowerModel.deadHealth, dead.health);
		Assert.Equal(FlowerModel.deadWater, dead.water);
		Assert.Equal(200 + 4900, dead.growTime);

		FlowerModel boosted = Plant(4);
		boosted.growTime = 500;
		boosted.paramShengzhang = 480;
		boosted.lastCalTime = Now - 1;
		Wait(0.1f);
		Assert.Equal(6, boosted.flowerLevel);

		// Worked: with the pest spray, 120 seconds drain water and health by 10 each, the same one
		// point per 12 seconds, and no insects show.
		FlowerModel sprayed = Plant(4);
		sprayed.growTime = 300;
		sprayed.isQuchong = true;
		sprayed.lastCalTime = Now - 120;
		Wait(0.1f);
		Assert.InRange(sprayed.water, 89.9f, 90.1f);
		Assert.InRange(sprayed.health, 89.9f, 90.1f);
		Assert.False(Node().insectLayer.activeSelf);

		sprayed.isQuchong = false;
		// Without the spray, the same 120 seconds take health from about 90 to 70, twice the
		// drain, and four insects appear.
		sprayed.lastCalTime = Now - 120;
		Wait(0.1f);
		Assert.InRange(sprayed.health, 69.9f, 70.1f);
		Assert.Equal(4, Node().insectLayer.GetComponentsInChildren<UISprite>().Count(s => s.gameObject.activeSelf) - 1);
	}

	[Fact]
	public void Tools_ShowCountsAndAreUsedUp() {
		FlowerModel pot = Plant(2);
		pot.growTime = 100;
		pot.water = 60;
		player.huafeiCount = 0;
		Load("GroundScene");
		// The fertiliser button is not active before the medicine panel opens, so this first tap
		// only logs that there is no such object.
		Do("click buttonHuafei");
		Assert.Contains("no active object buttonHuafei", log.ToString());
		Do("click spriteMedicine");
		Assert.True(Shown("MedicinePanel"));
		// The labels read sprays 5, fertiliser 0 and growth doses 1; with none left, tapping
		// fertiliser leaves spriteHuafei hidden.
		Assert.Equal(new[] { "5", "0", "1" }, new[] { Text("labelQuchong"), Text("labelHuafei"), Text("labelShengzhang") });
		Do("click buttonHuafei");
		Assert.False(Shown("spriteHuafei"));
		Do("click buttonQuchong");
		Assert.True(Shown("spriteQuchong"));
		Do("click flowerNode(Clone)");
		Wait(6);
		Assert.Equal(4, player.quchongCount);
		Assert.True(pot.isQuchong);
		Assert.Equal(pot.water, pot.health);
		Assert.Equal(4, Reload().player.quchongCount);

		Do("click spriteMedicine");
		Do("click buttonShengzhang");
		Do("click flowerNode(Clone)");
		Wait(6);
		Assert.Equal(0, player.shengzhangCount);
		Assert.Equal(480, pot.paramShengzhang);
	}

	[Fact]
	public void InfoPanel_ShowsBarsTimerPauseAndSaleAtLevelSeven() {
		FlowerModel pot = Plant(3);
		pot.growTime = 200;
		Load("GroundScene");
		Do("click flowerNode(Clone)");
		Assert.True(Shown("flowerInfoPanel"));
		Assert.Equal("17:40", Text("FlowerInfoPanelTimer"));
		Assert.Equal(1f, Get<UIProgressBar>("FlowerInfoPanelWater").value);
		// Below level 7 the sale button takes no tap, which shows as the player's "takes no tap"
		// line in the log.
		Do("click FlowerInfoPanelSale");
		Assert.Contains("FlowerInfoPanelSale takes no tap", log.ToString());
		pot.health = 11;
		Wait(0.1f);
		Assert.True(Shown("FlowerInfoPanelPause"));
		Assert.False(Shown("FlowerInfoPanelTimer"));
		pot.flowerLevel = 7;
		Wait(0.1f);
		Assert.True(Get<UIButton>("FlowerInfoPanelSale").isEnabled);
		Do("click FlowerInfoPanelClose");
		Assert.False(Shown("flowerInfoPanel"));
	}

	[Fact]
	public void Sale_GoesToAFreeTableOrFulfilsTheOrder() {
		// The first sale finds the free table at index 0, which takes the flower's type and its
		// fertiliser mark.
		FlowerModel pot = Plant(7, 3);
		pot.isHuafei = true;
		Load("GroundScene");
		Do("click flowerNode(Clone)");
		Do("click FlowerInfoPanelSale");
		FlowerSaleModel table = player.arrayFlowerInHouse[0];
		Assert.True(table.isHaveFlower && table.isHuafei);
		Assert.Equal(3, table.flowerType);
		Assert.False(pot.isHaveFlower);

		// That table is now taken, so a second level 7 flower cannot be sold and stays in its pot.
		Plant(7, 3);
		Do("click flowerNode(Clone)");
		Do("click FlowerInfoPanelSale");
		Assert.Equal(Localization.Get("HouseNeedMoreTable"), Warning);
		Assert.True(pot.isHaveFlower);
		Do("click WarningPanelClose");

		// With a matching accepted order, the sale goes to the order: 500 gold plus its 84 gives
		// 584, and waiting out the coin adds nothing more.
		player.currentOrder = new OrderModel { flowerType = 3, gold = 84, state = 1, startTime = Now };
		Do("click flowerNode(Clone)");
		Do("click FlowerInfoPanelSale");
		Assert.Null(player.currentOrder);
		Assert.False(pot.isHaveFlower);
		Assert.Equal(584, Reload().player.totalGoldCount);
		Wait(1.5f);
		Assert.Equal(584, player.totalGoldCount);
	}

	[Fact]
	public void Delete_RemovesTheFlowerThenTheEmptyPot() {
		Plant(2);
		// A second, empty pot with potId 4 follows pot 0.
		player.arrayFlowerInGround.Add(new FlowerModel { potId = 4 });
		Load("GroundScene");
		Do("click flowerNode(Clone)#1");
		Do("click FlowerInfoPanelDelete");
		Assert.Equal(Localization.Get("GroundFlowerDelete"), Text("YesNoPanelLabel"));
		Do("click YesNoPanelCancel");
		Assert.True(Pot(0).isHaveFlower);
		Do("click flowerNode(Clone)#1");
		Do("click FlowerInfoPanelDelete");
		// Deleting the flower leaves its pot, so both pots remain; deleting the now empty pot 0
		// removes it, and the potId 4 pot moves to index 0.
		Do("click YesNoPanelOk");
		Assert.False(Pot(0).isHaveFlower);
		Assert.Equal(2, player.arrayFlowerInGround.Count);

		Do("click flowerNode(Clone)#1");
		Do("click FlowerInfoPanelDelete");
		Assert.Equal(Localization.Get("GroundPotDelete"), Text("YesNoPanelLabel"));
		Do("click YesNoPanelOk");
		Assert.Single(player.arrayFlowerInGround);
		Assert.Equal(4, Pot(0).potId);
		Do("click flowerNode(Clone)");
		Assert.True(Shown("flowerInfoPanel"));
		Assert.Single(Reload().player.arrayFlowerInGround);
	}

	[Fact]
	public void Move_DraggedPotStaysInTheGardenAndIsSaved() {
		Load("GroundScene");
		// Worked: a drag of 1000 to the left is expected to stop at x -553, the edge at height 0,
		// and that x is saved.
		Do("drag flowerNode(Clone) -1000 0");
		Wait(0.5f);
		Assert.Equal(new Vector3(-553, 0, 0), Obj("flowerNode(Clone)").transform.localPosition);
		Assert.Equal(-553, Reload().player.arrayFlowerInGround[0].groundPositionX);
	}

	[Fact]
	public void Move_ClampIsSteppedByHeight() {
		Load("GroundScene");
		Transform node = Obj("flowerNode(Clone)").transform;
		// Each case is start x, start y, expected x, expected y. The allowed x range depends on
		// the y band: at y -100, x 950 stops at 900, while at y 80, x -500 stops at -490. y itself
		// is held between -480 and 320, and 100, 100 stays put.
		var cases = new[] {
			new[] { 800f, -600f, 700f, -480f }, new[] { -900f, -300f, -400f, -300f }, new[] { 950f, -100f, 900f, -100f },
			new[] { -500f, 80f, -490f, 80f }, new[] { 600f, 200f, 500f, 200f }, new[] { 0f, 400f, 0f, 320f }, new[] { 100f, 100f, 100f, 100f } };
		foreach (float[] c in cases) {
			node.localPosition = new Vector3(c[0], c[1]);
			// A drag by 0, 0 moves nothing but lets the end of the drag clamp and save the
			// position.
			Do("drag flowerNode(Clone) 0 0");
			Wait(0.5f);
			Assert.Equal(new Vector3(c[2], c[3]), node.localPosition);
			Assert.Equal(c[2], Pot(0).groundPositionX);
		}
	}

	[Fact]
	public void Gift_GivesGoldAndASeedWithACoin() {
		Load("GroundScene");
		PresentModel gift = player.currentPresent;
		Assert.True(Shown("spritePresent"));
		Do("click spriteEmail");
		Assert.True(Shown("PresentPanel"));
		Assert.Equal(gift.gold.ToString(), Text("PresentPanelLabel"));
		Do("click PresentPanelOk");
		Assert.Null(player.currentPresent);
		// Worked: the 500 starting gold plus the gift's gold is saved, and the seed box then holds
		// two seeds, one of them of the gift's kind.
		Assert.Equal(500 + gift.gold, Reload().player.totalGoldCount);
		Assert.Equal(2, player.arraySeedInGround.Sum(s => s.seedCount));
		Assert.Contains(player.arraySeedInGround, s => s.flowerType == gift.flowerType && s.flowerSubType == gift.flowerSubType);

		Wait(1.5f);
		Assert.Equal(500 + gift.gold, player.totalGoldCount);
	}

	[Fact]
	public void Coin_RisesFadesAndIsRemoved() {
		Load("GroundScene");
		int gold = player.currentPresent.gold;
		Do("click spriteEmail");
		Do("click PresentPanelOk");
		GameObject coin = Obj("goldNode(Clone)");
		Assert.Equal(gold.ToString(), coin.GetComponent<UILabel>().text);
		Vector3 start = coin.transform.localPosition;
		// After 0.7 seconds the coin has risen and faded to alpha 0.8; one second more and it is
		// destroyed, so it reads false.
		Wait(0.7f);
		Assert.True(coin.transform.localPosition.y > start.y);
		Assert.InRange(coin.GetComponent<UIPanel>().alpha, 0.79f, 0.81f);
		Wait(1);
		Assert.False(coin);
	}

	[Fact]
	public void Gift_WaitsWhenTheSeedBoxIsFullAndComesEveryTwelveHours() {
		player.currentPresent = new PresentModel { flowerType = 8, gold = 10 };
		// Eleven more seeds fill positions 1 to 11, twelve in all, so the gift is refused and
		// kept.
		for (int i = 1; i < 12; i++) player.arraySeedInGround.Add(new SeedModel { containerPosition = i });
		Load("GroundScene");
		Do("click spriteEmail");
		Do("click PresentPanelOk");
		Assert.Equal(Localization.Get("LibraryNeedMoreBox"), Warning);
		Assert.NotNull(player.currentPresent);
		Assert.Equal(12, player.arraySeedInGround.Count);

		player.currentPresent = null;
		// Worked: 12 * 3600 is 43200 seconds; 60 seconds short of that brings no new gift, while 1
		// second past it brings one.
		player.lastPresentTime = Now - 12 * 3600 + 60;
		Load("GroundScene");
		Assert.Null(player.currentPresent);
		player.lastPresentTime = Now - 12 * 3600 - 1;
		Load("GroundScene");
		Assert.NotNull(player.currentPresent);
	}

	[Fact]
	public void Orders_OpenAcceptCloseRefuseAndExpire() {
		// A gift time of now keeps any gift away, so the mail button opens the order instead.
		player.lastPresentTime = Now;
		Load("GroundScene");
		OrderModel order = player.currentOrder;
		// States as these tests use them: 0 offered, 1 accepted, 2 fulfilled, 3 expired.
		Assert.Equal(0, order.state);
		Do("click spriteEmail");
		Assert.Equal(order.gold.ToString(), Text("OrderPanelMoney"));
		Do("click OrderPanelOk");
		Assert.Equal(1, order.state);
		Assert.Matches("^(40:00|39:5[0-9])$", Text("OrderPanelTimer"));
		Do("click OrderPanelClose");
		Assert.False(Shown("OrderPanel"));
		Assert.True(Shown("spriteOrder"));

		// 2400 seconds are the 40 minutes the timer starts from, so the accepted order expires
		// within the next frames.
		order.startTime -= 2400;
		Wait(0.1f);
		Assert.Equal(3, order.state);
		gm.SaveStorage();
		Load("GroundScene");
		Assert.Null(player.currentOrder);
		Assert.False(Shown("spriteOrder"));

		// 3601 seconds is just over the hour between orders, so the next load offers a new one.
		player.lastOrderTime = Now - 3601;
		Load("GroundScene");
		Assert.Equal(0, player.currentOrder.state);
		Do("click spriteEmail");
		Do("click OrderPanelOk");
		player.currentOrder.startTime -= 2400;
		Wait(0.1f);
		Assert.Null(player.currentOrder);
		Assert.False(Shown("OrderPanel"));

		player.lastOrderTime = Now - 3601;
		Load("GroundScene");
		Do("click spriteEmail");
		Do("click OrderPanelCancel");
		Assert.Null(player.currentOrder);
		Assert.Null(Reload().player.currentOrder);

		player.lastOrderTime = Now - 3601;
		Load("GroundScene");
		Do("click spriteEmail");
		Do("click OrderPanelOk");
		FlowerModel pot = Plant(7, player.currentOrder.flowerType);
		pot.flowerSubType = player.currentOrder.flowerSubType;
		Do("click flowerNode(Clone)");
		Do("click FlowerInfoPanelSale");
		// A sale of the ordered kind marks the order 2 in the save; after another hour a new offer
		// replaces it.
		Assert.Equal(2, Reload().player.currentOrder.state);
		player.lastOrderTime = Now - 3601;
		Load("GroundScene");
		Assert.Equal(0, player.currentOrder.state);
	}

	[Fact]
	public void Orders_PayByKindAndTimeWithOneHourBetween() {
		player.lastPresentTime = Now;
		// With arraySeedGot[2] set, the offer is expected for kind 2 at 42 gold; later, 3500
		// seconds is under the hour, so no order comes.
		player.arraySeedGot[2] = true;
		Load("GroundScene");
		Assert.Equal(2, player.currentOrder.flowerType);
		Assert.Equal(42, player.currentOrder.gold);
		player.currentOrder = null;
		player.lastOrderTime = Now - 3500;
		Load("GroundScene");
		Assert.Null(player.currentOrder);
	}

	[Fact]
	public void Net_CatchesAButterflyWithinReach() {
		AndroidJavaObject.isConnected = true;
		player.netLevel = 2;
		Load("GroundScene");
		// Fifteen seconds let eight butterflies fill FlyPanel; a caught one is replaced, so the
		// count stays at eight.
		Wait(15);
		Assert.Equal(8, Obj("FlyPanel").transform.childCount);
		GameObject fly = SwingNet("flyNode(Clone)", new Vector3(100, 100));
		Assert.Equal(1, player.catchFlyCount);
		Assert.InRange(player.totalGoldCount, 501, 504);
		Assert.False(fly);
		Assert.Equal(8, Obj("FlyPanel").transform.childCount);
		Assert.Contains("Android: ReportScoreButtlefly 1", log.ToString());

		SwingNet("flyNode(Clone)", new Vector3(140, 100));
		Assert.Equal(1, player.catchFlyCount);
	}

	[Fact]
	public void Leave_ToTheWallTheHouseAndTheLockedLibrary() {
		Load("GroundScene");
		Do("click buttonExit");
		Assert.Equal("WallScene", Engine.loadedScene);

		Load("GroundScene");
		Do("click buttonGarden");
		Assert.Equal("HouseScene", Engine.loadedScene);
		Assert.Contains("Android: ShowInterstitialAd", log.ToString());
		Assert.False(LLAudioManager.Instance.GetComponent<AudioSource>().isPlaying);

		Load("GroundScene");
		Do("click spriteLibrary");
		Assert.Equal("LibraryScene", Engine.loadedScene);

		Load("GroundScene");
		player.level = 0;
		Do("click spriteLibrary");
		Assert.Null(Engine.loadedScene);
		Assert.Equal(Localization.Get("GroundLibraryLock"), Warning);
	}

	[Fact]
	public void AppStore_SignedInFirstTimePlayerIsSentOnceAndPaidNextStart() {
		Load("GroundScene");
		Wait(31);
		Assert.DoesNotContain("GotoAppStore", log.ToString());
		AndroidJavaObject.isConnected = true;
		Load("GroundScene");
		Wait(31);
		Assert.Contains("Android: GotoAppStore", log.ToString());
		// The ok answer arrives as a message to the GroundScene object; it ends the first-use
		// state and pays 500, for 1000 in all.
		Do("send GroundScene ActionGotoAppstore ok");
		Assert.False(player.firstUseSoftware);
		Assert.Equal(1000, Reload().player.totalGoldCount);
	}

	[Fact]
	public void Background_StopsAndRestartsAnimationsAndRedrawsPots() {
		Load("GroundScene");
		Wait(15);
		// Pausing disables every butterfly's animation, and a pot changed while paused is redrawn
		// once play resumes.
		Do("pause");
		Assert.All(Engine.ActiveObjects().Where(o => o.name == "flyNode(Clone)"), f => Assert.False(f.GetComponent<UISpriteAnimation>().enabled));
		Pot(0).isHaveSoil = true;
		Do("resume");
		Wait(0.5f);
		Assert.All(Engine.ActiveObjects().Where(o => o.name == "flyNode(Clone)"), f => Assert.True(f.GetComponent<UISpriteAnimation>().enabled));
		Assert.True(Node().goSoil.activeSelf);
	}
}
