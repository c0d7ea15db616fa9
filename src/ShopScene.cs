/*
 * Runs the shop screen, where the player spends gold from the shared player model on house
 * decorations, garden upgrades, consumables, pots, tables, seed boxes and seeds. Awake builds a
 * 40-entry catalogue of title key, description key and price, and Start reads the player's levels
 * and counts to pick sprites and show "sold" overlays, then wires each button to a handler. Each
 * item handler checks the player's current level and opens the buy panel with the matching
 * catalogue index, stored in currentItemIndex. Confirming calls ActionBuyPanelBuy, which deducts
 * gold, updates the player model and visuals for that index, and saves. The canOperate flag blocks
 * item clicks while either panel is open.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class ShopScene : MonoBehaviour
{
    /// <summary>
    /// Shows the player's gold total; Start fills it and canConsumeGold rewrites it after each
    /// deduction.
    /// </summary>
    public UILabel moneyboardLabel;

    /// <summary>
    /// Each item button is paired with a "Sold" overlay that Start and ActionBuyPanelBuy turn on
    /// once the item has no further purchase to offer.
    /// </summary>
    public GameObject goRug;
    public GameObject goRugSold;
    public GameObject goFountain;
    public GameObject goFountainSold;
    public GameObject goReg;
    public GameObject goRegSold;
    public GameObject goChair;
    public GameObject goChairSold;
    public GameObject goAngel;
    public GameObject goAngelSold;
    public GameObject goBirdhouse;
    public GameObject goBirdhouseSold;
    public GameObject goLight;
    public GameObject goLightSold;
    public GameObject goWell;
    public GameObject goWellSold;
    public GameObject goFlowercar;
    public GameObject goFlowercarSold;
    public GameObject goNet;
    public GameObject goNetSold;
    /// <summary>
    /// These three buttons have no sold overlay, because their handlers open the buy panel on every
    /// click and each purchase only adds one to a player counter.
    /// </summary>
    public GameObject goQuchongji;
    public GameObject goHuafei;
    public GameObject goShengzhangji;
    public GameObject goHuapen;
    public GameObject goHuapenSold;
    public GameObject goEarth;
    public GameObject goEarthSold;
    public GameObject goWater;
    public GameObject goWaterSold;
    public GameObject goTable;
    public GameObject goTableSold;
    /// <summary>
    /// Seed slots show the seed currently offered in that slot, looked up from the player's current
    /// seed type and subtype for the slot.
    /// </summary>
    public GameObject goSeed1;
    public GameObject goSeed2;
    public GameObject goSeed3;
    public GameObject goSeed4;
    public GameObject goSeed5;
    public GameObject goSeed6;
    public GameObject goSeedContainer;
    public GameObject goSeedContainerSold;

    /// <summary>
    /// Shown for refused actions, either not enough gold or no room in the seed box; while it is
    /// open canOperate stays false until ActionWarningPanelClose.
    /// </summary>
    public GameObject goWarningPanel;
    public UILabel goWarningPanelLabel;
    public GameObject goWarningPanelClose;

    /// <summary>
    /// Filled by InitBuyPanel from the catalogue entry; goBuyPanelGold is the currency icon whose
    /// sprite InitBuyPanel switches.
    /// </summary>
    public GameObject goBuyPanel;
    public UILabel goBuyPanelTitle;
    public UILabel goBuyPanelContent;
    public GameObject goBuyPanelGold;
    public UILabel goBuyPanelMoney;
    public GameObject goBuyPanelBuy;
    public GameObject goBuyPanelClose;

    public GameObject goExit;

    /// <summary>
    /// The fence/reg button takes its sprite from atlasShop before the fence is bought and from
    /// atlasHouse after, so both atlases must be assigned.
    /// </summary>
    public UIAtlas atlasHouse;
    public UIAtlas atlasShop;

    public UnityEngine.AudioSource soundClick;
    public UnityEngine.AudioSource soundGold;

    private GameManager gm;
    private PlayerModel player;

    /// <summary>
    /// Gate for every item handler: false while the buy or warning panel is open, so a second item
    /// click cannot overwrite currentItemIndex mid-purchase.
    /// </summary>
    private bool canOperate;
    /// <summary>
    /// Catalogue of Dictionary&lt;string,string&gt; entries keyed "title", "content" and "price";
    /// the list position is the item index used by InitBuyPanel and ActionBuyPanelBuy.
    /// </summary>
    private ArrayList arrayItemDetail;
    /// <summary>
    /// Index of the catalogue entry shown in the buy panel; set to -1 after a purchase or a close.
    /// </summary>
    private int currentItemIndex;

    void Awake()
    {
        // Player is read once here, so every handler below works on the same PlayerModel instance
        // that gm.SaveStorage later persists.
        gm = GameManager.Instance;
        player = gm.player;
        canOperate = true;

        // Entry order must stay fixed: the handlers and ActionBuyPanelBuy refer to entries by
        // position, from 0 for the rug to 39 for the barrier. Prices are strings and are parsed
        // with int.Parse at purchase time, so each must be a plain integer.
        arrayItemDetail = new ArrayList ();
        arrayItemDetail.Add (new Dictionary<string, string> () {
            {"title", "ShopRug"},
            {"content", "ShopRugDesc"},
            {"price", "10000"}
        });
        arrayItemDetail.Add (new Dictionary<string, string> () {
            {"title", "ShopFountain"},
            {"content", "ShopFountainDesc"},
            {"price", "20000"}
        });
        arrayItemDetail.Add (new Dictionary<string, string> () {
            {"title", "ShopReg"},
            {"content", "ShopRegDesc"},
            {"price", "5000"}
        });
        arrayItemDetail.Add (new Dictionary<string, string> () {
            {"title", "ShopChair1"},
            {"content", "ShopChair1Desc"},
            {"price", "500"}
        });
        arrayItemDetail.Add (new Dictionary<string, string> () {
            {"title", "ShopChair2"},
            {"content", "ShopChair2Desc"},
            {"price", "1000"}
        });
        arrayItemDetail.Add (new Dictionary<string, string> () {
            {"title", "ShopAngel"},
            {"content", "ShopAngelDesc"},
            {"price", "1000"}
        });
        arrayItemDetail.Add (new Dictionary<string, string> () {
            {"title", "ShopBirdhouse"},
            {"content", "ShopBirdhouse1Desc"},
            {"price", "500"}
        });
        arrayItemDetail.Add (new Dictionary<string, string> () {
            {"title", "ShopBirdhouse"},
            {"content", "ShopBirdhouse2Desc"},
            {"price", "1000"}
        });
        arrayItemDetail.Add (new Dictionary<string, string> () {
            {"title", "ShopLight1"},
            {"content", "ShopLight1Desc"},
            {"price", "1000"}
        });
        arrayItemDetail.Add (new Dictionary<string, string> () {
            {"title", "ShopLight2"},
            {"content", "ShopLight2Desc"},
            {"price", "2000"}
        });
        arrayItemDetail.Add (new Dictionary<string, string> () {
            {"title", "ShopWell1"},
            {"content", "ShopWell1Desc"},
            {"price", "5000"}
        });
        arrayItemDetail.Add (new Dictionary<string, string> () {
            {"title", "ShopWell2"},
            {"content", "ShopWell2Desc"},
            {"price", "10000"}
        });
        arrayItemDetail.Add (new Dictionary<string, string> () {
            {"title", "ShopFlowercar"},
            {"content", "ShopFlowercarDesc"},
            {"price", "5000"}
        });
        arrayItemDetail.Add (new Dictionary<string, string> () {
            {"title", "ShopNet1"},
            {"content", "ShopNet1Desc"},
            {"price", "1000"}
        });
        arrayItemDetail.Add (new Dictionary<string, string> () {
            {"title", "ShopNet2"},
            {"content", "ShopNet2Desc"},
            {"price", "5000"}
        });
        arrayItemDetail.Add (new Dictionary<string, string> () {
            {"title", "ShopQuchong"},
            {"content", "ShopQuchongDesc"},
            {"price", "1"}
        });
        arrayItemDetail.Add (new Dictionary<string, string> () {
            {"title", "ShopHuafei"},
            {"content", "ShopHuafeiDesc"},
            {"price", "5"}
        });
        arrayItemDetail.Add (new Dictionary<string, string> () {
            {"title", "ShopShengzhang"},
            {"content", "ShopShengzhangDesc"},
            {"price", "10"}
        });
        arrayItemDetail.Add (new Dictionary<string, string> () {
            {"title", "ShopPot"},
            {"content", "ShopPotDesc"},
            {"price", "100"}
        });
        arrayItemDetail.Add (new Dictionary<string, string> () {
            {"title", "ShopSoil1"},
            {"content", "ShopSoil1Desc"},
            {"price", "2000"}
        });
        arrayItemDetail.Add (new Dictionary<string, string> () {
            {"title", "ShopSoil2"},
            {"content", "ShopSoil2Desc"},
            {"price", "8000"}
        });
        arrayItemDetail.Add (new Dictionary<string, string> () {
            {"title", "ShopWater1"},
            {"content", "ShopWater1Desc"},
            {"price", "2000"}
        });
        arrayItemDetail.Add (new Dictionary<string, string> () {
            {"title", "ShopWater2"},
            {"content", "ShopWater2Desc"},
            {"price", "8000"}
        });
        // Entries 23 to 26 are the four seed boxes, one per value of totalSeedContainerCount from
        // 0 to 3, priced 100, 1000, 2000 and 5000.
        arrayItemDetail.Add (new Dictionary<string, string> () {
            {"title", "ShopSeedBox"},
            {"content", "ShopSeedBoxDesc"},
            {"price", "100"}
        });
        arrayItemDetail.Add (new Dictionary<string, string> () {
            {"title", "ShopSeedBox"},
            {"content", "ShopSeedBoxDesc"},
            {"price", "1000"}
        });
        arrayItemDetail.Add (new Dictionary<string, string> () {
            {"title", "ShopSeedBox"},
            {"content", "ShopSeedBoxDesc"},
            {"price", "2000"}
        });
        arrayItemDetail.Add (new Dictionary<string, string> () {
            {"title", "ShopSeedBox"},
            {"content", "ShopSeedBoxDesc"},
            {"price", "5000"}
        });
        arrayItemDetail.Add (new Dictionary<string, string> () {
            {"title", "ShopTable"},
            {"content", "ShopTableDesc"},
            {"price", "100"}
        });
        // Entries 28 to 36 are seeds; slot 1 uses 28 or 29, slot 2 uses 30 or 31, slot 3 uses 32
        // or 33, and slots 4 to 6 use 34, 35 and 36.
        arrayItemDetail.Add (new Dictionary<string, string> () {
            {"title", "ShopSeed"},
            {"content", "ShopSeed1Desc"},
            {"price", "5"}
        });
        arrayItemDetail.Add (new Dictionary<string, string> () {
            {"title", "ShopSeed"},
            {"content", "ShopSeed2Desc"},
            {"price", "10"}
        });
        arrayItemDetail.Add (new Dictionary<string, string> () {
            {"title", "ShopSeed"},
            {"content", "ShopSeed3Desc"},
            {"price", "30"}
        });
        arrayItemDetail.Add (new Dictionary<string, string> () {
            {"title", "ShopSeed"},
            {"content", "ShopSeed4Desc"},
            {"price", "60"}
        });
        arrayItemDetail.Add (new Dictionary<string, string> () {
            {"title", "ShopSeed"},
            {"content", "ShopSeed5Desc"},
            {"price", "200"}
        });
        arrayItemDetail.Add (new Dictionary<string, string> () {
            {"title", "ShopSeed"},
            {"content", "ShopSeed6Desc"},
            {"price", "500"}
        });
        arrayItemDetail.Add (new Dictionary<string, string> () {
            {"title", "ShopSeed"},
            {"content", "ShopSeed7Desc"},
            {"price", "800"}
        });
        arrayItemDetail.Add (new Dictionary<string, string> () {
            {"title", "ShopSeed"},
            {"content", "ShopSeed8Desc"},
            {"price", "1200"}
        });
        arrayItemDetail.Add (new Dictionary<string, string> () {
            {"title", "ShopSeed"},
            {"content", "ShopSeed9Desc"},
            {"price", "2500"}
        });
        // InitBuyPanel shows a "shop-dollar" icon instead of gold for entries 37 and 38, and
        // ActionBuyPanelBuy takes no gold and changes nothing for them.
        arrayItemDetail.Add (new Dictionary<string, string> () {
            {"title", "ShopMember"},
            {"content", "ShopMemberDesc"},
            {"price", "6"}
        });
        arrayItemDetail.Add (new Dictionary<string, string> () {
            {"title", "ShopCoin"},
            {"content", "ShopCoinDesc"},
            {"price", "6"}
        });
        // Entry 39 is the fence step that ActionBuyFence offers while fenceLevel is 0, before the
        // reg upgrade at entry 2.
        arrayItemDetail.Add (new Dictionary<string, string> () {
            {"title", "ShopBarrier"},
            {"content", "ShopBarrierDesc"},
            {"price", "2000"}
        });
    }

    void Start()
    {
        // Plays the AudioSource on this object only when the player's music setting is on.
        if (!player.isMusicOff) {
            this.GetComponent<AudioSource> ().Play ();
        }

        // Single-step items: level 0 hides the sold overlay, any other level shows it.
        if (player.rugLevel == 0) {
            goRugSold.SetActive (false);
        } else {
            goRugSold.SetActive (true);
        }
        if (player.fountainLevel == 0) {
            goFountainSold.SetActive (false);
        } else {
            goFountainSold.SetActive (true);
        }
        // Before the fence is bought the button shows the fence sprite from the shop atlas and no
        // overlay; afterwards it shows the reg sprite from the house atlas and the overlay follows
        // regLevel.
        if (player.fenceLevel == 0) {
            goRegSold.SetActive (false);
            goReg.GetComponent<UISprite> ().atlas = atlasShop;
            goReg.GetComponent<UISprite> ().spriteName = "shop-item-fence";
        } else {
            goReg.GetComponent<UISprite> ().atlas = atlasHouse;
            goReg.GetComponent<UISprite> ().spriteName = "house-reg-2";
            if (player.regLevel == 0) {
                goRegSold.SetActive (false);
            } else {
                goRegSold.SetActive (true);
            }
        }
        // Two-step items share a pattern: level 0 shows the first sprite, level 1 shows the
        // upgraded sprite with the overlay off, and level 2 or more keeps the upgraded sprite with
        // the overlay on.
        if (player.chairLevel == 0) {
            goChairSold.SetActive (false);
            goChair.GetComponent<UISprite>().spriteName = "house-chair-1";
        } else if (player.chairLevel == 1) {
            goChairSold.SetActive (false);
            goChair.GetComponent<UISprite>().spriteName = "house-chair-2";
        } else {
            goChairSold.SetActive (true);
            goChair.GetComponent<UISprite>().spriteName = "house-chair-2";
        }
        if (player.angelLevel == 0) {
            goAngelSold.SetActive (false);
        } else {
            goAngelSold.SetActive (true);
        }
        if (player.birdhouseLevel == 0) {
            goBirdhouseSold.SetActive (false);
            goBirdhouse.GetComponent<UISprite>().spriteName = "house-birdhouse-1";
        } else if (player.birdhouseLevel == 1) {
            goBirdhouseSold.SetActive (false);
            goBirdhouse.GetComponent<UISprite>().spriteName = "house-birdhouse-2";
        } else {
            goBirdhouseSold.SetActive (true);
            goBirdhouse.GetComponent<UISprite>().spriteName = "house-birdhouse-2";
        }
        if (player.lightLevel == 0) {
            goLightSold.SetActive (false);
            goLight.GetComponent<UISprite>().spriteName = "house-light-left-1";
        } else if (player.lightLevel == 1) {
            goLightSold.SetActive (false);
            goLight.GetComponent<UISprite>().spriteName = "house-light-left-2";
        } else {
            goLightSold.SetActive (true);
            goLight.GetComponent<UISprite>().spriteName = "house-light-left-2";
        }
        if (player.wellLevel == 0) {
            goWellSold.SetActive (false);
            goWell.GetComponent<UISprite>().spriteName = "house-well-1";
        } else if (player.wellLevel == 1) {
            goWellSold.SetActive (false);
            goWell.GetComponent<UISprite>().spriteName = "house-well-2";
        } else {
            goWellSold.SetActive (true);
            goWell.GetComponent<UISprite>().spriteName = "house-well-2";
        }
        if (player.flowercarLevel == 0) {
            goFlowercarSold.SetActive (false);
        } else {
            goFlowercarSold.SetActive (true);
        }
        if (player.netLevel == 0) {
            goNetSold.SetActive (false);
            goNet.GetComponent<UISprite>().spriteName = "ground-net-2-1";
        } else if (player.netLevel == 1) {
            goNetSold.SetActive (false);
            goNet.GetComponent<UISprite>().spriteName = "ground-net-3-1";
        } else {
            goNetSold.SetActive (true);
            goNet.GetComponent<UISprite>().spriteName = "ground-net-3-1";
        }
        // currentPotIndex is 0 to 5 (see the random pick in ActionBuyPanelBuy), giving sprite
        // names "pot1" to "pot6".
        goHuapen.GetComponent<UISprite>().spriteName = "pot" + (player.currentPotIndex+1);
        // Pots stop selling at 100 flowers in the ground, matching the check in ActionBuyPot.
        if (player.arrayFlowerInGround.Count < 100) {
            goHuapenSold.SetActive (false);
        } else {
            goHuapenSold.SetActive (true);
        }
        if (player.soilLevel == 0) {
            goEarthSold.SetActive (false);
            goEarth.GetComponent<UISprite>().spriteName = "ground-soil-active-2";
        } else if (player.soilLevel == 1) {
            goEarthSold.SetActive (false);
            goEarth.GetComponent<UISprite>().spriteName = "ground-soil-active-3";
        } else {
            goEarthSold.SetActive (true);
            goEarth.GetComponent<UISprite>().spriteName = "ground-soil-active-3";
        }
        if (player.waterLevel == 0) {
            goWaterSold.SetActive (false);
            goWater.GetComponent<UISprite>().spriteName = "ground-water-hand-2";
        } else if (player.waterLevel == 1) {
            goWaterSold.SetActive (false);
            goWater.GetComponent<UISprite>().spriteName = "ground-water-hand-3";
        } else {
            goWaterSold.SetActive (true);
            goWater.GetComponent<UISprite>().spriteName = "ground-water-hand-3";
        }
        // Tables stop selling at 10 flowers in the house, matching ActionBuyTable.
        if (player.arrayFlowerInHouse.Count < 10) {
            goTableSold.SetActive (false);
        } else {
            goTableSold.SetActive (true);
        }
        // Uses element 6 of the flower frame row for the slot's type and subtype as the sprite
        // name, so the player's stored type and subtype must be valid indices into
        // gm.arrayFrameFlower.
        goSeed1.GetComponent<UISprite>().spriteName = gm.arrayFrameFlower[player.currentSeed1Type][player.currentSeed1SubType][6];
        goSeed2.GetComponent<UISprite>().spriteName = gm.arrayFrameFlower[player.currentSeed2Type][player.currentSeed2SubType][6];
        goSeed3.GetComponent<UISprite>().spriteName = gm.arrayFrameFlower[player.currentSeed3Type][player.currentSeed3SubType][6];
        goSeed4.GetComponent<UISprite>().spriteName = gm.arrayFrameFlower[player.currentSeed4Type][player.currentSeed4SubType][6];
        goSeed5.GetComponent<UISprite>().spriteName = gm.arrayFrameFlower[player.currentSeed5Type][player.currentSeed5SubType][6];
        goSeed6.GetComponent<UISprite>().spriteName = gm.arrayFrameFlower[player.currentSeed6Type][player.currentSeed6SubType][6];
        // Four boxes is the maximum, matching the four seed box entries 23 to 26.
        if (player.totalSeedContainerCount < 4) {
            goSeedContainerSold.SetActive (false);
        } else {
            goSeedContainerSold.SetActive (true);
        }

        // Both panels start hidden, and canOperate was set true in Awake, so item clicks work from
        // the first frame.
        goWarningPanel.SetActive (false);
        goBuyPanel.SetActive (false);

        moneyboardLabel.text = player.totalGoldCount.ToString ();

        // Exit and the panel buttons are wired alongside the item buttons; only the item handlers
        // check canOperate.
        UIEventListener.Get (goExit).onClick = ActionExit;
        UIEventListener.Get (goBuyPanelBuy).onClick = ActionBuyPanelBuy;
        UIEventListener.Get (goBuyPanelClose).onClick = ActionBuyPanelClose;
        UIEventListener.Get (goWarningPanelClose).onClick = ActionWarningPanelClose;
        UIEventListener.Get (goRug).onClick = ActionBuyRug;
        UIEventListener.Get (goFountain).onClick = ActionBuyFountain;
        UIEventListener.Get (goReg).onClick = ActionBuyFence;
        UIEventListener.Get (goChair).onClick = ActionBuyChair;
        UIEventListener.Get (goAngel).onClick = ActionBuyAngel;
        UIEventListener.Get (goBirdhouse).onClick = ActionBuyBirdhouse;
        UIEventListener.Get (goLight).onClick = ActionBuyLight;
        UIEventListener.Get (goWell).onClick = ActionBuyWell;
        UIEventListener.Get (goFlowercar).onClick = ActionBuyFlowercar;
        UIEventListener.Get (goNet).onClick = ActionBuyNet;
        UIEventListener.Get (goQuchongji).onClick = ActionBuyQuchongji;
        UIEventListener.Get (goHuafei).onClick = ActionBuyHuafei;
        UIEventListener.Get (goShengzhangji).onClick = ActionBuyShengzhangji;
        UIEventListener.Get (goHuapen).onClick = ActionBuyPot;
        UIEventListener.Get (goEarth).onClick = ActionBuySoil;
        UIEventListener.Get (goWater).onClick = ActionBuyWater;
        UIEventListener.Get (goSeedContainer).onClick = ActionBuySeedbox;
        UIEventListener.Get (goTable).onClick = ActionBuyTable;
        UIEventListener.Get (goSeed1).onClick = ActionBuySeed1;
        UIEventListener.Get (goSeed2).onClick = ActionBuySeed2;
        UIEventListener.Get (goSeed3).onClick = ActionBuySeed3;
        UIEventListener.Get (goSeed4).onClick = ActionBuySeed4;
        UIEventListener.Get (goSeed5).onClick = ActionBuySeed5;
        UIEventListener.Get (goSeed6).onClick = ActionBuySeed6;

        // Button labels are localized here; buy panel titles and descriptions are localized each
        // time InitBuyPanel runs.
        goExit.GetComponentInChildren<UILabel>().text = Localization.Get ("ButtonExit");

        goBuyPanelBuy.GetComponentInChildren<UILabel> ().text = Localization.Get ("ButtonBuy");
    }

    void Update()
    {
    }

    /// <summary>
    /// Opens the buy panel for one catalogue entry and records which one, so ActionBuyPanelBuy
    /// knows what to apply when the player confirms.
    /// </summary>
    void InitBuyPanel(int index)
    {
        // Locks item clicks until ActionBuyPanelBuy or ActionBuyPanelClose sets canOperate back to
        // true.
        canOperate = false;
        goBuyPanel.SetActive (true);
        soundClick.Play ();
        currentItemIndex = index;

        // The panel shows the raw price string, so the displayed number is exactly what
        // ActionBuyPanelBuy will parse and deduct.
        Dictionary<string, string> item = arrayItemDetail [index] as Dictionary<string, string>;
        goBuyPanelMoney.text = item ["price"];
        goBuyPanelTitle.text = Localization.Get (item ["title"]);
        goBuyPanelContent.text = Localization.Get (item ["content"]);
        // Entries 37 and 38 get the dollar icon; every other entry shows the gold icon.
        if (index == 37 || index == 38) {
            goBuyPanelGold.GetComponent<UISprite> ().spriteName = "shop-dollar";
        } else {
            goBuyPanelGold.GetComponent<UISprite> ().spriteName = "gold1";
        }
    }

    /// <summary>
    /// Not gated by canOperate, so the player can leave for HouseScene even with a panel open.
    /// </summary>
    void ActionExit(GameObject button)
    {
        soundClick.Play ();
        SceneManager.LoadScene ("HouseScene");
    }

    /// <summary>
    /// Item handlers follow one pattern: ignore the click while a panel is open, then open the
    /// panel only if the player's level still has a step to buy.
    /// </summary>
    void ActionBuyRug(GameObject button)
    {
        if (!canOperate) {
            return;
        }
        if (player.rugLevel == 0) {
            InitBuyPanel (0);
        }
    }

    void ActionBuyFountain(GameObject button)
    {
        if (!canOperate) {
            return;
        }
        if (player.fountainLevel == 0) {
            InitBuyPanel (1);
        }
    }

    /// <summary>
    /// With fenceLevel 0 the click offers entry 39 (2000 gold); once bought, the same button offers
    /// entry 2 (5000 gold) while regLevel is 0, and does nothing after that.
    /// </summary>
    void ActionBuyFence(GameObject button)
    {
        if (!canOperate) {
            return;
        }
        if (player.fenceLevel == 0) {
            InitBuyPanel (39);
        } else if (player.regLevel == 0) {
            InitBuyPanel (2);
        }
    }

    /// <summary>
    /// Level 0 offers the first chair (entry 3, 500), level 1 the second (entry 4, 1000), and level
    /// 2 or higher opens nothing.
    /// </summary>
    void ActionBuyChair(GameObject button)
    {
        if (!canOperate) {
            return;
        }
        if (player.chairLevel == 0) {
            InitBuyPanel (3);
        } else if (player.chairLevel == 1) {
            InitBuyPanel (4);
        }
    }

    void ActionBuyAngel(GameObject button)
    {
        if (!canOperate) {
            return;
        }
        if (player.angelLevel == 0) {
            InitBuyPanel (5);
        }
    }

    void ActionBuyBirdhouse(GameObject button)
    {
        if (!canOperate) {
            return;
        }
        if (player.birdhouseLevel == 0) {
            InitBuyPanel (6);
        } else if (player.birdhouseLevel == 1) {
            InitBuyPanel (7);
        }
    }

    void ActionBuyLight(GameObject button)
    {
        if (!canOperate) {
            return;
        }
        if (player.lightLevel == 0) {
            InitBuyPanel (8);
        } else if (player.lightLevel == 1) {
            InitBuyPanel (9);
        }
    }

    void ActionBuyWell(GameObject button)
    {
        if (!canOperate) {
            return;
        }
        if (player.wellLevel == 0) {
            InitBuyPanel (10);
        } else if (player.wellLevel == 1) {
            InitBuyPanel (11);
        }
    }

    void ActionBuyFlowercar(GameObject button)
    {
        if (!canOperate) {
            return;
        }
        if (player.flowercarLevel == 0) {
            InitBuyPanel (12);
        }
    }

    void ActionBuyNet(GameObject button)
    {
        if (!canOperate) {
            return;
        }
        if (player.netLevel == 0) {
            InitBuyPanel (13);
        } else if (player.netLevel == 1) {
            InitBuyPanel (14);
        }
    }

    /// <summary>
    /// Consumables have no level check and can be bought on every click.
    /// </summary>
    void ActionBuyQuchongji(GameObject button)
    {
        if (!canOperate) {
            return;
        }
        InitBuyPanel (15);
    }

    void ActionBuyHuafei(GameObject button)
    {
        if (!canOperate) {
            return;
        }
        InitBuyPanel (16);
    }

    void ActionBuyShengzhangji(GameObject button)
    {
        if (!canOperate) {
            return;
        }
        InitBuyPanel (17);
    }

    /// <summary>
    /// A pot is offered only while fewer than 100 flowers are in the ground; each purchase adds one
    /// FlowerModel there.
    /// </summary>
    void ActionBuyPot(GameObject button)
    {
        if (!canOperate) {
            return;
        }
        if (player.arrayFlowerInGround.Count < 100) {
            InitBuyPanel (18);
        }
    }

    void ActionBuySoil(GameObject button)
    {
        if (!canOperate) {
            return;
        }
        if (player.soilLevel == 0) {
            InitBuyPanel (19);
        } else if (player.soilLevel == 1) {
            InitBuyPanel (20);
        }
    }

    void ActionBuyWater(GameObject button)
    {
        if (!canOperate) {
            return;
        }
        if (player.waterLevel == 0) {
            InitBuyPanel (21);
        } else if (player.waterLevel == 1) {
            InitBuyPanel (22);
        }
    }

    /// <summary>
    /// The offered box depends on how many boxes are owned: 0 gives entry 23 (100), 3 gives entry
    /// 26 (5000), and 4 or more opens nothing.
    /// </summary>
    void ActionBuySeedbox(GameObject button)
    {
        if (!canOperate) {
            return;
        }
        if (player.totalSeedContainerCount == 0) {
            InitBuyPanel (23);
        } else if (player.totalSeedContainerCount == 1) {
            InitBuyPanel (24);
        } else if (player.totalSeedContainerCount == 2) {
            InitBuyPanel (25);
        } else if (player.totalSeedContainerCount == 3) {
            InitBuyPanel (26);
        }
    }

    void ActionBuyTable(GameObject button)
    {
        if (!canOperate) {
            return;
        }
        if (player.arrayFlowerInHouse.Count < 10) {
            InitBuyPanel (27);
        }
    }

    /// <summary>
    /// The seed box room check comes first; if it fails the warning panel opens and no price is
    /// shown. Slot 1 only maps types 0 and 1 to entries 28 and 29, so any other type opens nothing.
    /// </summary>
    void ActionBuySeed1(GameObject button)
    {
        if (!canOperate) {
            return;
        }
        if (canBuySeed(player.currentSeed1Type, player.currentSeed1SubType)) {
            if (player.currentSeed1Type == 0) {
                InitBuyPanel (28);
            } else if (player.currentSeed1Type == 1) {
                InitBuyPanel (29);
            }
        } else {
            // Locks item clicks like the buy panel does; ActionWarningPanelClose releases the
            // lock.
            canOperate = false;
            goWarningPanel.SetActive(true);
            goWarningPanelLabel.text = Localization.Get("LibraryNeedMoreBox");
        }
    }

    void ActionBuySeed2(GameObject button)
    {
        if (!canOperate) {
            return;
        }
        if (canBuySeed(player.currentSeed2Type, player.currentSeed2SubType)) {
            if (player.currentSeed2Type == 2) {
                InitBuyPanel (30);
            } else if (player.currentSeed2Type == 3) {
                InitBuyPanel (31);
            }
        } else {
            canOperate = false;
            goWarningPanel.SetActive(true);
            goWarningPanelLabel.text = Localization.Get("LibraryNeedMoreBox");
        }
    }

    void ActionBuySeed3(GameObject button)
    {
        if (!canOperate) {
            return;
        }
        if (canBuySeed(player.currentSeed3Type, player.currentSeed3SubType)) {
            if (player.currentSeed3Type == 4) {
                InitBuyPanel (32);
            } else if (player.currentSeed3Type == 5) {
                InitBuyPanel (33);
            }
        } else {
            canOperate = false;
            goWarningPanel.SetActive(true);
            goWarningPanelLabel.text = Localization.Get("LibraryNeedMoreBox");
        }
    }

    void ActionBuySeed4(GameObject button)
    {
        if (!canOperate) {
            return;
        }
        if (canBuySeed(player.currentSeed4Type, player.currentSeed4SubType)) {
            // Slots 4 to 6 accept a single type each (6, 7 and 8); with any other stored type the
            // room check passes but no panel opens.
            if (player.currentSeed4Type == 6) {
                InitBuyPanel (34);
            }
        } else {
            canOperate = false;
            goWarningPanel.SetActive(true);
            goWarningPanelLabel.text = Localization.Get("LibraryNeedMoreBox");
        }
    }

    void ActionBuySeed5(GameObject button)
    {
        if (!canOperate) {
            return;
        }
        if (canBuySeed(player.currentSeed5Type, player.currentSeed5SubType)) {
            if (player.currentSeed5Type == 7) {
                InitBuyPanel (35);
            }
        } else {
            canOperate = false;
            goWarningPanel.SetActive(true);
            goWarningPanelLabel.text = Localization.Get("LibraryNeedMoreBox");
        }
    }

    void ActionBuySeed6(GameObject button)
    {
        if (!canOperate) {
            return;
        }
        if (canBuySeed (player.currentSeed6Type, player.currentSeed6SubType)) {
            if (player.currentSeed6Type == 8) {
                InitBuyPanel (36);
            }
        } else {
            canOperate = false;
            goWarningPanel.SetActive(true);
            goWarningPanelLabel.text = Localization.Get("LibraryNeedMoreBox");
        }
    }

    /// <summary>
    /// Decides whether a seed of this type and subtype fits in the seed box. A matching entry
    /// that still holds seeds always allows the purchase, because the seed can join that entry.
    /// Otherwise the number of entries holding seeds must stay below 12 plus 5 per bought seed box.
    /// With 2 boxes the limit is 12 + 5 * 2 = 22 occupied entries, so a 23rd distinct seed is
    /// refused.
    /// </summary>
    bool canBuySeed(int type, int subType)
    {
        int seedTypeCount = 0;
        for (int i = 0; i < player.arraySeedInGround.Count; i++) {
            SeedModel item = player.arraySeedInGround [i];
            // An emptied entry of the same kind is not joined by buyASeed, so it does not count
            // as a match.
            if (item.flowerType == type && item.flowerSubType == subType && item.seedCount > 0) {
                return true;
            }
            if (item.seedCount > 0) {
                seedTypeCount++;
            }
        }
        // Worked example at the maximum of 4 boxes: 12 + 5 * 4 = 32 occupied entries allowed,
        // which equals the 32 positions that buyASeed tracks.
        if (seedTypeCount < 12 + 5 * player.totalSeedContainerCount) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// On success this also deducts the gold, updates the label and plays the change animation, so
    /// it must be called only once per confirmed purchase. With 1200 gold and a price of 1000 it
    /// returns true and leaves 200; with 800 gold it returns false and leaves the gold untouched.
    /// </summary>
    bool canConsumeGold(int goldcount)
    {
        bool result = false;
        if (player.totalGoldCount >= goldcount) {
            soundGold.Play ();
            player.totalGoldCount -= goldcount;
            moneyboardLabel.text = player.totalGoldCount.ToString ();
            // Restarts the "ground_moneyboard_change" state on the label's Animator, which must
            // exist on the label object.
            moneyboardLabel.GetComponent<Animator> ().Play ("ground_moneyboard_change");
            result = true;
        } else {
            // Failure opens the warning panel and relocks item clicks after ActionBuyPanelBuy
            // unlocked them.
            goWarningPanel.SetActive(true);
            goWarningPanelLabel.text = Localization.Get("ShopNeedMoreGold");
            canOperate = false;
        }
        return result;
    }

    /// <summary>
    /// Adds one bought seed to the player's seed list, either by adding 1 to an existing non-empty
    /// entry of the same type and subtype or by appending seedData with a free container position.
    /// The caller builds seedData with seedCount 1, and canBuySeed has already checked that there
    /// is room.
    /// </summary>
    void buyASeed(SeedModel seedData)
    {
        // Find the same seed in the box
        for (int i = 0; i < player.arraySeedInGround.Count; i++) {
            SeedModel item = player.arraySeedInGround [i];
            if (item.flowerType == seedData.flowerType && item.flowerSubType == seedData.flowerSubType && item.seedCount > 0) {
                // The entry is changed in place inside player.arraySeedInGround, so the seed count
                // is stored once gm.SaveStorage runs.
                item.seedCount++;
                return;
            }
        }
        // Find an empty cell to store
        bool[] containerPositionCheck = new bool[32];
        for (int i = 0; i < containerPositionCheck.Length; i++) {
            containerPositionCheck [i] = false;
        }
        foreach (SeedModel item in player.arraySeedInGround) {
            // Only positions held by non-empty entries are marked as taken, so emptied entries free
            // up their position.
            if (item.containerPosition < containerPositionCheck.Length && item.seedCount > 0) {
                containerPositionCheck [item.containerPosition] = true;
            }
        }
        // Takes the lowest free position; if entries occupy positions 0, 1 and 3, the new seed
        // gets position 2.
        for (int i = 0; i < containerPositionCheck.Length; i++) {
            if (!containerPositionCheck [i]) {
                seedData.containerPosition = i;
                break;
            }
        }
        // The new entry is appended even if an emptied entry of the same kind is still in the
        // list, so several entries with one type and subtype can exist.
        player.arraySeedInGround.Add (seedData);
    }

    /// <summary>
    /// Applies the purchase for currentItemIndex: gold is checked and deducted first, and only if
    /// that succeeds does the player model change and get saved.
    /// </summary>
    void ActionBuyPanelBuy(GameObject button)
    {
        // Unlocks before the gold check, because canConsumeGold sets canOperate back to false when
        // it opens the warning panel.
        canOperate = true;
        soundClick.Play ();
        goBuyPanel.SetActive (false);

        // Entries 37 and 38 skip the gold check and the model update, and only reach the reset
        // below.
        if (currentItemIndex == 37 || currentItemIndex == 38) {
        } else {
            Dictionary<string, string> item = arrayItemDetail [currentItemIndex] as Dictionary<string, string>;
            string price = item ["price"];
            // int.Parse throws on a price that is not a plain integer, so every catalogue price
            // must stay numeric.
            if (canConsumeGold (int.Parse (price))) {
                if (currentItemIndex == 0) {
                    player.rugLevel = 1;
                    goRugSold.SetActive (true);
                } else if (currentItemIndex == 1) {
                    player.fountainLevel = 1;
                    goFountainSold.SetActive (true);
                } else if (currentItemIndex == 2) {
                    player.regLevel = 1;
                    goRegSold.SetActive (true);
                    goReg.GetComponent<UISprite>().atlas = atlasHouse;
                    goReg.GetComponent<UISprite>().spriteName = "house-reg-2";
                } else if (currentItemIndex == 3) {
                    player.chairLevel = 1;
                    goChair.GetComponent<UISprite>().spriteName = "house-chair-2";
                } else if (currentItemIndex == 4) {
                    player.chairLevel = 2;
                    goChairSold.SetActive (true);
                } else if (currentItemIndex == 5) {
                    player.angelLevel = 1;
                    goAngelSold.SetActive (true);
                } else if (currentItemIndex == 6) {
                    player.birdhouseLevel = 1;
                    goBirdhouse.GetComponent<UISprite>().spriteName = "house-birdhouse-2";
                } else if (currentItemIndex == 7) {
                    player.birdhouseLevel = 2;
                    goBirdhouseSold.SetActive (true);
                } else if (currentItemIndex == 8) {
                    player.lightLevel = 1;
                    goLight.GetComponent<UISprite>().spriteName = "house-light-left-2";
                } else if (currentItemIndex == 9) {
                    player.lightLevel = 2;
                    goLightSold.SetActive (true);
                } else if (currentItemIndex == 10) {
                    player.wellLevel = 1;
                    goWell.GetComponent<UISprite>().spriteName = "house-well-2";
                } else if (currentItemIndex == 11) {
                    player.wellLevel = 2;
                    goWellSold.SetActive (true);
                } else if (currentItemIndex == 12) {
                    player.flowercarLevel = 1;
                    goFlowercarSold.SetActive (true);
                } else if (currentItemIndex == 13) {
                    player.netLevel = 1;
                    goNet.GetComponent<UISprite>().spriteName = "ground-net-3-1";
                } else if (currentItemIndex == 14) {
                    player.netLevel = 2;
                    goNetSold.SetActive (true);
                } else if (currentItemIndex == 15) {
                    player.quchongCount++;
                } else if (currentItemIndex == 16) {
                    player.huafeiCount++;
                } else if (currentItemIndex == 17) {
                    player.shengzhangCount++;
                } else if (currentItemIndex == 18) {
                    // The new flower uses the pot currently on show, then a new pot for the next
                    // purchase is drawn from 0 to 5 (Random.Range with ints excludes the upper
                    // bound).
                    FlowerModel flower = new FlowerModel ();
                    flower.potId = player.currentPotIndex;
                    player.arrayFlowerInGround.Add (flower);
                    player.currentPotIndex = Random.Range (0, 6);
                    goHuapen.GetComponent<UISprite>().spriteName = "pot" + (player.currentPotIndex + 1);
                    // The overlay appears as the 100th flower is added, so the button stops
                    // offering pots right after that purchase.
                    goHuapenSold.SetActive (player.arrayFlowerInGround.Count >= 100);
                } else if (currentItemIndex == 19) {
                    player.soilLevel = 1;
                    goEarth.GetComponent<UISprite>().spriteName = "ground-soil-active-3";
                } else if (currentItemIndex == 20) {
                    player.soilLevel = 2;
                    goEarthSold.SetActive (true);
                } else if (currentItemIndex == 21) {
                    player.waterLevel = 1;
                    goWater.GetComponent<UISprite>().spriteName = "ground-water-hand-3";
                } else if (currentItemIndex == 22) {
                    player.waterLevel = 2;
                    goWaterSold.SetActive (true);
                } else if (currentItemIndex == 23 || currentItemIndex == 24 || currentItemIndex == 25) {
                    // Buying boxes 1 to 3 only raises the count; the fourth box also shows the
                    // sold overlay, as ActionBuySeedbox offers nothing at 4.
                    player.totalSeedContainerCount++;
                } else if (currentItemIndex == 26) {
                    player.totalSeedContainerCount++;
                    goSeedContainerSold.SetActive (true);
                } else if (currentItemIndex == 27) {
                    FlowerSaleModel flower = new FlowerSaleModel ();
                    // The table id is the list count before adding, so the first table gets 0 and
                    // the tenth gets 9.
                    flower.tableId = player.arrayFlowerInHouse.Count;
                    player.arrayFlowerInHouse.Add (flower);
                    if (player.arrayFlowerInHouse.Count < 10) {
                        goTableSold.SetActive (false);
                    } else {
                        goTableSold.SetActive (true);
                    }
                } else if (currentItemIndex == 28 || currentItemIndex == 29) {
                    // The bought seed copies the slot's current type and subtype, and buyASeed
                    // merges or stores it; the slot then draws a new offer so the next purchase
                    // may differ.
                    SeedModel seed = new SeedModel ();
                    seed.flowerType = player.currentSeed1Type;
                    seed.flowerSubType = player.currentSeed1SubType;
                    seed.seedCount = 1;
                    buyASeed (seed);
                    // Slot 1 redraws type 0 or 1 and always subtype 0.
                    player.currentSeed1Type = Random.Range (0, 2);
                    player.currentSeed1SubType = 0;
                    goSeed1.GetComponent<UISprite>().spriteName = gm.arrayFrameFlower[player.currentSeed1Type][player.currentSeed1SubType][6];
                } else if (currentItemIndex == 30 || currentItemIndex == 31) {
                    SeedModel seed = new SeedModel ();
                    seed.flowerType = player.currentSeed2Type;
                    seed.flowerSubType = player.currentSeed2SubType;
                    seed.seedCount = 1;
                    buyASeed (seed);
                    // Slot 2 redraws type 2 or 3; type 2 gets subtype 0 to 1 and type 3 gets 0 to
                    // 2. Slot 3 below works the same way over types 4 and 5.
                    player.currentSeed2Type = Random.Range (0, 2) + 2;
                    if (player.currentSeed2Type == 2) {
                        player.currentSeed2SubType = Random.Range (0, 2);
                    } else {
                        player.currentSeed2SubType = Random.Range (0, 3);
                    }
                    goSeed2.GetComponent<UISprite>().spriteName = gm.arrayFrameFlower[player.currentSeed2Type][player.currentSeed2SubType][6];
                } else if (currentItemIndex == 32 || currentItemIndex == 33) {
                    SeedModel seed = new SeedModel ();
                    seed.flowerType = player.currentSeed3Type;
                    seed.flowerSubType = player.currentSeed3SubType;
                    seed.seedCount = 1;
                    buyASeed (seed);
                    player.currentSeed3Type = Random.Range (0, 2) + 4;
                    if (player.currentSeed3Type == 4) {
                        player.currentSeed3SubType = Random.Range (0, 4);
                    } else {
                        player.currentSeed3SubType = Random.Range (0, 5);
                    }
                    goSeed3.GetComponent<UISprite>().spriteName = gm.arrayFrameFlower[player.currentSeed3Type][player.currentSeed3SubType][6];
                } else if (currentItemIndex == 34) {
                    SeedModel seed = new SeedModel ();
                    seed.flowerType = player.currentSeed4Type;
                    seed.flowerSubType = player.currentSeed4SubType;
                    seed.seedCount = 1;
                    buyASeed (seed);
                    // Slots 4 to 6 keep a fixed type and only redraw the subtype.
                    player.currentSeed4Type = 6;
                    player.currentSeed4SubType = Random.Range (0, 4);
                    goSeed4.GetComponent<UISprite>().spriteName = gm.arrayFrameFlower[player.currentSeed4Type][player.currentSeed4SubType][6];
                } else if (currentItemIndex == 35) {
                    SeedModel seed = new SeedModel ();
                    seed.flowerType = player.currentSeed5Type;
                    seed.flowerSubType = player.currentSeed5SubType;
                    seed.seedCount = 1;
                    buyASeed (seed);
                    player.currentSeed5Type = 7;
                    player.currentSeed5SubType = Random.Range (0, 5);
                    goSeed5.GetComponent<UISprite>().spriteName = gm.arrayFrameFlower[player.currentSeed5Type][player.currentSeed5SubType][6];
                } else if (currentItemIndex == 36) {
                    SeedModel seed = new SeedModel ();
                    seed.flowerType = player.currentSeed6Type;
                    seed.flowerSubType = player.currentSeed6SubType;
                    seed.seedCount = 1;
                    buyASeed (seed);
                    player.currentSeed6Type = 8;
                    player.currentSeed6SubType = Random.Range (0, 4);
                    goSeed6.GetComponent<UISprite>().spriteName = gm.arrayFrameFlower[player.currentSeed6Type][player.currentSeed6SubType][6];
                } else if (currentItemIndex == 39) {
                    // Buying the fence swaps the button to the reg sprite and keeps the overlay
                    // hidden, so the next click offers entry 2.
                    player.fenceLevel = 1;
                    goReg.GetComponent<UISprite>().atlas = atlasHouse;
                    goReg.GetComponent<UISprite>().spriteName = "house-reg-2";
                    goRegSold.SetActive(false);
                }
                // Saving runs only after a successful gold deduction, so refused purchases leave
                // the stored data unchanged.
                gm.SaveStorage ();
            }
        }
        // Cleared whether or not the purchase succeeded, so a stale index cannot be applied by a
        // later confirm.
        currentItemIndex = -1;
    }

    /// <summary>
    /// Cancels without deducting gold; clears the index and unlocks item clicks.
    /// </summary>
    void ActionBuyPanelClose(GameObject button)
    {
        canOperate = true;
        soundClick.Play ();
        currentItemIndex = -1;
        goBuyPanel.SetActive (false);
    }

    /// <summary>
    /// Clears the message text and unlocks item clicks; this is the only place the lock set by a
    /// refused purchase or a full seed box is released.
    /// </summary>
    void ActionWarningPanelClose(GameObject button)
    {
        soundClick.Play ();
        goWarningPanel.SetActive (false);
        goWarningPanelLabel.text = string.Empty;
        canOperate = true;
    }
}
