/*
 * Runs a seed-combining screen: a grid of up to 32 seed plates, two input containers, a result
 * container and a machine with a 40-minute cooldown. Start rebuilds every view from the player
 * model: the container seeds, the unlocked plates, the stored stacks and the cooldown mask. Update
 * only refreshes the mask. Drags reported through AnimationSeedBeginMove and AnimationSeedEndMove
 * move one seed into an input container, onto a free plate or back home; a tap on a filled
 * container sends its seed back to the grid, and ActionStart combines the two inputs. While a
 * tween, a delayed callback or a warning panel is pending, canOperate blocks input, and finished
 * data changes call gm.SaveStorage.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

public class LibraryScene : MonoBehaviour {
	private GameManager gm;
	private PlayerModel player;
	/// <summary>
	/// These track whether player.librarySeedLeft, librarySeedRight and librarySeedResult hold a
	/// seed. Start sets them from those fields, and the other methods update them alongside those
	/// fields. After a successful combine, though, the result flag turns true only when the delayed
	/// reveal runs.
	/// </summary>
	private bool leftContainerPrepared;
	private bool rightContainerPrepared;
	private bool resultContainerPrepared;
	/// <summary>
	/// False while the cooldown since player.lastHechengTime is still running. ActionStart ignores
	/// taps until Start or Update sees that at least 2400 seconds have passed.
	/// </summary>
	private bool machineCanClick;

	//UI组件
	public GameObject buttonExit;
	public GameObject goSeedContainer0;
	public GameObject goSeedContainer1;
	public GameObject goSeedContainer2;
	public GameObject goSeedContainer3;
	public GameObject goSeedLeft;
	public GameObject goSeedRight;
	public GameObject goSeedResult;
	public GameObject goSeedResultStar;
	public GameObject goSeedResultEffect;
	public GameObject goMachinePin;
	public GameObject goMachineStart;
	public GameObject goMachineStartMask;
	public GameObject goSeedMove;
	public GameObject goContainerLeft;
	public GameObject goContainerRight;
	//种子节点
	public GameObject goSeedNode0;
	public GameObject goSeedNode1;
	public GameObject goSeedNode2;
	public GameObject goSeedNode3;
	public GameObject goSeedNode4;
	public GameObject goSeedNode5;
	public GameObject goSeedNode6;
	public GameObject goSeedNode7;
	public GameObject goSeedNode8;
	public GameObject goSeedNode9;
	public GameObject goSeedNode10;
	public GameObject goSeedNode11;
	public GameObject goSeedNode12;
	public GameObject goSeedNode13;
	public GameObject goSeedNode14;
	public GameObject goSeedNode15;
	public GameObject goSeedNode16;
	public GameObject goSeedNode17;
	public GameObject goSeedNode18;
	public GameObject goSeedNode19;
	public GameObject goSeedNode20;
	public GameObject goSeedNode21;
	public GameObject goSeedNode22;
	public GameObject goSeedNode23;
	public GameObject goSeedNode24;
	public GameObject goSeedNode25;
	public GameObject goSeedNode26;
	public GameObject goSeedNode27;
	public GameObject goSeedNode28;
	public GameObject goSeedNode29;
	public GameObject goSeedNode30;
	public GameObject goSeedNode31;
	//---合成失败提示面板
	public GameObject warningPanel;
	public UILabel warningPanelLabel;
	public GameObject warningPanelClose;

	public AudioSource soundCloselibrary;
	public AudioSource soundClick;
	public AudioSource soundCombineSucc;
	public AudioSource soundCombineFail;
	public AudioSource soundSeedMove;

	/// <summary>
	/// Cleared at the start of every animation, delayed callback or warning, and set back in its
	/// finishing callback or in ActionWarningPanelClose. All tap handlers except the warning close
	/// check it first.
	/// </summary>
	public bool canOperate = true;
	/// <summary>
	/// The 32 plate nodes in fixed order, so a list index equals a SeedModel.containerPosition. It
	/// is filled at the start of Start, before any lookup by position.
	/// </summary>
	private ArrayList arrayGoSeedNode = new ArrayList();
	/// <summary>
	/// Local position a dragged plate started from; AnimationSeedEndMove tweens or snaps the plate
	/// back here.
	/// </summary>
	private Vector3 lastTouchPosition = Vector3.zero;

	// Use this for initialization
	void Awake() {
		// Cached in Awake so both references exist before Start and before any UI callback runs.
		gm = GameManager.Instance;
		player = gm.player;
	}

	void Start() {
		if (!player.isMusicOff) {
			gameObject.GetComponent<AudioSource>().Play();
		}
		// Insertion order matters: node N must sit at index N, because saved seed models point at
		// plates by containerPosition.
		arrayGoSeedNode.Add(goSeedNode0);
		arrayGoSeedNode.Add(goSeedNode1);
		arrayGoSeedNode.Add(goSeedNode2);
		arrayGoSeedNode.Add(goSeedNode3);
		arrayGoSeedNode.Add(goSeedNode4);
		arrayGoSeedNode.Add(goSeedNode5);
		arrayGoSeedNode.Add(goSeedNode6);
		arrayGoSeedNode.Add(goSeedNode7);
		arrayGoSeedNode.Add(goSeedNode8);
		arrayGoSeedNode.Add(goSeedNode9);
		arrayGoSeedNode.Add(goSeedNode10);
		arrayGoSeedNode.Add(goSeedNode11);
		arrayGoSeedNode.Add(goSeedNode12);
		arrayGoSeedNode.Add(goSeedNode13);
		arrayGoSeedNode.Add(goSeedNode14);
		arrayGoSeedNode.Add(goSeedNode15);
		arrayGoSeedNode.Add(goSeedNode16);
		arrayGoSeedNode.Add(goSeedNode17);
		arrayGoSeedNode.Add(goSeedNode18);
		arrayGoSeedNode.Add(goSeedNode19);
		arrayGoSeedNode.Add(goSeedNode20);
		arrayGoSeedNode.Add(goSeedNode21);
		arrayGoSeedNode.Add(goSeedNode22);
		arrayGoSeedNode.Add(goSeedNode23);
		arrayGoSeedNode.Add(goSeedNode24);
		arrayGoSeedNode.Add(goSeedNode25);
		arrayGoSeedNode.Add(goSeedNode26);
		arrayGoSeedNode.Add(goSeedNode27);
		arrayGoSeedNode.Add(goSeedNode28);
		arrayGoSeedNode.Add(goSeedNode29);
		arrayGoSeedNode.Add(goSeedNode30);
		arrayGoSeedNode.Add(goSeedNode31);
		//容器绘制
		if (player.totalSeedContainerCount == 0) {
			// One of the four container objects is hidden per unit of totalSeedContainerCount,
			// starting from container 0. For example, a count of 2 hides 0 and 1 and shows 2 and
			// 3; a count of 4 or more hides all four.
			goSeedContainer0.SetActive(true);
			goSeedContainer1.SetActive(true);
			goSeedContainer2.SetActive(true);
			goSeedContainer3.SetActive(true);
		} else if (player.totalSeedContainerCount == 1) {
			goSeedContainer0.SetActive(false);
			goSeedContainer1.SetActive(true);
			goSeedContainer2.SetActive(true);
			goSeedContainer3.SetActive(true);
		} else if (player.totalSeedContainerCount == 2) {
			goSeedContainer0.SetActive(false);
			goSeedContainer1.SetActive(false);
			goSeedContainer2.SetActive(true);
			goSeedContainer3.SetActive(true);
		} else if (player.totalSeedContainerCount == 3) {
			goSeedContainer0.SetActive(false);
			goSeedContainer1.SetActive(false);
			goSeedContainer2.SetActive(false);
			goSeedContainer3.SetActive(true);
		} else {
			goSeedContainer0.SetActive(false);
			goSeedContainer1.SetActive(false);
			goSeedContainer2.SetActive(false);
			goSeedContainer3.SetActive(false);
		}
		//初始化容器种子
		if (player.librarySeedLeft == null) {
			// Each container is shown only when its model field is non-null. The sprite comes from
			// the same arrayFrameFlower lookup (type, subtype, entry 6) that the combine result
			// uses later.
			goSeedLeft.SetActive(false);
			leftContainerPrepared = false;
		} else {
			goSeedLeft.SetActive(true);
			SeedModel modelLeft = player.librarySeedLeft;
			goSeedLeft.GetComponent<UISprite>().spriteName = gm.arrayFrameFlower[modelLeft.flowerType][modelLeft.flowerSubType][6];
			leftContainerPrepared = true;
		}
		if (player.librarySeedRight == null) {
			goSeedRight.SetActive(false);
			rightContainerPrepared = false;
		} else {
			goSeedRight.SetActive(true);
			SeedModel modelRight = player.librarySeedRight;
			goSeedRight.GetComponent<UISprite>().spriteName = gm.arrayFrameFlower[modelRight.flowerType][modelRight.flowerSubType][6];
			rightContainerPrepared = true;
		}
		if (player.librarySeedResult == null) {
			goSeedResult.SetActive(false);
			resultContainerPrepared = false;
		} else {
			goSeedResult.SetActive(true);
			SeedModel modelResult = player.librarySeedResult;
			goSeedResult.GetComponent<UISprite>().spriteName = gm.arrayFrameFlower[modelResult.flowerType][modelResult.flowerSubType][6];
			resultContainerPrepared = true;
		}
		// Zero means no combine has been recorded, so the machine starts usable.
		if (player.lastHechengTime == 0) {
			machineCanClick = true;
			goMachineStartMask.SetActive(false);
		} else {
			// Whole seconds, the unit lastHechengTime is stored in.
			long curTime = DateTime.Now.Ticks / TimeSpan.TicksPerSecond;
			long delta = curTime - player.lastHechengTime;
			if (delta >= 40 * 60) {
				machineCanClick = true;
				goMachineStartMask.SetActive(false);
			} else {
				machineCanClick = false;
				goMachineStartMask.SetActive(true);
				// The mask fills by the share of the 2400-second cooldown still left. For example,
				// a delta of 600 gives (2400 − 600) / 2400 = 0.75.
				goMachineStartMask.GetComponent<UISprite>().fillAmount = (40 * 60 - delta) / (40f * 60f);
			}
		}
		//提交解锁的种子盘
		for (int i = 0; i < arrayGoSeedNode.Count; i++) {
			// This pass resets every unlocked plate to an empty, non-draggable view wired to the
			// shared drag sprite. The next loop then fills only the plates that hold stored seeds.
			GameObject goSeedNode = arrayGoSeedNode[i] as GameObject;
			SeedInCellNode scriptSeedNode = goSeedNode.GetComponent<SeedInCellNode>();
			// 12 plates are open at first and 5 more per unit of totalSeedContainerCount. A count
			// of 2 opens indices 0–21, and a count of 4 opens all 32.
			if (i < (12 + player.totalSeedContainerCount * 5)) {
				goSeedNode.SetActive(true);
				goSeedNode.GetComponent<UIDragDropItem>().enabled = false;
				scriptSeedNode.goSeedMove = goSeedMove;
				scriptSeedNode.parentNode = gameObject;
				scriptSeedNode.InitView(null);
			} else {
				goSeedNode.SetActive(false);
			}
		}
		//种子盘iew绘制
		for (int i = 0; i < player.arraySeedInGround.Count; i++) {
			SeedModel modelSeedNode = player.arraySeedInGround[i];
			// The plate is chosen by the model's containerPosition. Its seedIndex is set to the
			// model's place in arraySeedInGround, which the drag callbacks use to find the model
			// again.
			GameObject goSeedNode = arrayGoSeedNode[modelSeedNode.containerPosition] as GameObject;
			// Only stacks with at least one seed can be dragged; a zero-count model still gets its
			// view drawn.
			if (modelSeedNode.seedCount > 0) {
				goSeedNode.GetComponent<UIDragDropItem>().enabled = true;
			}
			SeedInCellNode scriptSeedNode = goSeedNode.GetComponent<SeedInCellNode>();
			scriptSeedNode.seedIndex = i;
			scriptSeedNode.InitView(modelSeedNode);
		}
		//拖动种子节点
		goSeedMove.GetComponent<UIDragDropItem>().enabled = false;
		goSeedMove.GetComponent<SeedInCellNode>().parentNode = gameObject;
		goSeedMove.GetComponent<SeedInCellNode>().goSeedMove = goSeedMove;
		goSeedMove.SetActive(false);
		//按钮响应
		UIEventListener.Get(buttonExit).onClick = ActionExit;
		UIEventListener.Get(goMachineStart).onClick = ActionStart;
		UIEventListener.Get(warningPanelClose).onClick = ActionWarningPanelClose;
		UIEventListener.Get(goSeedLeft).onClick = ActionSeedLeft;
		UIEventListener.Get(goSeedRight).onClick = ActionSeedRight;
		UIEventListener.Get(goSeedResult).onClick = ActionSeedResult;
		//显示文字初始化
		buttonExit.GetComponentInChildren<UILabel>().text = Localization.Get("ButtonExit");
	}

	// Update is called once per frame
	void Update() {
		// The clock is read only while the mask is showing. Once 2400 seconds have passed, hiding
		// the mask stops these checks and unlocks the machine.
		if (goMachineStartMask.activeSelf) {
			long curTime = DateTime.Now.Ticks / TimeSpan.TicksPerSecond;
			long delta = curTime - player.lastHechengTime;
			if (delta >= 40 * 60) {
				machineCanClick = true;
				goMachineStartMask.SetActive(false);
			} else {
				goMachineStartMask.GetComponent<UISprite>().fillAmount = (40 * 60 - delta) / (40f * 60f);
			}
		}
	}

	////以下代码负责响应button//////////////////////////////

	void ActionExit(GameObject button) {
		// A pending animation or an open warning blocks leaving the scene.
		if (!canOperate)
			return;
		soundCloselibrary.Play();
		// The audio switch below still runs in this frame, because the scene change completes
		// later.
		SceneManager.LoadScene("GroundScene");
		//背景声更换
		LLAudioManager manager = LLAudioManager.Instance;
		if (!player.isMusicOff) {
			manager.Play("ground-background");
		} else {
			manager.Stop();
		}
	}

	void ActionStart(GameObject button) {
		// The cooldown check comes first, so a tap during cooldown does nothing: no click sound
		// and no warning.
		if (!machineCanClick) {
			return;
		}
		if (!canOperate) {
			return;
		}
		soundClick.Play();
		//合成条件
		if (resultContainerPrepared) {
			// Combining is refused while a result is still waiting to be collected. Each warning
			// sets canOperate to false, and only closing the panel clears it.
			warningPanel.SetActive(true);
			warningPanelLabel.text = Localization.Get("LibraryMoveResultSeed");
			canOperate = false;
		} else if (!leftContainerPrepared || !rightContainerPrepared) {
			warningPanel.SetActive(true);
			warningPanelLabel.text = Localization.Get("LibraryMoveSeed");
			canOperate = false;
		} else {
			// A non-empty return is used as a localization key for the refusal message. An empty
			// string lets the combine go ahead.
			string hechengMessage = SeedModel.ValidHecheng(player.librarySeedLeft, player.librarySeedRight);
			if (hechengMessage.Length > 0) {
				warningPanel.SetActive(true);
				warningPanelLabel.text = Localization.Get(hechengMessage);
				canOperate = false;
			} else {
				// Input stays locked from here until the last delayed callback of either outcome.
				canOperate = false;
				// A null result means the combine failed. The failure path still plays the effects
				// and starts the cooldown, and the two input seeds stay in their containers.
				SeedModel resultSeed = SeedModel.InitWithSeed(player.librarySeedLeft, player.librarySeedRight);
				//界面动画
				if (resultSeed != null) {
					// The model gets the result at once, but resultContainerPrepared and the
					// result sprite change only in the later reveal callback.
					player.librarySeedResult = resultSeed;
					soundCombineSucc.Play();
					// The inputs fade out over 3 seconds after a 7-second delay, so they finish by
					// 10 seconds, just before the 10.5 callback below hides them.
					TweenAlpha tweenAlphaLeft = UITweener.Begin<TweenAlpha>(goSeedLeft, 3f);
					tweenAlphaLeft.from = 1f;
					tweenAlphaLeft.to = 0f;
					tweenAlphaLeft.delay = 7f;
					TweenAlpha tweenAlphaRight = UITweener.Begin<TweenAlpha>(goSeedRight, 3f);
					tweenAlphaRight.from = 1f;
					tweenAlphaRight.to = 0f;
					tweenAlphaRight.delay = 7f;
				} else {
					soundCombineFail.Play();
				}
				// Both paths restart the input particles by stopping and then playing them.
				ParticleSystem psLeft = goSeedLeft.GetComponent<ParticleSystem>();
				psLeft.Stop();
				psLeft.Play();
				ParticleSystem psRight = goSeedRight.GetComponent<ParticleSystem>();
				psRight.Stop();
				psRight.Play();
				//动画播放状态设置
				machineCanClick = false;
				// The cooldown start is stored in whole seconds, the same unit that Start and
				// Update subtract from.
				player.lastHechengTime = System.DateTime.Now.Ticks / TimeSpan.TicksPerSecond;
				goMachineStartMask.SetActive(true);
				// The delayed callback is timed to wait for this machine animation.
				goMachinePin.GetComponent<Animator>().SetTrigger("ib");
				//需要等待动画播放
				this.StartCoroutine(DelayToInvoke.DelayToInvokeDo(
					delegate () {
						// resultSeed is captured by the closures, so the outcome chosen above
						// decides which branch runs later.
						if (resultSeed != null) {
							//作用于数据修改
							goSeedLeft.GetComponent<UISprite>().alpha = 1;
							goSeedLeft.SetActive(false);
							goSeedRight.GetComponent<UISprite>().alpha = 1;
							goSeedRight.SetActive(false);
							leftContainerPrepared = false;
							rightContainerPrepared = false;
							player.librarySeedLeft = null;
							player.librarySeedRight = null;
							//作用于数据显示
							goSeedResultEffect.SetActive(true);
							// The star effect plays first, and after a further 1 the result sprite
							// appears, input unlocks and the state is saved.
							goSeedResultStar.GetComponent<ParticleSystem>().Play();
							this.StartCoroutine(DelayToInvoke.DelayToInvokeDo(
								delegate () {
									//显示结果节点
									goSeedResult.SetActive(true);
									goSeedResult.GetComponent<UISprite>().spriteName = gm.arrayFrameFlower[resultSeed.flowerType][resultSeed.flowerSubType][6];
									// resultContainerPrepared becomes true only now, so until the
									// reveal ActionStart and ActionSeedResult both treat the
									// result container as empty.
									resultContainerPrepared = true;
									goSeedResultEffect.SetActive(false);
									canOperate = true;
									//数据储存
									gm.SaveStorage();
								}
								, 1f));
						} else {
							//任务完成粒子设置
							goSeedResultEffect.SetActive(true);
							// On failure only the effect plays. Input unlocks and the state is
							// saved after the same extra 1 wait, and the inputs are left as they
							// were.
							goSeedResultStar.GetComponent<ParticleSystem>().Play();
							//播放够一秒后停止粒子
							this.StartCoroutine(DelayToInvoke.DelayToInvokeDo(
								delegate () {
									goSeedResultEffect.SetActive(false);
									canOperate = true;
									//数据储存
									gm.SaveStorage();
								}
								, 1f));
						}

					}
					, 10.5f));
			}
		}
	}

	void ActionWarningPanelClose(GameObject button) {
		soundClick.Play();
		warningPanel.SetActive(false);
		warningPanelLabel.text = string.Empty;
		// This is what undoes the canOperate = false set by every warning path in this class.
		canOperate = true;
	}

	//种子开始移动动画
	public void AnimationSeedBeginMove(int seedIndex, GameObject seedNode) {
		// Called when a plate starts being dragged, with its index into player.arraySeedInGround.
		// Input stays locked until AnimationSeedEndMove's tween callback finishes.
		canOperate = false;
		SeedModel seedModel = player.arraySeedInGround[seedIndex];
		//当前数目-1
		seedNode.GetComponent<UIPanel>().depth = 100;
		// One seed is taken from the stack up front. A drop into an input container keeps the
		// decrement; a drop on a free plate or an empty place adds it back.
		seedModel.seedCount -= 1;
		//还是重新设置拖拽节点吧
		goSeedMove.SetActive(true);
		// The shared drag sprite is placed over the plate and shows the seed with its tag and
		// count visible.
		goSeedMove.transform.localPosition = seedNode.transform.localPosition;
		SeedInCellNode scriptMove = goSeedMove.GetComponent<SeedInCellNode>();
		scriptMove.goTag.SetActive(true);
		scriptMove.goLabelCount.SetActive(true);
		scriptMove.InitView(seedModel);
		//盘子的显示效果【对号效果】【这里因为对种子盘设置了collider导致panel的对象产生隔离，无法通过panel影响子节点控制显示】
		SeedInCellNode scriptSeed = seedNode.GetComponent<SeedInCellNode>();
		// The plate hides its own tag and count. Changing the panel would not reach these
		// children, because the plate's collider isolates them.
		scriptSeed.goTag.SetActive(false);
		scriptSeed.goLabelCount.SetActive(false);
		//左右容器动画效果
		if (!leftContainerPrepared) {
			// Only empty input containers animate, as a hint of where the seed can go.
			goContainerLeft.GetComponent<UISpriteAnimation>().enabled = true;
		}
		if (!rightContainerPrepared) {
			goContainerRight.GetComponent<UISpriteAnimation>().enabled = true;
		}
		soundSeedMove.Play();
		// The origin is recorded so that every end path can return the plate here.
		lastTouchPosition = seedNode.transform.localPosition;
	}

	//种子结束移动动画
	public void AnimationSeedEndMove(int seedIndex, GameObject seedNode) {
		//左右容器动画效果
		goContainerLeft.GetComponent<UISpriteAnimation>().enabled = false;
		// Both container animations are stopped and reset to their first frame whatever the
		// outcome.
		goContainerLeft.GetComponent<UISprite>().spriteName = "library-container_0";
		goContainerRight.GetComponent<UISpriteAnimation>().enabled = false;
		goContainerRight.GetComponent<UISprite>().spriteName = "library-container_0";
		//响应特效
		bool isSeedNodeInBlank = true;
		//左盘子放置区域
		Rect rectSeedNodeLeft = new Rect(
			new Vector2(
				goContainerLeft.transform.localPosition.x - 62,
				goContainerLeft.transform.localPosition.y - 76),
			new Vector2(124, 152));
		//右盘子放置区
		Rect rectSeedNodeRight = new Rect(
			new Vector2(
				goContainerRight.transform.localPosition.x - 62,
				goContainerRight.transform.localPosition.y - 76),
			new Vector2(124, 152));
		//左盘子
		if (rectSeedNodeLeft.Contains(seedNode.transform.localPosition)) {
			// A container hit box is 124 × 152, centred on the container's local position. A
			// container at (100, 0), for example, accepts x 38–162 and y −76–76. Because of the
			// else-if, a point inside the left box never tests the right box. A filled container
			// leaves isSeedNodeInBlank true, so the plate flies back home.
			if (!leftContainerPrepared) {
				isSeedNodeInBlank = false;
				//动画移回去...
				float timeIntervalLeft = Vector3.Distance(goContainerLeft.transform.localPosition, seedNode.transform.localPosition) / 800f;
				// Tween time is distance divided by 800, a steady speed of 800 units per second. A
				// distance of 400 takes 0.5 s.
				TweenPosition tweenPositionLeft = UITweener.Begin<TweenPosition>(seedNode, timeIntervalLeft);
				tweenPositionLeft.from = seedNode.transform.localPosition;
				tweenPositionLeft.to = goContainerLeft.transform.localPosition;
				EventDelegate.Set(tweenPositionLeft.onFinished, delegate () {
					//显示拽过来的种子
					SeedInCellNode scriptSeedNodeLeft = seedNode.GetComponent<SeedInCellNode>();
					goSeedLeft.SetActive(true);
					// The container copies the dragged plate's current seed sprite instead of
					// looking it up again.
					goSeedLeft.GetComponent<UISprite>().spriteName = scriptSeedNodeLeft.goSeed.GetComponent<UISprite>().spriteName;
					goSeedMove.SetActive(false);
					//种子盘复位
					seedNode.transform.localPosition = lastTouchPosition;
					// The plate itself flew to the container. It snaps back to its origin here and
					// drops back to depth 1.
					seedNode.GetComponent<UIPanel>().depth = 1;
					//数据修改
					SeedModel seedModel = player.arraySeedInGround[seedIndex];
					// The model's seedCount already has the drag's decrement, so the redrawn plate
					// shows the remaining count.
					scriptSeedNodeLeft.goTag.SetActive(true);
					scriptSeedNodeLeft.goLabelCount.SetActive(true);
					scriptSeedNodeLeft.InitView(seedModel);
					//判断是否移除
					if (seedModel.seedCount <= 0) {
						// An emptied stack is removed from the list. Every later model moves down
						// one place, so the loop below rewrites the seedIndex of each affected
						// plate. For example, removing index 2 of 5 gives the old entries 3 and 4
						// the indices 2 and 3.
						scriptSeedNodeLeft.seedIndex = -1;
						player.arraySeedInGround.RemoveAt(seedIndex);
						for (int i = seedIndex; i < player.arraySeedInGround.Count; i++) {
							SeedModel modelTemp = player.arraySeedInGround[i];
							GameObject tempSeedNode = arrayGoSeedNode[modelTemp.containerPosition] as GameObject;
							tempSeedNode.GetComponent<SeedInCellNode>().seedIndex = i;
						}
					}
					// The container gets a fresh one-seed model of the same type, which keeps it
					// separate from the stack it came from.
					leftContainerPrepared = true;
					SeedModel modelLeft = new SeedModel();
					modelLeft.flowerType = seedModel.flowerType;
					modelLeft.flowerSubType = seedModel.flowerSubType;
					modelLeft.seedCount = 1;
					player.librarySeedLeft = modelLeft;
					gm.SaveStorage();
					canOperate = true;
				});

			}
			//右块盘子
		} else if (rectSeedNodeRight.Contains(seedNode.transform.localPosition)) {
			// This mirrors the left-container branch for the right container and fills
			// librarySeedRight.
			if (!rightContainerPrepared) {
				isSeedNodeInBlank = false;
				//动画移回去...
				float timeIntevalRight = Vector3.Distance(goContainerRight.transform.localPosition, seedNode.transform.localPosition) / 800f;
				TweenPosition tweenPositionRight = UITweener.Begin<TweenPosition>(seedNode, timeIntevalRight);
				tweenPositionRight.from = seedNode.transform.localPosition;
				tweenPositionRight.to = goContainerRight.transform.localPosition;
				EventDelegate.Set(tweenPositionRight.onFinished, delegate () {
					//显示拽过来的种子
					SeedInCellNode scriptSeedNodeRight = seedNode.GetComponent<SeedInCellNode>();
					goSeedRight.SetActive(true);
					goSeedRight.GetComponent<UISprite>().spriteName = scriptSeedNodeRight.goSeed.GetComponent<UISprite>().spriteName;
					goSeedMove.SetActive(false);
					//种子盘复位
					seedNode.transform.localPosition = lastTouchPosition;
					seedNode.GetComponent<UIPanel>().depth = 1;
					//数据修改
					SeedModel seedModel = player.arraySeedInGround[seedIndex];
					scriptSeedNodeRight.goTag.SetActive(true);
					scriptSeedNodeRight.goLabelCount.SetActive(true);
					scriptSeedNodeRight.InitView(seedModel);
					//判断是否移除
					if (seedModel.seedCount <= 0) {
						scriptSeedNodeRight.seedIndex = -1;
						player.arraySeedInGround.RemoveAt(seedIndex);
						for (int i = seedIndex; i < player.arraySeedInGround.Count; i++) {
							SeedModel modelTemp = player.arraySeedInGround[i];
							GameObject tempSeedNode = arrayGoSeedNode[modelTemp.containerPosition] as GameObject;
							tempSeedNode.GetComponent<SeedInCellNode>().seedIndex = i;
						}
					}
					rightContainerPrepared = true;
					SeedModel modelRight = new SeedModel();
					modelRight.flowerType = seedModel.flowerType;
					modelRight.flowerSubType = seedModel.flowerSubType;
					modelRight.seedCount = 1;
					player.librarySeedRight = modelRight;
					gm.SaveStorage();
					canOperate = true;
				});

			}
			//其他种子盘区域
		} else {
			// For a drop elsewhere, the first other active plate whose hit box contains the drop
			// point and whose count label reads "0" becomes the target. If none matches, the plate
			// returns home.
			for (int i = 0; i < arrayGoSeedNode.Count; i++) {
				GameObject seedNodeStay = arrayGoSeedNode[i] as GameObject;
				Rect rectSeedNodeStay = new Rect(
					new Vector2(
					seedNodeStay.transform.localPosition.x - 62,
					seedNodeStay.transform.localPosition.y - 76),
					new Vector2(124, 152));
				// Slots are treated as free by the text of their count label, not by the model
				// list.
				SeedInCellNode scriptSeedNodeStay = seedNodeStay.GetComponent<SeedInCellNode>();
				//判断选取的种子盘
				if (seedNodeStay != seedNode &&
					seedNodeStay.activeSelf &&
					rectSeedNodeStay.Contains(seedNode.transform.localPosition) &&
					scriptSeedNodeStay.goLabelCount.GetComponent<UILabel>().text == "0") {
					{
						// The break below stops the loop with i still holding this plate's index,
						// so the callback's use of i later assigns the right containerPosition.
						isSeedNodeInBlank = false;
						//动画
						float timeInterval = Vector3.Distance(seedNodeStay.transform.localPosition, seedNode.transform.localPosition) / 800f;
						// The dragged plate flies to the free plate at 800 units per second.
						TweenPosition tweenPosition = UITweener.Begin<TweenPosition>(seedNode, timeInterval);
						tweenPosition.from = seedNode.transform.localPosition;
						tweenPosition.to = seedNodeStay.transform.localPosition;
						EventDelegate.Set(tweenPosition.onFinished, delegate () {
							//数据修改
							SeedModel seedModel = player.arraySeedInGround[seedIndex];
							// The whole stack moves to the new slot. Adding 1 back undoes the seed
							// taken off when the drag began.
							seedModel.containerPosition = i;
							seedModel.seedCount += 1;
							//种子盘复位
							SeedInCellNode scriptSeedNode = seedNode.GetComponent<SeedInCellNode>();
							// The original slot is cleared: it gets no index, an empty view and
							// dragging is turned off.
							scriptSeedNode.seedIndex = -1;
							scriptSeedNode.goTag.SetActive(true);
							scriptSeedNode.goLabelCount.SetActive(true);
							scriptSeedNode.InitView(null);
							seedNode.GetComponent<UIDragDropItem>().enabled = false;
							seedNode.transform.localPosition = lastTouchPosition;
							seedNode.GetComponent<UIPanel>().depth = 1;
							goSeedMove.SetActive(false);
							//种子花盘修改
							scriptSeedNodeStay.seedIndex = seedIndex;
							scriptSeedNodeStay.goTag.SetActive(true);
							scriptSeedNodeStay.goLabelCount.SetActive(true);
							scriptSeedNodeStay.InitView(seedModel);
							seedNodeStay.GetComponent<UIDragDropItem>().enabled = true;
							gm.SaveStorage();
							canOperate = true;
						});
						break;
					}
				}
			}
		}
		//特效
		if (isSeedNodeInBlank) {
			// This happens when the drop hit nothing usable or hit a filled container. The plate
			// tweens back to its origin.
			float timeInterval = Vector3.Distance(lastTouchPosition, seedNode.transform.localPosition) / 800f;
			TweenPosition tweenPosition = UITweener.Begin<TweenPosition>(seedNode, timeInterval);
			tweenPosition.from = seedNode.transform.localPosition;
			tweenPosition.to = lastTouchPosition;
			EventDelegate.Set(tweenPosition.onFinished, delegate () {
				seedNode.GetComponent<UIPanel>().depth = 1;
				//数据恢复
				SeedModel seedModel = player.arraySeedInGround[seedIndex];
				// The seed taken off at the start of the drag is given back.
				seedModel.seedCount += 1;
				//恢复种子盘外观
				SeedInCellNode scriptSeedNode = seedNode.GetComponent<SeedInCellNode>();
				scriptSeedNode.InitView(seedModel);
				scriptSeedNode.goTag.SetActive(true);
				scriptSeedNode.goLabelCount.SetActive(true);
				//种子移动精灵的状态修改
				goSeedMove.SetActive(false);
				canOperate = true;
			});
		} else {
			// A drop on a free slot or an empty place lands here; its tween's callback unblocks
			// input when the move ends.
			seedNode.GetComponent<UIPanel>().depth = 1;
		}
	}

	//左容器
	void ActionSeedLeft(GameObject button) {
		// A tap on a filled left container returns its seed to the grid. An empty container
		// ignores the tap.
		if (!canOperate)
			return;
		if (leftContainerPrepared) {
			soundSeedMove.Play();
			SeedModel seedModelContainer = player.librarySeedLeft;
			SeedModel newSeedModel = null;
			bool replaceOldSeed = false; //是否覆盖在原来的容器
			int seedIndex = -1;
			// The seed first joins the first stack of the same type and subtype that still has
			// seeds; its count goes up by one right away.
			for (int i = 0; i < player.arraySeedInGround.Count; i++) {
				SeedModel seedModel = player.arraySeedInGround[i];
				if (seedModel.flowerType == seedModelContainer.flowerType && seedModel.flowerSubType == seedModelContainer.flowerSubType && seedModel.seedCount > 0) {
					seedIndex = i;
					seedModel.seedCount += 1;
					newSeedModel = seedModel;
					replaceOldSeed = true;
					break;
				}
			}
			//新容纳一个种子
			if (!replaceOldSeed) {
				//假如超出容器上限
				if (player.arraySeedInGround.Count >= (12 + player.totalSeedContainerCount * 5)) {
					// A new stack is refused once the list holds as many models as there are open
					// plates (12 + 5 per container count). The seed then stays in the container
					// and a warning locks input until it is closed.
					warningPanel.SetActive(true);
					warningPanelLabel.text = Localization.Get("LibraryNeedMoreBox");
					canOperate = false;
					return;
				} else {
					// Marks every position held by a model that has seeds, so the new stack takes
					// the lowest free one. For example, with 0, 1 and 3 held it goes to 2.
					bool[] arrayBool = new bool[32];
					for (int i = 0; i < arrayBool.Length; i++) {
						arrayBool[i] = false;
					}
					foreach (SeedModel seedModel in player.arraySeedInGround) {
						if (seedModel.containerPosition < arrayBool.Length) {
							if (seedModel.seedCount > 0) {
								arrayBool[seedModel.containerPosition] = true;
							}
						}
					}
					newSeedModel = new SeedModel();
					newSeedModel.flowerType = seedModelContainer.flowerType;
					newSeedModel.flowerSubType = seedModelContainer.flowerSubType;
					newSeedModel.seedCount = 1;
					for (int i = 0; i < arrayBool.Length; i++) {
						if (!arrayBool[i]) {
							newSeedModel.containerPosition = i;
							break;
						}
					}
					// The new model's index is the list count before Add, which is where Add puts
					// it.
					seedIndex = player.arraySeedInGround.Count;
					player.arraySeedInGround.Add(newSeedModel);
				}
			}
			// The model changes are done here, and gm.SaveStorage after the tween setup saves them
			// without waiting for the animation.
			canOperate = false;
			//开启动画
			goSeedMove.SetActive(true);
			// The shared drag sprite starts at the container and shows only the seed, without tag
			// or count, while it flies.
			goSeedMove.transform.localPosition = goSeedLeft.transform.localPosition;
			goSeedMove.GetComponent<UIPanel>().depth = 100;
			SeedInCellNode scriptMove = goSeedMove.GetComponent<SeedInCellNode>();
			scriptMove.InitView(newSeedModel);
			scriptMove.goTag.SetActive(false);
			scriptMove.goLabelCount.SetActive(false);
			// The container is cleared at once; the flight only animates a move that has already
			// happened.
			player.librarySeedLeft = null;
			leftContainerPrepared = false;
			goSeedLeft.SetActive(false);
			// The target is the merged stack's plate or the new stack's plate.
			GameObject seedNodeStay = arrayGoSeedNode[newSeedModel.containerPosition] as GameObject;
			// Tween time is distance divided by 800, the same speed the drag returns use.
			float timeInterval = Vector3.Distance(seedNodeStay.transform.localPosition, goSeedMove.transform.localPosition) / 800f;
			TweenPosition tweenPosition = UITweener.Begin<TweenPosition>(goSeedMove, timeInterval);
			tweenPosition.from = goSeedMove.transform.localPosition;
			tweenPosition.to = seedNodeStay.transform.localPosition;
			// When the flight ends, the target plate becomes draggable, gets the model's list
			// index and redraws. Then the drag sprite hides and input unlocks.
			EventDelegate.Set(tweenPosition.onFinished, delegate () {
				goSeedMove.GetComponent<UIPanel>().depth = 1;
				seedNodeStay.GetComponent<UIDragDropItem>().enabled = true;
				seedNodeStay.GetComponent<SeedInCellNode>().seedIndex = seedIndex;
				seedNodeStay.GetComponent<SeedInCellNode>().InitView(newSeedModel);
				goSeedMove.SetActive(false);
				canOperate = true;
			});
			//数据储存
			gm.SaveStorage();
		}
	}

	//右容器
	void ActionSeedRight(GameObject button) {
		if (!canOperate)
			return;
		// The same return-to-grid steps as ActionSeedLeft, with the right container as source; it
		// clears librarySeedRight.
		if (rightContainerPrepared) {
			soundSeedMove.Play();
			SeedModel seedModelContainer = player.librarySeedRight;
			SeedModel newSeedModel = null;
			bool replaceOldSeed = false; //是否覆盖在原来的容器
			int seedIndex = -1;
			for (int i = 0; i < player.arraySeedInGround.Count; i++) {
				SeedModel seedModel = player.arraySeedInGround[i];
				if (seedModel.flowerType == seedModelContainer.flowerType && seedModel.flowerSubType == seedModelContainer.flowerSubType && seedModel.seedCount > 0) {
					seedIndex = i;
					seedModel.seedCount += 1;
					newSeedModel = seedModel;
					replaceOldSeed = true;
					break;
				}
			}
			//新容纳一个种子
			if (!replaceOldSeed) {
				//假如超出容器上限
				if (player.arraySeedInGround.Count >= (12 + player.totalSeedContainerCount * 5)) {
					warningPanel.SetActive(true);
					warningPanelLabel.text = Localization.Get("LibraryNeedMoreBox");
					canOperate = false;
					return;
				} else {
					bool[] arrayBool = new bool[32];
					for (int i = 0; i < arrayBool.Length; i++) {
						arrayBool[i] = false;
					}
					foreach (SeedModel seedModel in player.arraySeedInGround) {
						if (seedModel.containerPosition < arrayBool.Length) {
							if (seedModel.seedCount > 0) {
								arrayBool[seedModel.containerPosition] = true;
							}
						}
					}
					newSeedModel = new SeedModel();
					newSeedModel.flowerType = seedModelContainer.flowerType;
					newSeedModel.flowerSubType = seedModelContainer.flowerSubType;
					newSeedModel.seedCount = 1;
					for (int i = 0; i < arrayBool.Length; i++) {
						if (!arrayBool[i]) {
							newSeedModel.containerPosition = i;
							break;
						}
					}
					seedIndex = player.arraySeedInGround.Count;
					player.arraySeedInGround.Add(newSeedModel);
				}
			}
			canOperate = false;
			//开启动画
			goSeedMove.SetActive(true);
			goSeedMove.transform.localPosition = goSeedRight.transform.localPosition;
			goSeedMove.GetComponent<UIPanel>().depth = 100;
			SeedInCellNode scriptMove = goSeedMove.GetComponent<SeedInCellNode>();
			scriptMove.InitView(newSeedModel);
			scriptMove.goTag.SetActive(false);
			scriptMove.goLabelCount.SetActive(false);
			player.librarySeedRight = null;
			rightContainerPrepared = false;
			goSeedRight.SetActive(false);
			GameObject seedNodeStay = arrayGoSeedNode[newSeedModel.containerPosition] as GameObject;
			float timeInterval = Vector3.Distance(seedNodeStay.transform.localPosition, goSeedMove.transform.localPosition) / 800f;
			TweenPosition tweenPosition = UITweener.Begin<TweenPosition>(goSeedMove, timeInterval);
			tweenPosition.from = goSeedMove.transform.localPosition;
			tweenPosition.to = seedNodeStay.transform.localPosition;
			EventDelegate.Set(tweenPosition.onFinished, delegate () {
				goSeedMove.GetComponent<UIPanel>().depth = 1;
				seedNodeStay.GetComponent<UIDragDropItem>().enabled = true;
				seedNodeStay.GetComponent<SeedInCellNode>().seedIndex = seedIndex;
				seedNodeStay.GetComponent<SeedInCellNode>().InitView(newSeedModel);
				goSeedMove.SetActive(false);
				canOperate = true;
			});
			//数据储存
			gm.SaveStorage();
		}
	}

	//结果容器
	void ActionSeedResult(GameObject button) {
		if (!canOperate)
			return;
		// The same return-to-grid steps as ActionSeedLeft, with the result container as source.
		// This is how a combined seed enters the grid, and it empties the result container so
		// ActionStart can run again.
		if (resultContainerPrepared) {
			soundSeedMove.Play();
			SeedModel seedModelContainer = player.librarySeedResult;
			SeedModel newSeedModel = null;
			bool replaceOldSeed = false; //是否覆盖在原来的容器
			int seedIndex = -1;
			for (int i = 0; i < player.arraySeedInGround.Count; i++) {
				SeedModel seedModel = player.arraySeedInGround[i];
				if (seedModel.flowerType == seedModelContainer.flowerType && seedModel.flowerSubType == seedModelContainer.flowerSubType && seedModel.seedCount > 0) {
					seedIndex = i;
					seedModel.seedCount += 1;
					newSeedModel = seedModel;
					replaceOldSeed = true;
					break;
				}
			}
			//新容纳一个种子
			if (!replaceOldSeed) {
				//假如超出容器上限
				if (player.arraySeedInGround.Count >= (12 + player.totalSeedContainerCount * 5)) {
					warningPanel.SetActive(true);
					warningPanelLabel.text = Localization.Get("LibraryNeedMoreBox");
					canOperate = false;
					return;
				} else {
					bool[] arrayBool = new bool[32];
					for (int i = 0; i < arrayBool.Length; i++) {
						arrayBool[i] = false;
					}
					foreach (SeedModel seedModel in player.arraySeedInGround) {
						if (seedModel.containerPosition < arrayBool.Length) {
							if (seedModel.seedCount > 0) {
								arrayBool[seedModel.containerPosition] = true;
							}
						}
					}
					newSeedModel = new SeedModel();
					newSeedModel.flowerType = seedModelContainer.flowerType;
					newSeedModel.flowerSubType = seedModelContainer.flowerSubType;
					newSeedModel.seedCount = 1;
					for (int i = 0; i < arrayBool.Length; i++) {
						if (!arrayBool[i]) {
							newSeedModel.containerPosition = i;
							break;
						}
					}
					seedIndex = player.arraySeedInGround.Count;
					player.arraySeedInGround.Add(newSeedModel);
				}
			}
			canOperate = false;
			//开启动画
			goSeedMove.SetActive(true);
			goSeedMove.transform.localPosition = goSeedResult.transform.localPosition;
			goSeedMove.GetComponent<UIPanel>().depth = 100;
			SeedInCellNode scriptMove = goSeedMove.GetComponent<SeedInCellNode>();
			scriptMove.InitView(newSeedModel);
			scriptMove.goTag.SetActive(false);
			scriptMove.goLabelCount.SetActive(false);
			// Clearing the result here ends the block that ActionStart's result check puts on
			// combining.
			player.librarySeedResult = null;
			resultContainerPrepared = false;
			goSeedResult.SetActive(false);
			GameObject seedNodeStay = arrayGoSeedNode[newSeedModel.containerPosition] as GameObject;
			float timeInterval = Vector3.Distance(seedNodeStay.transform.localPosition, goSeedMove.transform.localPosition) / 800f;
			TweenPosition tweenPosition = UITweener.Begin<TweenPosition>(goSeedMove, timeInterval);
			tweenPosition.from = goSeedMove.transform.localPosition;
			tweenPosition.to = seedNodeStay.transform.localPosition;
			EventDelegate.Set(tweenPosition.onFinished, delegate () {
				goSeedMove.GetComponent<UIPanel>().depth = 1;
				seedNodeStay.GetComponent<UIDragDropItem>().enabled = true;
				seedNodeStay.GetComponent<SeedInCellNode>().seedIndex = seedIndex;
				seedNodeStay.GetComponent<SeedInCellNode>().InitView(newSeedModel);
				goSeedMove.SetActive(false);
				canOperate = true;
			});
			//数据储存
			gm.SaveStorage();
		}
	}


}
