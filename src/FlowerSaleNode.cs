/*
 * Defines the serializable record of one flower offered for sale and a node that draws it.
 * InitView shows the pot, the flower frame and the fertilizer effect, or hides all three when
 * isHaveFlower is false. The flower frame is read from the GameManager frame table at index 5, the
 * same frame FlowerNode shows for a level-7 flower.
 */
using UnityEngine;
using System;

[Serializable]
public class FlowerSaleModel {
    public bool isHaveFlower;               // 是否在贩卖
    public bool isSold;                     // 是否已经售出
    public int flowerType;                  // 种类
    public int flowerSubType;               // 子种类
    public bool isHuafei;                   // 是否化肥
    public int tableId;                     // 购买表ID
    
    /// <summary>
    /// A new record starts empty: no flower, not sold, type and table ID 0.
    /// </summary>
    public FlowerSaleModel() {
        this.isHaveFlower = false;
        this.isSold = false;
        this.flowerType = 0;
        this.flowerSubType = 0;
        this.isHuafei = false;
        this.tableId = 0;
    }
}

public class FlowerSaleNode : MonoBehaviour {
    public GameObject goPot;                           //花盆精灵
    public GameObject goFlower;                        //花叶
    public GameObject goHuafeiEffect;                  //化肥特效
    // 数据
    GameManager gm;

    /// <summary>
    /// Caches the GameManager instance for InitView.
    /// </summary>
    void Awake() {
        gm = GameManager.Instance;
    }

    void Start() {

    }

    void Update() {

    }

    /// <summary>
    /// 初始化外观
    /// </summary>
    public void InitView(FlowerSaleModel data) {
        if (data.isHaveFlower) {
            goPot.SetActive(true);
            goFlower.SetActive(true);
            // Index 5 of the frame table matches FlowerNode's level - 2 indexing at level 7.
            goFlower.GetComponent<UISprite>().spriteName = gm.arrayFrameFlower[data.flowerType][data.flowerSubType][5];
            if (data.isHuafei) {
                goHuafeiEffect.SetActive(true);
            } else {
                goHuafeiEffect.SetActive(false);
            }
        } else {
            goPot.SetActive(false);
            goFlower.SetActive(false);
            goHuafeiEffect.SetActive(false);
        }
    }

}
