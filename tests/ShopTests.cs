/*
 * Checks the shop scene. Items show sold or level states taken from player fields. Buying goes
 * through a buy panel that opens when an item is clicked and is confirmed with goBuyPanelBuy. Gold
 * is taken and the item applied only when the player can afford it and, for seeds, has tray room;
 * otherwise a warning panel appears and nothing changes.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests : GameTest {
	static string Warning { get { return Shown("goWarningPanel") ? Text("goWarningPanelLabel") : null; } }

	/// <summary>
	/// Both clicks are needed: the item opens the panel and the buy button confirms.
	/// </summary>
	static void Buy(string item) {
		Do("click " + item);
		Do("click goBuyPanelBuy");
	}

	[Fact]
	public void Shop_ShowsEachItemsState() {
		player.chairLevel = 1;
		player.netLevel = 2;
		player.currentSeed2SubType = 1;
		Load("ShopScene");
		Assert.Equal("house-chair-2", Get<UISprite>("goChair").spriteName);
		Assert.False(Shown("goChairSold"));
		Assert.True(Shown("goNetSold"));
		Assert.False(Shown("goRugSold"));
		Assert.Equal("shop-item-fence", Get<UISprite>("goReg").spriteName);
		Assert.Same(Get<UIAtlas>("atlasShop"), Get<UISprite>("goReg").atlas);
		Assert.Equal("3.2.5", Get<UISprite>("goSeed2").spriteName);
		Assert.Equal("pot1", Get<UISprite>("goHuapen").spriteName);
		Assert.Equal("500", Text("moneyboardLabel"));
	}

	[Fact]
	public void Buy_TakesGoldAndAppliesTheItem() {
		Load("ShopScene");
		Do("click goQuchongji");
		Assert.True(Shown("goBuyPanel"));
		Assert.Equal(Localization.Get("ShopQuchong"), Text("goBuyPanelTitle"));
		Assert.Equal(Localization.Get("ShopQuchongDesc"), Text("goBuyPanelContent"));
		Assert.Equal("1", Text("goBuyPanelMoney"));
		Do("click goBuyPanelBuy");
		// The bug spray costs 1 gold and raises the starting count of 5 to 6.
		Assert.Equal(499, player.totalGoldCount);
		Assert.Equal(6, player.quchongCount);
		Assert.Equal(6, Reload().player.quchongCount);

		Do("click goRug");
		Do("click goBuyPanelClose");
		Assert.False(Shown("goBuyPanel"));
		Assert.Equal(499, player.totalGoldCount);
		// The rug costs more than the 499 left, so the buy is refused with no change.
		Buy("goRug");
		Assert.Equal(Localization.Get("ShopNeedMoreGold"), Warning);
		Assert.Equal(0, player.rugLevel);
		Assert.Equal(499, player.totalGoldCount);
	}

	[Fact]
	public void Buy_AppliesDecorationsToolsPotsSoilCansBoxesTablesAndSeeds() {
		player.totalGoldCount = 100000;
		Load("ShopScene");
		// Chair, water and fence are each bought twice to reach higher levels.
		foreach (string item in new[] { "goChair", "goChair", "goHuafei", "goShengzhangji", "goHuapen", "goEarth", "goWater", "goWater", "goSeedContainer", "goTable", "goReg", "goReg" }) {
			Buy(item);
		}
		Assert.Equal(new[] { 2, 2, 2, 2, 1, 2, 1, 1, 1 }, new[] { player.chairLevel, player.huafeiCount, player.shengzhangCount,
			player.arrayFlowerInGround.Count, player.soilLevel, player.waterLevel, player.totalSeedContainerCount, player.fenceLevel, player.regLevel });
		Assert.True(Shown("goChairSold"));
		Assert.True(Shown("goWaterSold"));
		Assert.Equal(1, player.arrayFlowerInHouse[1].tableId);
		// Prices follow the list order: chair 500 then 1000, huafei 5, shengzhang 10, pot 100,
		// earth 2000, water 2000 then 8000, container 100, table 100, fence 2000 then 5000.
		Assert.Equal(100000 - 500 - 1000 - 5 - 10 - 100 - 2000 - 2000 - 8000 - 100 - 100 - 2000 - 5000, player.totalGoldCount);

		// Moving the first entry to place 3 frees place 0, so the bought seed lands there with
		// count 1.
		player.arraySeedInGround[0].containerPosition = 3;
		int type = player.currentSeed3Type, subType = player.currentSeed3SubType;
		Buy("goSeed3");
		SeedModel bought = player.arraySeedInGround.Last();
		Assert.Equal(new[] { type, subType, 1, 0 }, new[] { bought.flowerType, bought.flowerSubType, bought.seedCount, bought.containerPosition });
		// currentSeed3 is read again after buying, so this checks the sprite shows whatever
		// variety is offered now.
		Assert.Equal(gm.arrayFrameFlower[player.currentSeed3Type][player.currentSeed3SubType][6], Get<UISprite>("goSeed3").spriteName);
	}

	[Fact]
	public void SeedBox_TakesTwelvePlusFivePerBoxAndTheSameKindAlways() {
		player.arraySeedInGround.Clear();
		// With one container there are 17 places, so 16 entries leave exactly one free for the
		// first purchase.
		for (int i = 0; i < 16; i++) player.arraySeedInGround.Add(new SeedModel { flowerType = 2, containerPosition = i });
		player.totalSeedContainerCount = 1;
		Load("ShopScene");
		Buy("goSeed1");
		Assert.Equal(17, player.arraySeedInGround.Count);
		Assert.Equal(16, player.arraySeedInGround[16].containerPosition);

		player.currentSeed1Type = 0;
		// Every place is now filled, yet a seed of a kind already held still stacks onto it,
		// raising type 0 to 2 seeds without adding an entry.
		player.arraySeedInGround.Add(new SeedModel { flowerType = 1, containerPosition = 17 });
		Buy("goSeed1");
		Assert.Equal(18, player.arraySeedInGround.Count);
		Assert.Equal(2, player.arraySeedInGround.Where(s => s.flowerType == 0).Sum(s => s.seedCount));

		player.currentSeed1Type = 0;
		player.arraySeedInGround.RemoveAll(s => s.flowerType == 0);
		// With no type 0 left and no free place, just clicking the item warns, and the buy panel
		// never opens.
		Do("click goSeed1");
		Assert.Equal(Localization.Get("LibraryNeedMoreBox"), Warning);
		Assert.False(Shown("goBuyPanel"));
	}

	[Fact]
	public void Back_ToTheHouse() {
		Load("ShopScene");
		Do("click goExit");
		Assert.Equal("HouseScene", Engine.loadedScene);
	}
}
