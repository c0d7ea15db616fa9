/*
 * Drives the on-screen view of one planted pot from its FlowerModel: InitView (also reached
 * through ChangeHealthWater) sets the pot, soil, flower frame, bars, star effect and insects,
 * while Update eases the health and water bars toward the model values each frame. The model
 * reference is shared state: InitView stores it, Update reads it, and OnDragEnd writes the dropped
 * position back into it before saving through GameManager. ChangeSoil and ChangeSeed fade single
 * parts in. The heart and drop animations are driven through the "ib" bool, tracked in two private
 * flags so they are set only when the state actually changes.
 */
using UnityEngine;
using System;

public class FlowerNode : MonoBehaviour {
	// 子级
	public UISprite spritePot;                            //花盆精灵
    public GameObject goSoil;							  //土壤
    public GameObject goHeart;						      //心形精灵
    public GameObject goHealthbox;                        //生命值背景
    public GameObject goHealth;                           //生命值条
    public GameObject goDrop;                             //水点
    public GameObject goWaterbox;                         //水点背景
    public GameObject goWater;                            //水分值条
    public GameObject goFlower;                           //花枝
    public GameObject insectLayer;                        //虫子层
    public GameObject effectStar;                         //选中特效
    public GameObject effectFirework;                     //烟花特效
    public AudioSource soundFlowerMove;                   //移动时的声音
    // 数据
    public FlowerModel flowerData = null;                 //数据
    /// <summary>
    /// Mirrors the value last sent to the heart Animator, so InitView only starts or stops it on a
    /// change.
    /// </summary>
    private bool isHeartAnimation;						  //心跳动画
    private bool isDropAnimation;						  //水滴动画

    /// <summary>
    /// Insects and fireworks start hidden; InitView and ChangeFlowerFinalLevel turn them on later.
    /// </summary>
    void Awake() {
        this.isHeartAnimation = false;
        this.isDropAnimation = false;
        insectLayer.SetActive(false);
        effectFirework.SetActive(false);
    }

    /// <summary>
    /// Each bar moves a deltaTime fraction of the remaining gap per frame, so it eases rather than
    /// jumps. For example, health 50 targets 0.5, and at 60 fps a bar at 0.3 moves to about 0.303
    /// in one frame. Hidden bars are skipped.
    /// </summary>
    void Update() {
        // 长期控制进度条的变化
        if (flowerData != null) {
            // 生命值
            if (goHealth.activeSelf) {
                UIProgressBar hb = goHealth.GetComponent<UIProgressBar>();
                hb.value = Mathf.Lerp(hb.value, flowerData.health / 100f, Time.deltaTime);
            }
            // 水分值
            if (goWater.activeSelf) {
                UIProgressBar wb = goWater.GetComponent<UIProgressBar>();
                wb.value = Mathf.Lerp(wb.value, flowerData.water / 100f, Time.deltaTime);
            }
        }
    }

	/// <summary>
	/// Plays the move sound as the drag begins.
	/// </summary>
	void OnDragStart() {
        soundFlowerMove.Play();
	}

    /// <summary>
    /// 拖拽完成
    /// </summary>
    void OnDragEnd() {
        Vector2 curPos = this.transform.localPosition;
        Vector2 resultPos = Vector2.zero;
        // Below -480 the y is lifted to -480 and x is clamped to [-400, 700]; a drop at (100,
        // -600) goes to (100, -480).
        if (curPos.y < -480f) {                         // y -480
            if (curPos.x < -400f) {
                resultPos = new Vector2(-400f, -480f);
            } else if (curPos.x < 700f) {
                resultPos = new Vector2(curPos.x, -480f);
            } else {
                resultPos = new Vector2(700f, -480f);
            }
        } else if (curPos.y < -230f) {                  // y -230
            if (curPos.x < -400f) {
                resultPos = new Vector2(-400f, curPos.y);
            } else if (curPos.x > 700f) {
                resultPos = new Vector2(700f, curPos.y);
            }
        } else if (curPos.y < -198f) {                  // y -199
            if (curPos.x < -400f) {
                resultPos = new Vector2(-400f, curPos.y);
            } else if (curPos.x > 900f) {
                resultPos = new Vector2(900f, curPos.y);
            }
        } else if (curPos.y < 57f) {                    // y 58
            if (curPos.x < -553f) {
                resultPos = new Vector2(-553f, curPos.y);
            } else if (curPos.x > 900f) {
                resultPos = new Vector2(900f, curPos.y);
            }
        } else if (curPos.y < 100f) {                   // y 101
            if (curPos.x < -490f) {
                resultPos = new Vector2(-490f, curPos.y);
            } else if (curPos.x > 900f) {
                resultPos = new Vector2(900f, curPos.y);
            }
        } else if (curPos.y < 320f) {                   // y 319
            if (curPos.x < -490f) {
                resultPos = new Vector2(-490f, curPos.y);
            } else if (curPos.x > 500f) {
                resultPos = new Vector2(500f, curPos.y);
            }
        } else {                                        // y 320
            if (curPos.x < -490f) {
                resultPos = new Vector2(-490f, 320f);
            } else if (curPos.x < 500f) {
                resultPos = new Vector2(curPos.x, 320f);
            } else {
                resultPos = new Vector2(500f, 320f);
            }
        }
        // The model gets the target position right away, before the tween has finished, so the
        // save already holds where the pot will end up.
        if (!resultPos.Equals(Vector2.zero)) {
            TweenPosition tp = UITweener.Begin<TweenPosition>(this.gameObject, 0.4f);
            tp.method = UITweener.Method.Linear;
            tp.from = new Vector3(curPos.x, curPos.y, 0);
            tp.to = new Vector3(resultPos.x, resultPos.y, 0);
            if (flowerData != null) {
                flowerData.groundPositionX = resultPos.x;
                flowerData.groundPositionY = resultPos.y;
            }
        } else {
            if (flowerData != null) {
                flowerData.groundPositionX = curPos.x;
                flowerData.groundPositionY = curPos.y;
            }
        }
        // Saves after every drop, whether or not the pot was moved.
        GameManager.Instance.SaveStorage();
    }

    /// <summary>
    /// 开始心形动画
    /// </summary>
    public void StartHeartAnimation() {
        this.isHeartAnimation = true;
        Animator animator = goHeart.GetComponent<Animator>();
        animator.SetBool("ib", this.isHeartAnimation);
    }
    /// <summary>
    /// 停止心形动画
    /// </summary>
    public void StopHeartAnimation() {
        this.isHeartAnimation = false;
        Animator animator = goHeart.GetComponent<Animator>();
        animator.SetBool("ib", this.isHeartAnimation);
    }
    /// <summary>
    /// 开始水滴动画
    /// </summary>
    public void StartDropAnimation() {
        this.isDropAnimation = true;
        Animator animator = goDrop.GetComponent<Animator>();
        animator.SetBool("ib", this.isDropAnimation);
    }
    /// <summary>
    /// 停止水滴动画
    /// </summary>
    public void StopDropAnimation() {
        this.isDropAnimation = false;
        Animator animator = goDrop.GetComponent<Animator>();
        animator.SetBool("ib", this.isDropAnimation);
    }

    /// <summary>
    /// 初始化外观
    /// </summary>
    public void InitView(FlowerModel data) {
        this.flowerData = data;
        // 控制花盆的外观
        spritePot.spriteName = "pot" + (data.potId + 1);
        // 控制土壤的外观
        if (data.isHaveSoil) {
            goSoil.SetActive(true);
            UISprite soilSprite = goSoil.GetComponent<UISprite>();
            // Water of 50 or less shows dry soil; 51 and above shows wet soil.
            if (data.water <= 50) {
                soilSprite.spriteName = "soil-dry";
            } else {
                soilSprite.spriteName = "soil-wet";
            }
        } else {
            goSoil.SetActive(false);
        }
        // 控制进度条的外观
        if (data.isHaveFlower &&
            (data.flowerLevel > 0 && data.flowerLevel < 7)) {
            goHealthbox.SetActive(true);
            goHeart.SetActive(true);
            goHealth.SetActive(true);
            if (!isHeartAnimation && data.health <= FlowerModel.deadHealth + 2) {
                StartHeartAnimation();
            } else if (isHeartAnimation && data.health > FlowerModel.deadHealth + 2) {
                StopHeartAnimation();
            }
        } else {
            goHealthbox.SetActive(false);
            goHeart.SetActive(false);
            goHealth.SetActive(false);
        }
        // The water bar also covers level 0, so a fresh seed shows water but no health.
        if (data.isHaveFlower && data.flowerLevel < 7) {
            goWaterbox.SetActive(true);
            goDrop.SetActive(true);
            goWater.SetActive(true);
            // Same threshold rule as the heart: the drop animation runs while water is at or below
            // deadWater + 2.
            if (!isDropAnimation && data.water <= FlowerModel.deadWater + 2) {
                StartDropAnimation();
            } else if (isDropAnimation && data.water > FlowerModel.deadWater + 2) {
                StopDropAnimation();
            }
        } else {
            goWaterbox.SetActive(false);
            goDrop.SetActive(false);
            goWater.SetActive(false);
        }
        // 控制植物的外观
        string flowerSpriteName = "";
        // Levels 0, 1 and 8 use fixed frames. Other levels index the GameManager frame table at
        // level - 2, so level 2 reads index 0 and level 7 reads index 5.
        if (data.isHaveFlower) {
            if (data.flowerLevel == 0) {
                flowerSpriteName = "0.0.1";
            } else if (data.flowerLevel == 1) {
                flowerSpriteName = "0.0.2";
            } else if (data.flowerLevel == 8) {
                flowerSpriteName = "0.0.0";
            } else {
                flowerSpriteName = GameManager.Instance.arrayFrameFlower[data.flowerType][data.flowerSubType][data.flowerLevel - 2];
            }
        }
        // An empty name means there is no flower, and the flower object is hidden.
        if (flowerSpriteName.Length > 0) {
            goFlower.SetActive(true);
            goFlower.GetComponent<UISprite>().spriteName = flowerSpriteName;
        } else {
            goFlower.SetActive(false);
        }
        // 肥料的星星特效
        if (data.isHaveFlower && data.isHuafei && data.flowerLevel != 8) {
            effectStar.SetActive(true);
        } else {
            // The particle system is stopped before the object is deactivated.
            effectStar.GetComponent<ParticleSystem>().Stop();
            effectStar.SetActive(false);
        }
        // 虫子的数量
        int numInsect = 0;
        // Insects appear only on levels 1 to 8 other than 7, and only when isQuchong is false.
        // growTime above 1080 gives 8 insects and above 180 gives 4; for example, growTime 500
        // gives 4.
        if (data.isHaveFlower && data.flowerLevel > 0 && data.flowerLevel < 9 && data.flowerLevel != 7 && !data.isQuchong) {
            if (data.growTime > 1080) {
                numInsect = 8;
            } else if (data.growTime > 180) {
                numInsect = 4;
            } else {
                numInsect = 0;
            }
        }
        // 虫子的数量
        if (numInsect == 0) {
            insectLayer.SetActive(false);
        } else {
            insectLayer.SetActive(true);
        }
        // Exactly eight children named "Insect1" to "Insect8" are expected under insectLayer. The
        // first numInsect of them are shown and the rest are hidden.
        for (int i = 0; i < 8; i++) {
            GameObject spriteInsect = insectLayer.transform.FindChild("Insect" + (i + 1)).gameObject;
            bool isNeedCallBack = false;		// 是否需要做循环回调
            TweenPosition tweener = spriteInsect.GetComponent<TweenPosition>();
            // A new flight is set up only when the insect has no tween or its tween is disabled,
            // so an insect already in flight keeps its path across repeated InitView calls.
            if (tweener == null) {
                isNeedCallBack = true;
            } else if (!tweener.enabled) {
                isNeedCallBack = true;
                tweener.enabled = true;
            }
            if (i < numInsect) {				// 显示虫子
                if (isNeedCallBack) {
                    spriteInsect.SetActive(true);
                    // Random.Range with ints excludes the upper bound: Range(0, 2) picks 0 or 1,
                    // Range(0, 5) picks 0 to 4, and Range(0, 115) picks 0 to 114.
                    if (UnityEngine.Random.Range(0, 2) == 0) {		// 从左往右飞行
                        // Starts on the left at x -65 to -69 and y 58 to 172, with depth 5 or 6
                        // and a leg lasting 2 to 4 seconds.
                        spriteInsect.transform.localPosition = new Vector3(-65 - UnityEngine.Random.Range(0, 5), 58 + UnityEngine.Random.Range(0, 115));
                        spriteInsect.GetComponent<UIWidget>().depth = 5 + UnityEngine.Random.Range(0, 2);
                        TweenPosition moveto = UITweener.Begin<TweenPosition>(spriteInsect, 2 + UnityEngine.Random.Range(0, 3));
                        moveto.from = spriteInsect.transform.localPosition;
                        moveto.to = new Vector3(65 + UnityEngine.Random.Range(0, 5), 58 + UnityEngine.Random.Range(0, 115));
                        // Each insect's closure captures its own direction. At the end of every
                        // leg it toggles direction, picks a new far end and duration, and plays
                        // the same tween reversed or forward. This gives an endless back-and-forth
                        // flight with a fresh depth on each leg.
                        int direction = 0;
                        EventDelegate.Set(moveto.onFinished, () => {
                            spriteInsect.GetComponent<UIWidget>().depth = 5 + UnityEngine.Random.Range(0, 2);
                            if (direction == 0) {
                                direction = 1;
                                moveto.from = new Vector3(-65 - UnityEngine.Random.Range(0, 5), 58 + UnityEngine.Random.Range(0, 115));
                                moveto.duration = 2 + UnityEngine.Random.Range(0, 3);
                                moveto.PlayReverse();
                            } else {
                                direction = 0;
                                moveto.to = new Vector3(65 + UnityEngine.Random.Range(0, 5), 58 + UnityEngine.Random.Range(0, 115));
                                moveto.duration = 2 + UnityEngine.Random.Range(0, 3);
                                moveto.PlayForward();
                            }
                        });
                    } else {										// 从右往左飞行
                        // Starts on the right at x 65 to 69 and y 65 to 69, then alternates legs
                        // the same way as the left-start branch.
                        spriteInsect.transform.localPosition = new Vector3(65 + UnityEngine.Random.Range(0, 5), 65 + UnityEngine.Random.Range(0, 5));
                        spriteInsect.GetComponent<UIWidget>().depth = 5 + UnityEngine.Random.Range(0, 2);
                        TweenPosition moveto = UITweener.Begin<TweenPosition>(spriteInsect, 2 + UnityEngine.Random.Range(0, 3));
                        moveto.from = spriteInsect.transform.localPosition;
                        moveto.to = new Vector3(-65 - UnityEngine.Random.Range(0, 5), 65 + UnityEngine.Random.Range(0, 5));
                        int direction = 0;
                        EventDelegate.Set(moveto.onFinished, () => {
                            spriteInsect.GetComponent<UIWidget>().depth = 5 + UnityEngine.Random.Range(0, 2);
                            if (direction == 0) {
                                direction = 1;
                                moveto.from = new Vector3(65 + UnityEngine.Random.Range(0, 5), 58 + UnityEngine.Random.Range(0, 115));
                                moveto.duration = 2 + UnityEngine.Random.Range(0, 3);
                                moveto.PlayReverse();
                            } else {
                                direction = 0;
                                moveto.to = new Vector3(-65 - UnityEngine.Random.Range(0, 5), 58 + UnityEngine.Random.Range(0, 115));
                                moveto.duration = 2 + UnityEngine.Random.Range(0, 3);
                                moveto.PlayForward();
                            }
                        });
                    }
                }
            } else {										// 隐藏虫子
                spriteInsect.SetActive(false);
                // A hidden insect's tween is stopped so that it flies again when shown.
                if (tweener != null) {
                    tweener.enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// 改变土壤外观
    /// </summary>
    public void ChangeSoil(FlowerModel data) {
        if (data.water <= 50) {
            goSoil.GetComponent<UISprite>().spriteName = "soil-dry";
        } else {
            goSoil.GetComponent<UISprite>().spriteName = "soil-wet";
        }
        goSoil.SetActive(true);
        // 缓入
        TweenAlpha tweener = UITweener.Begin<TweenAlpha>(goSoil, 1.5f);
        tweener.from = 0f;
        tweener.to = 1f;
    }

    /// <summary>
    /// 播种
    /// </summary>
    public void ChangeSeed(FlowerModel data) {
        goFlower.SetActive(true);
        goFlower.GetComponent<UISprite>().spriteName = "0.0.1";
        // 缓入
        TweenAlpha tweener = UITweener.Begin<TweenAlpha>(goFlower, 1.5f);
        tweener.from = 0f;
        tweener.to = 1f;
        // 缓入后控制水分背景框和水分条
        EventDelegate.Add(tweener.onFinished, () => {
            goWaterbox.SetActive(true);
            goDrop.SetActive(true);
            goWater.SetActive(true);
            goWater.GetComponent<UIProgressBar>().value = data.water / 100f;
        });
    }

    /// <summary>
    /// 更改心形和水分的值
    /// </summary>
    public void ChangeHealthWater(FlowerModel data) {
        this.flowerData = data;
        InitView(data);
    }

    /// <summary>
    /// 彩蛋花更改到最后一级
    /// </summary>
    public void ChangeFlowerFinalLevel() {
        effectFirework.SetActive(true);
    }
}
