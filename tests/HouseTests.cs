/*
 * Drives the house scene end to end. Each test sets fields on the shared player and may stock the
 * first sale table through Stock. It then loads HouseScene and checks what is shown, lets
 * simulated time pass for buyers, birds and butterflies, or calls scene methods directly. Player
 * fields are set before Load so the loaded scene reflects them. Later checks read player, or
 * Reload().player to see what survives a reload.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HouseTests : GameTest {
	/// <summary>
	/// Stocks only table 0 and returns that same model, so a test can later watch a sale clear
	/// isHaveFlower on it.
	/// </summary>
	static FlowerSaleModel Stock(int type, int subType, bool huafei) {
		FlowerSaleModel table = player.arrayFlowerInHouse[0];
		table.isHaveFlower = true;
		table.flowerType = type;
		table.flowerSubType = subType;
		table.isHuafei = huafei;
		return table;
	}

	[Fact]
	public void House_ShowsDecorationsNetMoneyAndTables() {
		player.lightLevel = 2;
		player.angelLevel = 1;
		player.fenceLevel = 1;
		player.netLevel = 1;
		Stock(3, 1, true);
		Load("HouseScene");
		Assert.True(Shown("goLeftLight2"));
		Assert.False(Shown("goLeftLight1"));
		Assert.True(Shown("goAngel"));
		Assert.False(Shown("goRug"));
		Assert.Equal("house-fence-2", Get<UISprite>("goFence").spriteName);
		Assert.Equal("ground-net-2-1", Get<UISprite>("spriteNet").spriteName);
		Assert.Equal("500", Text("moneyboardLabel"));
		FlowerSaleNode table = Get<FlowerSaleNode>("goFlowerSaleTable0");
		Assert.Equal("4.2.4", table.goFlower.GetComponent<UISprite>().spriteName);
		Assert.True(table.goHuafeiEffect.activeSelf);
		Assert.False(Shown("goFlowerSaleTable1"));
	}

	[Fact]
	public void Buyers_WalkBuyPayAndAreReplaced() {
		// Marks the Android connection live so the sale's leaderboard report shows up in the log
		// checked below.
		AndroidJavaObject.isConnected = true;
		player.rugLevel = 1;
		player.fountainLevel = 1;
		FlowerSaleModel table = Stock(2, 0, false);
		Load("HouseScene");
		Assert.True(Get<AudioSource>("asBackground").isPlaying);
		Assert.StartsWith("house-background", Get<AudioSource>("asBackground").clip.name);
		Wait(20);
		Assert.InRange(Obj("goBuyer(Clone)").transform.localPosition.x, -983, 983);
		// Polls one simulated second at a time, for at most 1200 seconds, and stops as soon as the
		// first sale is counted.
		for (int i = 0; i < 1200 && player.sellFlowerCount == 0; i++) Wait(1);
		Assert.Equal(1, player.sellFlowerCount);
		Assert.False(table.isHaveFlower);
		Wait(2);
		// The starting 500 gold plus 35 for the unfertilised type 2 flower; the two-second wait
		// lets the payment land before this check.
		Assert.Equal(535, player.totalGoldCount);
		Assert.Contains("Android: ReportScoreSalesFlowers 1", log.ToString());
		GameObject first = Obj("goBuyer(Clone)");
		bool replaced = false;
		// A buyer counts as replaced once the first clone is destroyed and BuyerPanel is back to
		// getBuyerCount() children; the loop then keeps waiting until the crowd sound is playing.
		for (int i = 0; i < 900 && !(replaced && Get<AudioSource>("asManyPeople").isPlaying); i++) {
			Wait(1);
			replaced |= !first && Obj("BuyerPanel").transform.childCount == player.getBuyerCount();
		}
		Assert.True(replaced);
		Assert.True(Get<AudioSource>("asManyPeople").isPlaying);
	}

	[Fact]
	public void PaidAFlower_PaysPriceAndAFertiliserBonus() {
		FlowerSaleModel table = Stock(4, 4, false);
		Load("HouseScene");
		HouseScene house = Get<HouseScene>("HouseScene");
		// The second call finds table 0 empty and sells nothing, which is why sellFlowerCount is
		// only 2 after the third, fertilised sale.
		house.PaidAFlower(0);
		Assert.False(table.isHaveFlower);
		house.PaidAFlower(0);
		Assert.Equal(970, Reload().player.totalGoldCount);
		Wait(1.5f);

		Stock(4, 4, true);
		house.PaidAFlower(0);
		// With fertiliser the same flower pays anywhere from 471 to 482 more, so the bonus varies
		// from sale to sale.
		Assert.InRange(Reload().player.totalGoldCount, 970 + 471, 970 + 482);
		Wait(3);
		Assert.Equal(player.totalGoldCount.ToString(), Text("moneyboardLabel"));
		Assert.Equal(2, Reload().player.sellFlowerCount);
	}

	[Fact]
	public void BuyerCount_GrowsWithDecorations() {
		// A bare player has 5 buyers: a rug adds 1 and a fountain adds 2, while light level 2 and
		// chair level 1 together add just 1.
		Assert.Equal(5, player.getBuyerCount());
		player.rugLevel = 1;
		Assert.Equal(6, player.getBuyerCount());
		player.fountainLevel = 1;
		Assert.Equal(8, player.getBuyerCount());
		player.lightLevel = 2;
		player.chairLevel = 1;
		Assert.Equal(9, player.getBuyerCount());
	}

	[Fact]
	public void Birdhouse_TapSendsItsBirdFlying() {
		player.birdhouseLevel = 1;
		Load("HouseScene");
		Assert.False(Shown("goBird1"));
		Do("click goBirdhouse1");
		Assert.True(Shown("goBird1"));
		Wait(1);
		Vector3 at = Obj("goBird1").transform.localPosition;
		Wait(1);
		Assert.NotEqual(at, Obj("goBird1").transform.localPosition);
		// After 70 seconds the flight is over and the bird is hidden again.
		Wait(70);
		Assert.False(Shown("goBird1"));
	}

	[Fact]
	public void Net_CatchesAButterflyInTheHouse() {
		player.netLevel = 2;
		Load("HouseScene");
		Wait(15);
		SwingNet("goFlyNode(Clone)", new Vector3(100, 100));
		Assert.Equal(1, player.catchFlyCount);
		// Catching raises gold by 1 to 4, and the fly panel is back to 8 children afterwards.
		Assert.InRange(player.totalGoldCount, 501, 504);
		Assert.Equal(8, Obj("goFlyPanel").transform.childCount);
	}

	[Fact]
	public void Leave_ToTheNurseryOrTheShopAndBackground() {
		Load("HouseScene");
		Wait(15);
		Do("pause");
		// Pausing stops every buyer's sprite animation, and resuming starts it again.
		Assert.All(Engine.ActiveObjects().Where(o => o.name == "goBuyer(Clone)"), b => Assert.False(b.GetComponentInChildren<UISpriteAnimation>().enabled));
		Do("resume");
		Wait(0.5f);
		Assert.All(Engine.ActiveObjects().Where(o => o.name == "goBuyer(Clone)"), b => Assert.True(b.GetComponentInChildren<UISpriteAnimation>().enabled));

		Do("click buttonShop");
		Assert.Equal("ShopScene", Engine.loadedScene);
		Assert.Contains("Android: ShowInterstitialAd", log.ToString());
		Load("HouseScene");
		// Music is stopped first, so the playing check after the move shows that entering the
		// nursery itself starts ground-background.
		LLAudioManager.Instance.Stop();
		Do("click buttonNursery");
		Assert.Equal("GroundScene", Engine.loadedScene);
		AudioSource music = LLAudioManager.Instance.GetComponent<AudioSource>();
		Assert.True(music.isPlaying);
		Assert.Equal("ground-background", music.clip.name);
	}
}
