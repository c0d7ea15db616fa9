/*
 * Runs the house scene. Start reads the player's saved upgrade levels and shows the matching
 * decorations, fills the ten flower sale tables from player.arrayFlowerInHouse, and starts three
 * timed loops: buyers walking in, background sound, and flies appearing. Buyers are handed a table
 * id, drawn in advance into arrayBuyerIndex, and PaidAFlower turns a sale into gold. Tapping the
 * net arms it, and the next background tap swings it: AnimationNetFallDecision may catch one fly
 * for gold, and AnimationNetFallFinish disarms the net. Each gold gain is added to
 * player.totalGoldCount and saved at once, while the money label only catches up after the coin
 * animation delay.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class HouseScene : MonoBehaviour
{
    public GameObject goLeftLight1 = null;
    public GameObject goRightLight1 = null;
    public GameObject goLeftLight2 = null;
    public GameObject goRightLight2 = null;
    public GameObject goAngel = null;
    public GameObject goBirdhouse1 = null;
    public GameObject goBirdhouse2 = null;
    public GameObject goBird1 = null;
    public GameObject goBird2 = null;
    public GameObject goChair1 = null;
    public GameObject goChair2 = null;
    public GameObject goReg1 = null;
    public GameObject goReg2 = null;
    public GameObject goRug = null;
    public GameObject goFountain = null;
    public GameObject goFountainEffectLeft = null;
    public GameObject goFountainEffectRight = null;
    public GameObject goWell1 = null;
    public GameObject goWell2 = null;
    public GameObject goFlowercar = null;
    public GameObject goFence = null;

    /// <summary>
    /// Shows player.totalGoldCount. It is written in Start and then only by GoldPanelAdd, so it can
    /// lag behind the saved total while coin animations play.
    /// </summary>
    public UILabel moneyboardLabel = null;
    /// <summary>
    /// The ten sale tables. Start gathers them into arraySaleTableNode in this order, so a
    /// FlowerSaleModel.tableId of 0 to 9 selects the table with the same number.
    /// </summary>
    public GameObject goFlowerSaleTable0 = null;
    public GameObject goFlowerSaleTable1 = null;
    public GameObject goFlowerSaleTable2 = null;
    public GameObject goFlowerSaleTable3 = null;
    public GameObject goFlowerSaleTable4 = null;
    public GameObject goFlowerSaleTable5 = null;
    public GameObject goFlowerSaleTable6 = null;
    public GameObject goFlowerSaleTable7 = null;
    public GameObject goFlowerSaleTable8 = null;
    public GameObject goFlowerSaleTable9 = null;

    public GameObject buttonNursery = null;
    public GameObject buttonShop = null;

    /// <summary>
    /// The obstacle objects are paired by index with the sale tables and are shown or hidden
    /// together with them in Start.
    /// </summary>
    public GameObject goObstacleTable0 = null;
    public GameObject goObstacleTable1 = null;
    public GameObject goObstacleTable2 = null;
    public GameObject goObstacleTable3 = null;
    public GameObject goObstacleTable4 = null;
    public GameObject goObstacleTable5 = null;
    public GameObject goObstacleTable6 = null;
    public GameObject goObstacleTable7 = null;
    public GameObject goObstacleTable8 = null;
    public GameObject goObstacleTable9 = null;

    public GameObject goObstacleFountain = null;
    public GameObject goObstacleRug = null;

    public GameObject goBuyer = null;
    public GameObject goGoldNode = null;
    public GameObject goFlyPanel = null;
    public GameObject goFlyNode = null;

    public GameObject spriteNet = null;
    public GameObject spriteNetHand = null;
    /// <summary>
    /// World position of the net hand as it was in Start. InitNetView(false) moves spriteNet back
    /// here when the net is disarmed.
    /// </summary>
    private Vector3 spriteNetHandPos;
    /// <summary>
    /// True between a tap on the net and the end of a swing. AnimationNetFall does nothing while it
    /// is false.
    /// </summary>
    private bool spriteNetActive = false;
    public GameObject effectNet = null;

    public GameObject mainCamera;

    public GameObject TextureBackground;

    public AudioSource asBackground = null;
    public AudioSource asManyPeople = null;
    public AudioSource asGold = null;
    public AudioSource asClick = null;
    public AudioSource asFlyGold = null;

    private GameManager gm;
    private PlayerModel player;

    /// <summary>
    /// Sale table objects indexed by tableId, filled once in Start and read by PaidAFlower.
    /// </summary>
    private ArrayList arraySaleTableNode;
    private ArrayList arrayObstacleTableNode;

    /// <summary>
    /// Live buyer objects. FinishABuyer removes them, and the pause handlers and PlayEffectRandom
    /// iterate or count this list.
    /// </summary>
    private ArrayList arrayBuyer;
    /// <summary>
    /// Buyers created by EmitABuyer. Replacement buyers from ReemitABuyer are not counted here, so
    /// it stops growing once it reaches player.getBuyerCount().
    /// </summary>
    private int emitBuyerCount;
    /// <summary>
    /// Position of the next buyer in arrayBuyerIndex. Both emit coroutines advance it by one per
    /// buyer.
    /// </summary>
    private int buyerIndex = 0;
    /// <summary>
    /// Number of slots in arrayBuyerIndex. It stays 0 when no table has a flower.
    /// </summary>
    private int buyerCount = 0;
    /// <summary>
    /// Maps the n-th buyer to the table id it will buy from, or -1 for a buyer who buys nothing.
    /// </summary>
    private int[] arrayBuyerIndex;

    /// <summary>
    /// Live fly objects, used for catch tests and for pausing their animations.
    /// </summary>
    private ArrayList arrayFlyNode;

    /// <summary>
    /// Fetches the shared GameManager and player model in Awake, so Start and the coroutines can
    /// rely on gm and player being set.
    /// </summary>
    void Awake () {
        gm = GameManager.Instance;
        player = gm.player;
        emitBuyerCount = 0;
    }

    /// <summary>
    /// Binds the buttons, shows scenery for each upgrade level, lays out the sale tables, plans
    /// which buyers buy, and starts the buyer, sound and fly loops.
    /// </summary>
    void Start ()
    {
        UIEventListener.Get (buttonNursery).onClick = ActionNursery;
        UIEventListener.Get (buttonShop).onClick = ActionShop;

        UIEventListener.Get (goBirdhouse1).onClick = ActionBird1;
        UIEventListener.Get (goBirdhouse2).onClick = ActionBird2;

        // Light level 1 shows the first pair of lights and level 2 shows the second pair. Any
        // other value, 0 included, hides all four.
        if (player.lightLevel == 1) {
            goLeftLight1.SetActive (true);
            goRightLight1.SetActive (true);
            goLeftLight2.SetActive (false);
            goRightLight2.SetActive (false);
        } else if (player.lightLevel == 2) {
            goLeftLight1.SetActive (false);
            goRightLight1.SetActive (false);
            goLeftLight2.SetActive (true);
            goRightLight2.SetActive (true);
        } else {
            goLeftLight1.SetActive (false);
            goRightLight1.SetActive (false);
            goLeftLight2.SetActive (false);
            goRightLight2.SetActive (false);
        }

        if (player.angelLevel == 0) {
            goAngel.SetActive (false);
        } else {
            goAngel.SetActive (true);
        }

        if (player.birdhouseLevel == 1) {
            goBirdhouse1.SetActive (true);
            goBirdhouse2.SetActive (false);
        } else if (player.birdhouseLevel == 2) {
            goBirdhouse1.SetActive (true);
            goBirdhouse2.SetActive (true);
        } else {
            goBirdhouse1.SetActive (false);
            goBirdhouse2.SetActive (false);
        }

        // The birds start hidden. ActionBird1 and ActionBird2 reveal them when their birdhouse is
        // tapped.
        goBird1.SetActive (false);
        goBird2.SetActive (false);

        if (player.chairLevel == 1) {
            goChair1.SetActive (true);
            goChair2.SetActive (false);
        } else if (player.chairLevel == 2) {
            goChair1.SetActive (true);
            goChair2.SetActive (true);
        } else {
            goChair1.SetActive (false);
            goChair2.SetActive (false);
        }

        // Unlike the other items, reg shows one of two objects at every level: goReg1 at level 0
        // and goReg2 above it.
        if (player.regLevel == 0) {
            goReg1.SetActive (true);
            goReg2.SetActive (false);
        } else {
            goReg1.SetActive (false);
            goReg2.SetActive (true);
        }

        // The rug and fountain switch their obstacle objects together with their visuals, so the
        // obstacle exists only while the item is shown.
        if (player.rugLevel == 0) {
            goRug.SetActive (false);
            goObstacleRug.SetActive (false);
        } else {
            goRug.SetActive (true);
            goObstacleRug.SetActive (true);
        }

        if (player.fountainLevel == 0) {
            goFountain.SetActive (false);
            goObstacleFountain.SetActive (false);

            goFountainEffectLeft.SetActive(false);
            goFountainEffectRight.SetActive(false);

        } else {
            goFountain.SetActive (true);
            goObstacleFountain.SetActive (true);

            goFountainEffectLeft.SetActive(true);
            goFountainEffectRight.SetActive(true);
        }

        if (player.wellLevel == 1) {
            goWell1.SetActive (true);
            goWell2.SetActive (false);
        } else if (player.wellLevel == 2) {
            goWell1.SetActive (false);
            goWell2.SetActive (true);
        } else {
            goWell1.SetActive (false);
            goWell2.SetActive (false);
        }

        if (player.flowercarLevel == 0) {
            goFlowercar.SetActive (false);
        } else {
            goFlowercar.SetActive (true);
        }

        if (player.fenceLevel == 0) {
            goFence.GetComponent<UISprite>().spriteName = "house-fence-1";
        } else {
            goFence.GetComponent<UISprite>().spriteName = "house-fence-2";
        }

        // Net level 0 and 1 pick the first and second sprite sets. Every higher level uses the
        // third, the same split AnimationNetFall and AnimationNetFallDecision use.
        if (player.netLevel == 0) {
            spriteNet.GetComponent<UISprite>().spriteName = "ground-net-1-1";
        } else if (player.netLevel == 1) {
            spriteNet.GetComponent<UISprite>().spriteName = "ground-net-2-1";
        } else {
            spriteNet.GetComponent<UISprite>().spriteName = "ground-net-3-1";
        }
        UIEventListener.Get (spriteNet).onClick = ActionNet;
        // The hand's starting position has to be recorded before the hand is hidden, because
        // InitNetView(false) restores spriteNet to it.
        spriteNetHandPos = spriteNetHand.transform.position;
        spriteNetHand.SetActive (false);
        spriteNetActive = false;
        // Background taps drive the net swing. AnimationNetFall ignores them unless the net was
        // armed first.
        UIEventListener.Get(TextureBackground).onClick = this.AnimationNetFall;

        moneyboardLabel.text = player.totalGoldCount.ToString();

        arraySaleTableNode = new ArrayList();
        arraySaleTableNode.Add(goFlowerSaleTable0);
        arraySaleTableNode.Add(goFlowerSaleTable1);
        arraySaleTableNode.Add(goFlowerSaleTable2);
        arraySaleTableNode.Add(goFlowerSaleTable3);
        arraySaleTableNode.Add(goFlowerSaleTable4);
        arraySaleTableNode.Add(goFlowerSaleTable5);
        arraySaleTableNode.Add(goFlowerSaleTable6);
        arraySaleTableNode.Add(goFlowerSaleTable7);
        arraySaleTableNode.Add(goFlowerSaleTable8);
        arraySaleTableNode.Add(goFlowerSaleTable9);

        arrayObstacleTableNode = new ArrayList();
        arrayObstacleTableNode.Add(goObstacleTable0);
        arrayObstacleTableNode.Add(goObstacleTable1);
        arrayObstacleTableNode.Add(goObstacleTable2);
        arrayObstacleTableNode.Add(goObstacleTable3);
        arrayObstacleTableNode.Add(goObstacleTable4);
        arrayObstacleTableNode.Add(goObstacleTable5);
        arrayObstacleTableNode.Add(goObstacleTable6);
        arrayObstacleTableNode.Add(goObstacleTable7);
        arrayObstacleTableNode.Add(goObstacleTable8);
        arrayObstacleTableNode.Add(goObstacleTable9);

        ArrayList arraySaleTableHavingFlower = new ArrayList();
        buyerIndex = 0;
        buyerCount = 0;

        // All tables and obstacles are hidden first, so only those with an entry in
        // arrayFlowerInHouse become visible below.
        for (int i = 0; i < arraySaleTableNode.Count; i++) {
            GameObject goTable = arraySaleTableNode[i] as GameObject;
            goTable.SetActive(false);

            GameObject goObstacleTable = arrayObstacleTableNode[i] as GameObject;
            goObstacleTable.SetActive(false);
        }

        // tableId indexes the ten-entry lists directly, so it must be 0 to 9 or the lookup throws.
        // Two entries with the same tableId share one table, and the later InitView call wins.
        foreach (FlowerSaleModel data in player.arrayFlowerInHouse) {
            int tableId = data.tableId;

            GameObject goSaleTable = arraySaleTableNode[tableId] as GameObject;
            goSaleTable.SetActive(true);
            goSaleTable.GetComponent<FlowerSaleNode>().InitView(data);

            GameObject goObstacleTable = arrayObstacleTableNode[tableId] as GameObject;
            goObstacleTable.SetActive(true);

            if (data.isHaveFlower) {
                arraySaleTableHavingFlower.Add(data.tableId);
            }
        }

        // The plan has 25 slots plus 5 per table with a flower. For example, 3 such tables give 25
        // + 15 = 40 slots.
        if (arraySaleTableHavingFlower.Count > 0) {
            buyerCount = 25 + 5 * arraySaleTableHavingFlower.Count;
        }
        arrayBuyerIndex = new int[buyerCount];
        ArrayList arrayIndex = new ArrayList();
        // Every slot starts at -1, which stands for a buyer who buys nothing, and arrayIndex lists
        // the slots still free.
        for (int i = 0; i < buyerCount; i++) {
            arrayIndex.Add(i);
            arrayBuyerIndex[i] = -1;
        }
        // Each table with a flower gets a different random slot, because a chosen slot is removed
        // from arrayIndex. With 3 tables and 40 slots, three random buyers among the first 40
        // carry a table id.
        for (int i = 0; i < arraySaleTableHavingFlower.Count; i++) {
            int randomIndex = Random.Range(0, arrayIndex.Count);
            int index = (int)arrayIndex[randomIndex];
            arrayBuyerIndex[index] = (int)arraySaleTableHavingFlower[i];

            arrayIndex.RemoveAt(randomIndex);
        }

        // arrayBuyer must exist before PlayEffectRandom starts, because a coroutine runs up to its
        // first yield inside StartCoroutine and that code reads arrayBuyer.Count.
        arrayBuyer = new ArrayList();
        StartCoroutine(EmitABuyer());

        StartCoroutine(PlayEffectRandom());

        arrayFlyNode = new ArrayList();
        // Eight flies are scheduled, each after a whole number of seconds from 3 to 14, since the
        // integer Random.Range excludes its upper bound.
        for (int i = 0; i < 8; i++) {
            Invoke("EmitAFly", Random.Range(3,15));
        }

        if(!player.isMusicOff){
            gameObject.GetComponent<AudioSource>().Play();
        }

        buttonNursery.GetComponentInChildren<UILabel>().text = Localization.Get("ButtonNursery");
        buttonShop.GetComponentInChildren<UILabel>().text = Localization.Get("ButtonShop");
    }

    /// <summary>
    /// Creates one buyer after a wait of 5 to 14 seconds, then restarts itself until emitBuyerCount
    /// reaches player.getBuyerCount(). The count is checked only after a buyer has been made, so at
    /// least one buyer always appears.
    /// </summary>
    IEnumerator EmitABuyer() {
        // The route has 13 waypoints: fixed points at the start, in the middle and at the end, and
        // points offset from each table. They are computed before the wait, so they use the table
        // positions at the moment the coroutine starts.
        ArrayList arrayMidPos = new ArrayList();

        arrayMidPos.Add(new Vector3(92f, 425f));
        arrayMidPos.Add(goFlowerSaleTable0.transform.localPosition + new Vector3(0f, -20f, 0f));
        arrayMidPos.Add(goFlowerSaleTable1.transform.localPosition + new Vector3(0f, -20f, 0f));
        arrayMidPos.Add(new Vector3(-703f, 273f));
        arrayMidPos.Add(goFlowerSaleTable2.transform.localPosition + new Vector3(120f, 20f, 0f));
        arrayMidPos.Add(goFlowerSaleTable3.transform.localPosition + new Vector3(120f, 20f, 0f));
        arrayMidPos.Add(goFlowerSaleTable4.transform.localPosition + new Vector3(0f, 130f, 0f));
        arrayMidPos.Add(goFlowerSaleTable5.transform.localPosition + new Vector3(0f, 130f, 0f));
        arrayMidPos.Add(goFlowerSaleTable6.transform.localPosition + new Vector3(0f, 130f, 0f));
        arrayMidPos.Add(goFlowerSaleTable7.transform.localPosition + new Vector3(-100f, 20f, 0f));
        arrayMidPos.Add(goFlowerSaleTable8.transform.localPosition + new Vector3(-100f, 20f, 0f));
        arrayMidPos.Add(goFlowerSaleTable9.transform.localPosition + new Vector3(0f, -20f, 0f));
        arrayMidPos.Add(new Vector3(234f, 425f));

        float randomtime = Random.Range(5,15);
        yield return new WaitForSeconds(randomtime);

        GameObject aBuyer =  Instantiate(goBuyer) as GameObject;
        aBuyer.transform.parent = GameObject.Find("BuyerPanel").transform;
        aBuyer.transform.localScale = new Vector3(1.2f,1.2f,1f);
        aBuyer.GetComponent<BuyerNode>().arrayMidPos = arrayMidPos;//reinit again
        aBuyer.GetComponent<BuyerNode>().parentNode = gameObject;

        // Buyers beyond the planned slots get -1, so only the first buyerCount buyers can be tied
        // to a table.
        int buyerIndexTemp = -1;
        if(buyerIndex < arrayBuyerIndex.Length){
            buyerIndexTemp = arrayBuyerIndex[buyerIndex];
        }
        aBuyer.GetComponent<BuyerNode>().buyerIndex = buyerIndexTemp;
        buyerIndex++;
        if(buyerIndex >= int.MaxValue){
            buyerIndex = arrayBuyerIndex.Length;
        }

        arrayBuyer.Add(aBuyer);

        // Only first-time buyers count toward the limit. Replacements come from ReemitABuyer,
        // which keeps the crowd at the same size.
        emitBuyerCount ++;
        if(emitBuyerCount < player.getBuyerCount()){
            StartCoroutine(EmitABuyer());
        }
    }

    /// <summary>
    /// Brings in one replacement buyer on the same route and with the same slot assignment as
    /// EmitABuyer, but it does not restart itself or change emitBuyerCount.
    /// </summary>
    IEnumerator ReemitABuyer() {
        ArrayList arrayMidPos = new ArrayList();

        arrayMidPos.Add(new Vector3(92f, 425f));
        arrayMidPos.Add(goFlowerSaleTable0.transform.localPosition + new Vector3(0f, -20f, 0f));
        arrayMidPos.Add(goFlowerSaleTable1.transform.localPosition + new Vector3(0f, -20f, 0f));
        arrayMidPos.Add(new Vector3(-703f, 273f));
        arrayMidPos.Add(goFlowerSaleTable2.transform.localPosition + new Vector3(120f, 20f, 0f));
        arrayMidPos.Add(goFlowerSaleTable3.transform.localPosition + new Vector3(120f, 20f, 0f));
        arrayMidPos.Add(goFlowerSaleTable4.transform.localPosition + new Vector3(0f, 130f, 0f));
        arrayMidPos.Add(goFlowerSaleTable5.transform.localPosition + new Vector3(0f, 130f, 0f));
        arrayMidPos.Add(goFlowerSaleTable6.transform.localPosition + new Vector3(0f, 130f, 0f));
        arrayMidPos.Add(goFlowerSaleTable7.transform.localPosition + new Vector3(-100f, 20f, 0f));
        arrayMidPos.Add(goFlowerSaleTable8.transform.localPosition + new Vector3(-100f, 20f, 0f));
        arrayMidPos.Add(goFlowerSaleTable9.transform.localPosition + new Vector3(0f, -20f, 0f));
        arrayMidPos.Add(new Vector3(234f, 425f));

        float randomtime = Random.Range(5,15);
        yield return new WaitForSeconds(randomtime);

        GameObject aBuyer =  Instantiate(goBuyer) as GameObject;
        aBuyer.transform.parent = GameObject.Find("BuyerPanel").transform;
        aBuyer.transform.localScale = new Vector3(1.2f,1.2f,1f);
        aBuyer.GetComponent<BuyerNode>().arrayMidPos = arrayMidPos;//reinit again
        aBuyer.GetComponent<BuyerNode>().parentNode = gameObject;

        int buyerIndexTemp = -1;
        if(buyerIndex < arrayBuyerIndex.Length){
            buyerIndexTemp = arrayBuyerIndex[buyerIndex];
        }
        aBuyer.GetComponent<BuyerNode>().buyerIndex = buyerIndexTemp;
        buyerIndex++;
        if(buyerIndex >= int.MaxValue){
            buyerIndex = arrayBuyerIndex.Length;
        }

        arrayBuyer.Add(aBuyer);
    }

    /// <summary>
    /// Destroys the given buyer, drops it from arrayBuyer and schedules a replacement, so each
    /// buyer that finishes is replaced about 5 to 14 seconds later.
    /// </summary>
    public void FinishABuyer(GameObject buyer){
        Destroy(buyer);
        arrayBuyer.Remove(buyer);

        StartCoroutine(ReemitABuyer());
    }

    /// <summary>
    /// Sells the flower on the given table. Only the first record with that tableId that still has
    /// a flower is handled, and the break prevents a second sale. A table without a flower does
    /// nothing.
    /// </summary>
    public void PaidAFlower(int tableId){
        foreach (FlowerSaleModel data in player.arrayFlowerInHouse) {
            if(data.tableId == tableId && data.isHaveFlower){
                // The flower is marked sold and saved before any payout, so a repeat call for the
                // same table finds nothing to sell.
                data.isHaveFlower = false;

                gm.SaveStorage();

                GameObject goSaleTable = arraySaleTableNode[data.tableId] as GameObject;
                // The base price comes from flowerType and flowerSubType. A type outside 0 to 8
                // leaves it at 0. The bonus is an integer Random.Range result plus the increment
                // below, so it runs from 1 to the upper bound. For example, type 3 with subtype 3
                // gives 150 plus 1 to 8.
                int flowerPrice = 0;
                int flowerRandomPrice = 0;
                if(data.flowerType == 0){
                    flowerPrice = 7;
                    flowerRandomPrice = Random.Range(0,1);
                }else if(data.flowerType == 1){
                    flowerPrice = 13;
                    flowerRandomPrice = Random.Range(0,1);
                }else if(data.flowerType == 2){
                    flowerPrice = 35;
                    flowerRandomPrice = Random.Range(0,2);
                }else if(data.flowerType == 3){
                    if(data.flowerSubType < 3){
                        flowerPrice = 70;
                        flowerRandomPrice = Random.Range(0,5);
                    }else if(data.flowerSubType == 3){
                        flowerPrice = 150;
                        flowerRandomPrice = Random.Range(0,8);
                    }else{
                        flowerPrice = 160;
                        flowerRandomPrice = Random.Range(0,8);
                    }
                }else if(data.flowerType == 4){
                    if(data.flowerSubType < 4){
                        flowerPrice = 230;
                        flowerRandomPrice = Random.Range(0,10);
                    }else if(data.flowerSubType == 4){
                        flowerPrice = 470;
                        flowerRandomPrice = Random.Range(0,12);
                    }else{
                        flowerPrice = 480;
                        flowerRandomPrice = Random.Range(0,12);
                    }
                }else if(data.flowerType == 5){
                    if(data.flowerSubType < 5){
                        flowerPrice = 550;
                        flowerRandomPrice = Random.Range(0,15);
                    }else if(data.flowerSubType == 5){
                        flowerPrice = 1150;
                        flowerRandomPrice = Random.Range(0,20);
                    }else{
                        flowerPrice = 1170;
                        flowerRandomPrice = Random.Range(0,20);
                    }
                }else if(data.flowerType == 6){
                    if(data.flowerSubType < 4){
                        flowerPrice = 880;
                        flowerRandomPrice = Random.Range(0,25);
                    }else if(data.flowerSubType == 4){
                        flowerPrice = 1800;
                        flowerRandomPrice = Random.Range(0,30);
                    }else{
                        flowerPrice = 1820;
                        flowerRandomPrice = Random.Range(0,30);
                    }
                }else if(data.flowerType == 7){
                    if(data.flowerSubType < 5){
                        flowerPrice = 1320;
                        flowerRandomPrice = Random.Range(0,35);
                    }else if(data.flowerSubType == 5){
                        flowerPrice = 2680;
                        flowerRandomPrice = Random.Range(0,40);
                    }else{
                        flowerPrice = 2710;
                        flowerRandomPrice = Random.Range(0,40);
                    }
                }else if(data.flowerType == 8){
                    if(data.flowerSubType < 4){
                        flowerPrice = 2700;
                        flowerRandomPrice = Random.Range(0,45);
                    }else if(data.flowerSubType == 4){
                        flowerPrice = 5500;
                        flowerRandomPrice = Random.Range(0,50);
                    }else{
                        flowerPrice = 5600;
                        flowerRandomPrice = Random.Range(0,50);
                    }
                }

                flowerRandomPrice ++;

                // With isHuafei the player is credited the base price plus the bonus. One coin
                // shows the base price, and a second coin 1.0 s later shows the bonus. Without it
                // only the base price is credited and a single coin is shown.
                if(data.isHuafei){
                    asGold.Play();
                    GameObject goGold = Instantiate(goGoldNode) as GameObject;
                    goGold.transform.parent = GameObject.Find("Camera").transform;
                    goGold.transform.localPosition = goSaleTable.transform.localPosition + new Vector3(10f, 220f, 0f);
                    goGold.transform.localScale = Vector3.one;
                    goGold.GetComponent<UIPanel>().depth = 500;
                    GoldNode gn = goGold.GetComponent<GoldNode>();
                    gn.GoldNumber = flowerPrice;
                    player.totalGoldCount += flowerPrice + flowerRandomPrice;

                    StartCoroutine(DelayToInvoke.DelayToInvokeDo(()=>{
                        GameObject goGold1 = Instantiate(goGoldNode) as GameObject;
                        goGold1.transform.parent = GameObject.Find("Camera").transform;
                        goGold1.transform.localPosition = goSaleTable.transform.localPosition + new Vector3(10f, 220f, 0f);
                        goGold1.transform.localScale = Vector3.one;
                        goGold1.GetComponent<UIPanel>().depth = 500;
                        GoldNode gn1 = goGold1.GetComponent<GoldNode>();
                        gn1.GoldNumber = flowerRandomPrice;

                        StartCoroutine(DelayToInvoke.DelayToInvokeDo(()=>{
                            // The gold is credited and saved at the sale; the money label
                            // updates after both coin animations, about 2.4 s later.
                            GoldPanelAdd(flowerPrice + flowerRandomPrice);

                            // The table is shown again and redrawn from data, which now has
                            // isHaveFlower false.
                            goSaleTable.SetActive(true);
                            goSaleTable.GetComponent<FlowerSaleNode>().InitView(data);
                        },1.4f));
                    },1.0f));
                }else{
                    asGold.Play();
                    GameObject goGold = Instantiate(goGoldNode) as GameObject;
                    goGold.transform.parent = GameObject.Find("Camera").transform;
                    goGold.transform.localPosition = goSaleTable.transform.localPosition + new Vector3(10f, 220f, 0f);
                    goGold.transform.localScale = Vector3.one;
                    goGold.GetComponent<UIPanel>().depth = 500;
                    GoldNode gn = goGold.GetComponent<GoldNode>();
                    gn.GoldNumber = flowerPrice;
                    player.totalGoldCount += flowerPrice;

                    StartCoroutine(DelayToInvoke.DelayToInvokeDo(()=>{
                        GoldPanelAdd(flowerPrice);

                        goSaleTable.SetActive(true);
                        goSaleTable.GetComponent<FlowerSaleNode>().InitView(data);
                    },1.4f));
                }

                // The sales counter is saved a second time after the gold credit, so the saved
                // data holds the new total.
                player.sellFlowerCount ++;
                gm.SaveStorage();

                // The new sales count is sent through gm.jo only when the IsConnected call on it
                // returns true.
                bool isConnected = gm.jo.Call<bool>("IsConnected");
                if(isConnected){
                    gm.jo.Call("ReportScoreSalesFlowers", player.sellFlowerCount);
                }

                break;
            }
        }
    }

    /// <summary>
    /// Every 25 seconds plays the background effect, plus the crowd sound while more than six
    /// buyers are present. It then restarts itself, so it runs for as long as the scene is active.
    /// </summary>
    IEnumerator PlayEffectRandom()
    {
        int randomIndex = Random.Range(1, 5);
        asBackground.clip.name = "house-background" + randomIndex;
        asBackground.Play();

        if (arrayBuyer.Count > 6) {
            asManyPeople.Play ();
        }

        yield return new WaitForSeconds(25);

        StartCoroutine(PlayEffectRandom());
    }

    /// <summary>
    /// Shows player.totalGoldCount, which callers have already raised, and plays the label's change
    /// animation.
    /// </summary>
    void GoldPanelAdd (int gold)
    {
        moneyboardLabel.text = player.totalGoldCount.ToString ();
        moneyboardLabel.GetComponent<Animator> ().Play ("ground_moneyboard_change");
    }

    /// <summary>
    /// Tapping a birdhouse sends its bird along its route only while that bird is hidden, so taps
    /// during a flight are ignored.
    /// </summary>
    void ActionBird1(GameObject button){
        if (!goBird1.activeSelf) {
            goBird1.SetActive (true);
            goBird1.GetComponent<BirdANode> ().InitRoute ();
        }
    }

    void ActionBird2(GameObject button){
        if (!goBird2.activeSelf) {
            goBird2.SetActive (true);
            goBird2.GetComponent<BirdBNode> ().InitRoute ();
        }
    }

    /// <summary>
    /// Calls ShowInterstitialAd through gm.jo, then loads the ground scene. LoadScene completes on
    /// a later frame, so the music switch below still runs here and is chosen by the player's music
    /// setting.
    /// </summary>
    void ActionNursery (GameObject button)
    {
        gm.jo.Call ("ShowInterstitialAd");

        asClick.Play ();

        SceneManager.LoadScene ("GroundScene");

        LLAudioManager audioManager = LLAudioManager.Instance;
        if (!player.isMusicOff) {
            audioManager.Play("ground-background");
        } else {
            audioManager.Stop();
        }
    }

    /// <summary>
    /// Calls ShowInterstitialAd through gm.jo and loads the shop scene, with no music change.
    /// </summary>
    void ActionShop (GameObject button)
    {
        gm.jo.Call ("ShowInterstitialAd");

        asClick.Play ();

        SceneManager.LoadScene ("ShopScene");
    }

    /// <summary>
    /// Creates one fly under the fly panel and tracks it so the net and the pause handlers can
    /// reach it.
    /// </summary>
    void EmitAFly(){
        GameObject goFly = Instantiate(goFlyNode) as GameObject;
        goFly.transform.parent = goFlyPanel.transform;

        arrayFlyNode.Add (goFly);
    }

    /// <summary>
    /// Stops the sprite animations of flies and buyers on pause. On resume it restarts them 0.3 s
    /// later through WaitForSpriteAnimation, which also restarts the buyers' animations.
    /// </summary>
    void OnApplicationPause(bool isPause) {
        if (isPause) {
            if(arrayFlyNode != null){
                foreach (GameObject goFly in arrayFlyNode) {
                    goFly.GetComponent<UISpriteAnimation>().enabled = false;
                }
            }
            if(arrayBuyer != null){
                foreach (GameObject buyer in arrayBuyer) {
                    buyer.GetComponentInChildren<UISpriteAnimation>().enabled = false;
                }
            }
        } else {
            if(arrayFlyNode != null){
                StartCoroutine(WaitForSpriteAnimation());
            }
        }
    }

    IEnumerator WaitForSpriteAnimation() {
        yield return new WaitForSeconds(0.3f);

        if (arrayFlyNode != null) {
            foreach (GameObject goFly in arrayFlyNode) {
                goFly.GetComponent<UISpriteAnimation> ().enabled = true;
            }
        }
        if (arrayBuyer != null) {
            foreach (GameObject buyer in arrayBuyer) {
                buyer.GetComponentInChildren<UISpriteAnimation> ().enabled = true;
            }
        }
    }

    /// <summary>
    /// Arming plays the click and sets the animator flag. Disarming clears the flag and returns
    /// spriteNet to the hand position recorded in Start.
    /// </summary>
    void InitNetView(bool active){
        Animator animator = spriteNet.GetComponent<Animator>();
        if (active) {
            asClick.Play ();
            animator.SetBool ("ib", true);
        } else {
            animator.SetBool ("ib", false);
            spriteNet.transform.position = spriteNetHandPos;
        }
    }

    /// <summary>
    /// Each tap on the net switches it between armed and disarmed.
    /// </summary>
    void ActionNet(GameObject button){
        spriteNetActive = !spriteNetActive;
        InitNetView (spriteNetActive);
    }

    /// <summary>
    /// Ends a swing 1.0 s after it starts. It rewinds and hides the catch effect, hides the hand
    /// and disarms the net, so the next swing needs a new tap on the net.
    /// </summary>
    void AnimationNetFallFinish(){
        effectNet.GetComponent<UISpriteAnimation> ().ResetToBeginning();
        effectNet.GetComponent<UISpriteAnimation> ().enabled = false;
        effectNet.SetActive (false);
        spriteNetHand.SetActive (false);
        spriteNetActive = false;
        InitNetView (false);
    }

    /// <summary>
    /// Runs 0.3 s into a swing. It tests each fly against a point 30 units left of the hand and
    /// catches at most one fly per swing.
    /// </summary>
    void AnimationNetFallDecision(){
        foreach (GameObject goFlyNode in arrayFlyNode) {
            Vector3 net = spriteNetHand.transform.localPosition + new Vector3(-30f, 0, 0);
            float distance = Vector3.Distance (net, goFlyNode.transform.localPosition);
            float judgeDistance = 25f;
            int flag = 0;
            // The catch radius and chance rise with net level. A flag of 0 means a miss, so level
            // 0 catches half of the flies in range, level 1 catches four in five, and higher
            // levels catch every fly in range.
            if(player.netLevel == 0){
                judgeDistance = 25f;
                flag = Random.Range(0, 2);
            }else if(player.netLevel == 1){
                judgeDistance = 30f;
                flag = Random.Range(0, 5);
            }else{
                judgeDistance = 35f;
                flag = 1;
            }
            if (distance < judgeDistance && flag > 0) {
                // The gold is drawn in steps. A 1-in-10 roll gives 4, otherwise a 1-in-8 roll
                // gives 3, otherwise a 1-in-6 roll gives 2, and anything else gives 1. That works
                // out to 10% for 4, 11.25% for 3, 13.125% for 2 and 65.625% for 1.
                int gold = 1;
                int randomIndex = Random.Range(0, 10);
                if (randomIndex == 0) {
                    gold = 4;
                } else {
                    randomIndex = Random.Range(0, 8);
                    if (randomIndex == 0) {
                        gold = 3;
                    } else {
                        randomIndex = Random.Range(0, 6);
                        if (randomIndex == 0) {
                            gold = 2;
                        }
                    }
                }
                GameObject goGold = Instantiate(goGoldNode) as GameObject;
                goGold.transform.parent = mainCamera.transform;
                goGold.transform.localPosition = goFlyNode.transform.localPosition + new Vector3(0f, 60f, 0f);
                goGold.transform.localScale = Vector3.one;
                GoldNode gn = goGold.GetComponent<GoldNode>();
                gn.GoldNumber = gold;
                player.totalGoldCount += gold;

                StartCoroutine(DelayToInvoke.DelayToInvokeDo(()=>{
                    // The money label updates after the coin animation, 1.4 s later.
                    GoldPanelAdd(gold);
                },1.4f));

                asFlyGold.Play();

                effectNet.SetActive (true);
                effectNet.transform.localPosition = goFlyNode.transform.localPosition;
                effectNet.GetComponent<UISpriteAnimation> ().enabled = true;

                // The caught fly is replaced at once, so the fly count stays the same. The break
                // below ends the foreach right after the list is changed, since continuing to
                // enumerate a modified ArrayList would throw.
                arrayFlyNode.Remove (goFlyNode);
                Destroy (goFlyNode);

                EmitAFly ();

                player.catchFlyCount ++;

                gm.SaveStorage();

                bool isConnected = gm.jo.Call<bool>("IsConnected");
                if(isConnected){
                    gm.jo.Call("ReportScoreButtlefly", player.catchFlyCount);
                }

                break;
            }
        }
    }

    /// <summary>
    /// Starts a swing where the background was tapped, but only while the net is armed. The mouse
    /// position is turned into viewport fractions and then into a world point on the UI camera.
    /// </summary>
    void AnimationNetFall(GameObject button){
        if (!spriteNetActive) {
            return;
        }

        Vector3 pos = UICamera.currentCamera.ViewportToWorldPoint (new Vector3 (Input.mousePosition.x / Screen.width, Input.mousePosition.y / Screen.height));
        spriteNetHand.SetActive (true);
        spriteNetHand.transform.position = pos;
        // The hand uses the same level split as the net sprite in Start: level 0, level 1, and
        // every higher level.
        if(player.netLevel == 0){
            spriteNetHand.GetComponent<UISprite> ().spriteName = "ground-net-1-1";
            spriteNetHand.GetComponent<UISpriteAnimation> ().namePrefix = "ground-net-1";
        }else if(player.netLevel == 1){
            spriteNetHand.GetComponent<UISprite> ().spriteName = "ground-net-2-1";
            spriteNetHand.GetComponent<UISpriteAnimation> ().namePrefix = "ground-net-2";
        }else{
            spriteNetHand.GetComponent<UISprite> ().spriteName = "ground-net-3-1";
            spriteNetHand.GetComponent<UISpriteAnimation> ().namePrefix = "ground-net-3";
        }
        spriteNetHand.GetComponent<UISprite> ().MakePixelPerfect ();
        spriteNetHand.GetComponent<UISpriteAnimation> ().Play ();

        // The catch test runs 0.3 s into the swing animation and the cleanup at 1.0 s, so the
        // decision always comes before the net is disarmed.
        Invoke ("AnimationNetFallDecision", 0.3f);
        Invoke ("AnimationNetFallFinish", 1.0f);
    }
}
