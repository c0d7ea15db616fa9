/*
 * Runs the ground scene where the player tends potted flowers. Start reads the PlayerModel from
 * GameManager.Instance, sets the tool sprites by upgrade level, builds one FlowerNode per saved
 * pot and wires the click handlers. Update advances each growing pot's health, water and growth
 * from wall-clock seconds and keeps the open order and flower info panels current. A tool click
 * sets one mode (soil, water, a medicine state, a seed index or the net); the next pot click runs
 * that mode's tween, whose finish callback changes the FlowerModel and calls gm.SaveStorage. The
 * canOperate flag blocks new input while an animation or modal panel is up, and the mail icon
 * offers a timed gift or a timed order.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

/// <summary>
/// 主场景控制脚本（由Start界面进入游戏后显示主场景，在主场景中进行植物的养殖、浇水等操作。）
/// 
/// 场景上的对象包含：
/// 按钮：土壤、水壶、工具（除虫剂、肥料、生长剂）、种子、捕虫网、图书馆、退出、小屋
/// 控件：金钱、邮箱（礼物、订单）、警示框、是/否选择框、花朵详情
/// 特效：土壤特效、浇水特效、除虫特效、施肥特效、生长特效、捕网特效
/// </summary>
public class GroundScene : MonoBehaviour
{
		/// <summary>
		/// Input gate. Tool animations, the library lock and the flower info panel clear it, and
		/// their finish or close handlers set it back. The tool, scene, mail and pot handlers
		/// return at once while it is false; the panel buttons do not check it.
		/// </summary>
		bool canOperate = true;

		/// <summary>
		/// Prefab cloned once per seed stack each time InitSeedPanel rebuilds the seed list; it
		/// must carry a DialogSeedCell script.
		/// </summary>
		public GameObject seedCell;
		/// <summary>
		/// Prefab for the floating coin popup; its GoldNode script is given the amount, and the
		/// clone is parented to mainCamera.
		/// </summary>
		public GameObject goldNode;
		/// <summary>
		/// Prefab cloned once per pot in Start; it must carry a UIButton for the click callback and
		/// a FlowerNode script for drawing.
		/// </summary>
		public GameObject flowerNode;
		public GameObject flowerInfoPanel;
		/// <summary>
		/// Prefab for butterflies; EmitAFly puts each clone under FlyPanel and adds it to
		/// arrayFlyNode.
		/// </summary>
		public GameObject flyNode;

		/// <summary>
		/// Effect objects shared by all pots. Each Fall animation moves one to the target pot,
		/// turns on its sprite animation, particles or sound, and hides it again in cleanup.
		/// effectSoil is used by both soil and seed planting.
		/// </summary>
		public GameObject effectSoil;
		public GameObject effectWater;
		public GameObject effectQuchong;
		public GameObject effectHuafei;
		public GameObject effectShengzhang;
		public GameObject effectNet;

		/// <summary>
		/// Coin popups are parented here, so the localPosition given to them is in camera space.
		/// </summary>
		public GameObject mainCamera;

		/// <summary>
		/// Tool icons and their "Hand" copies shown while a mode is active. Start records each
		/// hand's world position so the Init*View methods can put it back after a tween has moved
		/// it.
		/// </summary>
		public GameObject spriteLibrary;
		public GameObject spriteLock;
		public GameObject spriteSoil;
		public GameObject spriteSoilHand;
		public GameObject spriteWater;
		public GameObject spriteWaterHand;
		public GameObject spriteMedicine;
		public GameObject spriteQuchong;
		public GameObject spriteHuafei;
		public GameObject spriteShengzhang;
		public GameObject spriteSeed;
		public GameObject spriteSeedHand;
		public GameObject spriteNet;
		public GameObject spriteNetHand;

		/// <summary>
		/// Panel with the three medicine counts and a use button for each; InitMedicinePanel fills
		/// it when ActionMedicine opens it.
		/// </summary>
		public GameObject MedicinePanel;
		public UILabel labelQuchong;
		public UILabel labelHuafei;
		public UILabel labelShengzhang;
		/// <summary>
		/// SeedGrid holds one cell per stack in player.arraySeedInGround; its children are rebuilt
		/// by InitSeedPanel.
		/// </summary>
		public GameObject SeedPanel;
		public GameObject SeedGrid;
		public UISprite MedicinePanelBackground;
		public UISprite PresentPanelBackground;
		public UISprite PresentPanelImage;
		public UILabel PresentPanelLabel;
		public UIButton PresentPanelOk;
		/// <summary>
		/// Order panel parts. InitOrderPanel switches between the accept/refuse buttons, the
		/// countdown timer and the finish mark according to the order state.
		/// </summary>
		public UISprite OrderPanelBackground;
		public UISprite OrderPanelImage;
		public UILabel OrderPanelMoney;
		public GameObject OrderPanelFinish;
		public GameObject OrderPanelTimer;
		public GameObject OrderPanelOk;
		public GameObject OrderPanelCancel;
		public GameObject OrderPanelClose;

		/// <summary>
		/// Flower info panel parts that InitFlowerInfoPanel refreshes each frame while it is open:
		/// the flower sprite, three progress bars, the remaining-time label, and a pause marker
		/// shown when health or water is within 2 of its death value.
		/// </summary>
		public GameObject FlowerInfoPanelFlower;
		public GameObject FlowerInfoPanelGrow;
		public GameObject FlowerInfoPanelWater;
		public GameObject FlowerInfoPanelHealth;
		public GameObject FlowerInfoPanelSale;
		public GameObject FlowerInfoPanelDelete;		
		public GameObject FlowerInfoPanelClose;
		public GameObject FlowerInfoPanelTimer;
		public GameObject FlowerInfoPanelPause;

		/// <summary>
		/// The mail icon opens either the gift panel or the order panel; spritePresent and
		/// spriteOrder are the animated icons shown beside it.
		/// </summary>
		public GameObject spriteEmail;
		public GameObject spritePresent;
		public GameObject spriteOrder;
		public GameObject PresentPanel;
		public GameObject OrderPanel;

		/// <summary>
		/// General warning box; many handlers set its label and show it, and
		/// ActionWarningPanelClose clears the label and restores input.
		/// </summary>
		public GameObject WarningPanel;
		public UILabel WarningPanelLabel;
		public GameObject WarningPanelClose;

		/// <summary>
		/// Confirmation box for deleting a flower or an empty pot; ActionYesNoPanelOk acts on the
		/// pot at FlowerNodeActiveIndex.
		/// </summary>
		public GameObject YesNoPanel;
		public UILabel YesNoPanelLabel;
		public GameObject YesNoPanelOk;
		public GameObject YesNoPanelCancel;

		/// <summary>
		/// Shows player.totalGoldCount; GoldPanelAdd refreshes it after the coin popup delay.
		/// </summary>
		public UILabel MoneyboardLabel;

		/// <summary>
		/// FlyPanel parents the butterflies; FlowerNodeLayer parents the pot nodes, whose local
		/// positions come from the saved ground coordinates.
		/// </summary>
		public GameObject FlyPanel;
		public GameObject FlowerNodeLayer;

		/// <summary>
		/// Sound effects played by the handlers; the pot nodes get soundFlowerMove in Start.
		/// </summary>
		public AudioSource soundButtonClick;
		public AudioSource soundPresent;
		public AudioSource soundOrder;
		public AudioSource soundGold;
		public AudioSource soundOrderFail;
		public AudioSource soundOrderSucc;
		public AudioSource soundDelete;
		public AudioSource soundLibrary;
		public AudioSource soundLock;
		public AudioSource soundFlowerMove;

		/// <summary>
		/// Buttons whose click handlers Start wires; the three medicine buttons select a medicine
		/// state and close the panel.
		/// </summary>
		public GameObject buttonExit;
		public GameObject buttonGarden;
		public GameObject buttonQuchong;
		public GameObject buttonHuafei;
		public GameObject buttonShengzhang;
		public GameObject buttonMedicineClose;
		public GameObject buttonSeedClose;

		/// <summary>
		/// Cached from GameManager.Instance in Start. This scene changes player in place and calls
		/// gm.SaveStorage after the changes.
		/// </summary>
		GameManager gm;
		PlayerModel player;

		#region 控件处理
		/// <summary>
		/// Soil mode is on while spriteSoilHandActive is true; the saved position lets InitSoilView
		/// put the hand back after a tween.
		/// </summary>
		Vector3 spriteSoilHandPos;
		bool spriteSoilHandActive;

		Vector3 spriteWaterHandPos;
		bool spriteWaterHandActive;

		/// <summary>
		/// spriteMedicineState is 0 for no medicine, 1 for Quchong, 2 for Huafei and 3 for
		/// Shengzhang, matching the buttons that set it; ActionFlowerNode dispatches on it.
		/// </summary>
		Vector3 spriteQuchongPos;
		Vector3 spriteHuafeiPos;
		Vector3 spriteShengzhangPos;
		int spriteMedicineState;

		/// <summary>
		/// spriteSeedState is -1 when no seed is chosen, otherwise an index into
		/// player.arraySeedInGround; AnimationSeedFall uses it to deduct the seed.
		/// </summary>
		Vector3 spriteSeedHandPos;
		int spriteSeedState;

		/// <summary>
		/// Net mode is on while spriteNetActive is true; background clicks only drop the net in
		/// that mode.
		/// </summary>
		Vector3 spriteNetHandPos;
		bool spriteNetActive;

		/// <summary>
		/// Start positions of the order and gift icons, restored when their animations are switched
		/// off.
		/// </summary>
		Vector3 spriteOrderPos;
		Vector3 spritePresentPos;

		/// <summary>
		/// Pot whose info panel is open; the sale, delete and yes/no handlers read it. It is set to
		/// -1 after a pot is removed.
		/// </summary>
		int FlowerNodeActiveIndex;
		/// <summary>
		/// GameObjects parallel to player.arrayFlowerInGround: entry i draws pot i, and node i's
		/// click passes i to ActionFlowerNode, so both lists must be changed together.
		/// </summary>
		ArrayList arrayFlowerNode;
		/// <summary>
		/// Live butterflies; the net catch test walks it, and a catch removes one and emits a new
		/// one.
		/// </summary>
		ArrayList arrayFlyNode;

		/// <summary>
		/// Found by name in Start; its click drops the net through AnimationNetFall.
		/// </summary>
		GameObject TextureBackground;

		/// <summary>
		/// Sets up the scene. gm and player are read first because every later step uses player;
		/// each tool then gets its sprite from the upgrade level, its hand position recorded and
		/// its hand hidden; then the panels, pots, mail check, butterflies and localized texts
		/// follow.
		/// </summary>
		void Start ()
		{
				gm = GameManager.Instance;
				player = gm.player;
				canOperate = true;

				TextureBackground = GameObject.Find ("TextureBackground");

				// At level 0 the lock covers the library; ActionLibrary tests the same level to
				// refuse entry.
				if (player.level == 0) {
						spriteLock.SetActive (true);
				} else {
						spriteLock.SetActive (false);
				}
				UIEventListener.Get (spriteLibrary).onClick = ActionLibrary;

				// soilLevel 0 and 1 pick sprites 1 and 2, and any other value picks 3.
				// InitSoilView later builds the same name as soilLevel + 1, so level 2 gives
				// "ground-soil-3".
				if (player.soilLevel == 0) {
						spriteSoil.GetComponent<UISprite> ().spriteName = "ground-soil-1";
				} else if (player.soilLevel == 1) {
						spriteSoil.GetComponent<UISprite> ().spriteName = "ground-soil-2";
				} else {
						spriteSoil.GetComponent<UISprite> ().spriteName = "ground-soil-3";
				}
				UIEventListener.Get (spriteSoil).onClick = ActionSoil;
				// The hand position is read before the hand is hidden so InitSoilView can restore
				// it after a tween.
				spriteSoilHandPos = spriteSoilHand.transform.position;
				spriteSoilHandActive = false;
				spriteSoilHand.SetActive (false);

				if (player.waterLevel == 0) {
						spriteWater.GetComponent<UISprite> ().spriteName = "ground-water-1";
				} else if (player.waterLevel == 1) {
						spriteWater.GetComponent<UISprite> ().spriteName = "ground-water-2";
				} else {
						spriteWater.GetComponent<UISprite> ().spriteName = "ground-water-3";
				}
				UIEventListener.Get (spriteWater).onClick = ActionWater;
				spriteWaterHandPos = spriteWaterHand.transform.position;
				spriteWaterHandActive = false;
				spriteWaterHand.SetActive (false);

				UIEventListener.Get (spriteMedicine).onClick = ActionMedicine;
				spriteQuchongPos = spriteQuchong.transform.position;
				spriteQuchong.SetActive (false);
				spriteHuafeiPos = spriteHuafei.transform.position;
				spriteHuafei.SetActive (false);
				spriteShengzhangPos = spriteShengzhang.transform.position;
				spriteShengzhang.SetActive (false);
				spriteMedicineState = 0;

				UIEventListener.Get (spriteSeed).onClick = ActionSeed;
				// Clicking the seed hand also goes to ActionSeed, which cancels the chosen seed.
				UIEventListener.Get (spriteSeedHand).onClick = ActionSeed;
				spriteSeedHandPos = spriteSeedHand.transform.position;
				spriteSeedHand.SetActive (false);
				// -1 means no seed is chosen, so InitSeedView shows the seed bag and hides the
				// hand.
				spriteSeedState = -1;

				if (player.netLevel == 0) {
						spriteNet.GetComponent<UISprite> ().spriteName = "ground-net-1-1";
				} else if (player.netLevel == 1) {
						spriteNet.GetComponent<UISprite> ().spriteName = "ground-net-2-1";
				} else {
						spriteNet.GetComponent<UISprite> ().spriteName = "ground-net-3-1";
				}
				UIEventListener.Get (spriteNet).onClick = ActionNet;
				spriteNetHandPos = spriteNetHand.transform.position;
				spriteNetHand.SetActive (false);
				spriteNetActive = false;

				UIEventListener.Get (buttonExit).onClick = ActionExit;
				UIEventListener.Get (buttonGarden).onClick = ActionGarden;
				UIEventListener.Get (buttonQuchong).onClick = ActionQuchong;
				UIEventListener.Get (buttonHuafei).onClick = ActionHuafei;
				UIEventListener.Get (buttonShengzhang).onClick = ActionShengzhang;
				UIEventListener.Get (buttonMedicineClose).onClick = ActionMedicineClose;
				MedicinePanel.SetActive (false);
				UIEventListener.Get (buttonSeedClose).onClick = ActionSeedClose;
				// The seed list is built once here and again each time the panel opens, since
				// planting and gifts change the stacks.
				InitSeedPanel ();
				SeedPanel.SetActive (false);

				UIEventListener.Get (spriteEmail).onClick = ActionEmail;
				spriteOrderPos = spriteOrder.transform.position;
				spritePresentPos = spritePresent.transform.position;

				// This EventDelegate names ActionPresentPanelOk as a string, so renaming that
				// method must update the string too.
				EventDelegate presentPanelOKCallback = new EventDelegate (this, "ActionPresentPanelOk");
				EventDelegate.Add (PresentPanelOk.onClick, presentPanelOKCallback);
				PresentPanel.SetActive (false);

				UIEventListener.Get (OrderPanelOk).onClick = ActionOrderAccept;
				UIEventListener.Get (OrderPanelCancel).onClick = ActionOrderRefuse;
				UIEventListener.Get (OrderPanelClose).onClick = ActionOrderClose;
				OrderPanel.SetActive (false);
				spriteOrder.SetActive (false);
				spritePresent.SetActive (false);

				// Builds one node per saved pot. Each callback gets parameter 0 set to the pot
				// index i, which ActionFlowerNode receives; ActionYesNoPanelOk re-binds these
				// indices when a pot is removed.
				arrayFlowerNode = new ArrayList ();
				for (int i = 0; i < player.arrayFlowerInGround.Count; i++) {
						FlowerModel data = player.arrayFlowerInGround [i];
						GameObject oneFlowerNode = Instantiate (flowerNode) as GameObject;
						oneFlowerNode.transform.parent = FlowerNodeLayer.transform;
						oneFlowerNode.transform.localPosition = new Vector3 (data.groundPositionX, data.groundPositionY, 0);
						oneFlowerNode.transform.localScale = Vector3.one;
						EventDelegate oneFlowerNodeCallback = new EventDelegate (this, "ActionFlowerNode");
						oneFlowerNodeCallback.parameters [0].value = i;
						EventDelegate.Add (oneFlowerNode.GetComponent<UIButton> ().onClick, oneFlowerNodeCallback);
						arrayFlowerNode.Add (oneFlowerNode);
						FlowerNode oneFlowerNodeScript = oneFlowerNode.GetComponent<FlowerNode> ();
						// The sound must be handed over before InitView draws the node.
						oneFlowerNodeScript.soundFlowerMove = this.soundFlowerMove;
						oneFlowerNodeScript.InitView (data);
				}

				// Level 1 players go through the gift check, which calls CheckOrder only when no
				// gift is pending and none is due yet; other levels go straight to the order
				// check.
				if (player.level == 1) {
						CheckPresent ();
				} else {
						CheckOrder ();
				}

				//WarningPanel 提示框处理
				UIEventListener.Get (WarningPanelClose).onClick = ActionWarningPanelClose;
				WarningPanel.SetActive (false);

				//YesNoPanel 是/否选择框处理
				UIEventListener.Get (YesNoPanelOk).onClick = ActionYesNoPanelOk;
				UIEventListener.Get (YesNoPanelCancel).onClick = ActionYesNoPanelCancel;
				YesNoPanel.SetActive (false);

				// Set once here; later changes reach the label through GoldPanelAdd.
				MoneyboardLabel.text = player.totalGoldCount.ToString ();

				//FlowerInfoPanel 花朵详情处理
				UIEventListener.Get (FlowerInfoPanelSale).onClick = ActionFlowerInfoPanelSale;
				UIEventListener.Get (FlowerInfoPanelDelete).onClick = ActionFlowerInfoPanelDelete;
				UIEventListener.Get (FlowerInfoPanelClose).onClick = ActionFlowerInfoPanelClose;
				flowerInfoPanel.SetActive (false);

				arrayFlyNode = new ArrayList ();
				// Schedules eight butterflies, each after its own delay. Random.Range with int
				// arguments excludes the upper bound, so each delay is a whole number from 3 to 14
				// seconds.
				for (int i = 0; i < 8; i++) {
						Invoke ("EmitAFly", UnityEngine.Random.Range (3, 15));
				}

				// Background clicks are routed to the net drop, which returns at once unless net
				// mode is on.
				UIEventListener.Get (TextureBackground).onClick = AnimationNetFall;

				// Any language other than "English" gets the "-zn" or "-zh" sprite variants of the
				// three panel backgrounds.
				if (Localization.language == "English") {
						MedicinePanelBackground.spriteName = "medicine-panle-background";
						PresentPanelBackground.spriteName = "present-background";
						OrderPanelBackground.spriteName = "order-background";
				} else {
						MedicinePanelBackground.spriteName = "medicine-panle-background-zn";
						PresentPanelBackground.spriteName = "present-background-zh";
						OrderPanelBackground.spriteName = "order-background-zh";
				}

				// Button captions come from Localization keys; each button must have a UILabel
				// child.
				FlowerInfoPanelSale.GetComponentInChildren<UILabel> ().text = Localization.Get ("ButtonSale");
				FlowerInfoPanelDelete.GetComponentInChildren<UILabel> ().text = Localization.Get ("ButtonDelete");
				OrderPanelOk.GetComponentInChildren<UILabel> ().text = Localization.Get ("ButtonAccept");
				OrderPanelCancel.GetComponentInChildren<UILabel> ().text = Localization.Get ("ButtonRefuse");
				buttonExit.GetComponentInChildren<UILabel> ().text = Localization.Get ("ButtonExit");
				buttonGarden.GetComponentInChildren<UILabel> ().text = Localization.Get ("ButtonGarden");

				// GotoAppstore runs once, 30 seconds after the scene starts.
				Invoke ("GotoAppstore", 30);
		}

		/// <summary>
		/// Runs each frame: fails an accepted order that has run out, keeps the open order panel
		/// current, advances every growing pot, and refreshes the flower info panel.
		/// </summary>
		void Update ()
		{
				if (player.currentOrder != null) {
						// Ticks / TicksPerSecond gives whole seconds. startTime,
						// lastCalTime and deadTime are all stored in this unit.
						double cost = System.DateTime.Now.Ticks / TimeSpan.TicksPerSecond - player.currentOrder.startTime;
						// An accepted order (state 1) becomes failed (state 3) once 2400 seconds
						// have passed since startTime; 2400 is the 40 * 60 that InitOrderPanel
						// counts down from.
						if (cost >= 2400 && player.currentOrder.state == 1) {
								player.currentOrder.state = 3;
						}

						// State values seen in this class: 0 waits for accept or refuse, 1 is
						// accepted with a countdown, 2 is fulfilled by a sale, 3 has run out.
						if (OrderPanel.activeSelf) {
								if (player.currentOrder.state < 3) {
										InitOrderPanel (player.currentOrder);
								} else if (player.currentOrder.state == 3) {
										soundOrderFail.Play ();
										OrderPanel.SetActive (false);
										player.currentOrder = null;
										InitOrderView (false);
										ShowOrderView (false);
								}
						}
				}

				// Walks the two parallel lists and stops at the shorter one.
				for (int i = 0; i < player.arrayFlowerInGround.Count && arrayFlowerNode != null && i < arrayFlowerNode.Count; i++) {
						GameObject curFlowerNode = arrayFlowerNode [i] as GameObject;
						FlowerModel data = player.arrayFlowerInGround [i];
						// Only levels 1 to 6 are simulated. Planting sets level 0 and the first
						// watering moves it to 1; level 7 is fully grown.
						if (data.isHaveFlower && data.flowerLevel > 0 && data.flowerLevel < 7) {
								long curTime = System.DateTime.Now.Ticks / TimeSpan.TicksPerSecond;
								long delttime = 0;
								// Elapsed time is capped at deadTime, so health and water stop
								// changing after that moment. If lastCalTime is already past
								// deadTime the difference is negative and is treated as zero.
								if (curTime < data.deadTime) {
										delttime = curTime - data.lastCalTime;
								} else {
										delttime = data.deadTime - data.lastCalTime;
								}
								if (delttime <= 0) {
										delttime = 0;
								} else {
										// Health has a grace window: while growTime is at most 3 *
										// 60, health falls only at waterDownSpeed; after that
										// healthDownSpeed is added unless isQuchong. Example:
										// growTime 150 and delttime 60 put 30 seconds inside the
										// window, so health loses waterDownSpeed * 60 +
										// healthDownSpeed * 30.
										if (data.growTime <= 3 * 60) {
												if (delttime <= 3 * 60 - data.growTime) {
														data.health -= FlowerModel.waterDownSpeed * delttime;
												} else {
														//有除虫剂效果状态下，不额外减少健康
														if (data.isQuchong) {
																data.health -= FlowerModel.waterDownSpeed * delttime;
														} else {
																data.health -= FlowerModel.waterDownSpeed * delttime + FlowerModel.healthDownSpeed * (delttime - (3 * 60 - data.growTime));
														}
												}
												data.water -= FlowerModel.waterDownSpeed * delttime;
										} else {
												//有除虫剂效果状态下，不额外减少健康
												if (data.isQuchong) {
														data.health -= FlowerModel.waterDownSpeed * delttime;
												} else {
														data.health -= (FlowerModel.waterDownSpeed + FlowerModel.healthDownSpeed) * delttime;
												}
												data.water -= FlowerModel.waterDownSpeed * delttime;
										}
										// Clamps health to 100 at the top and to
										// FlowerModel.deadHealth at the bottom.
										if (data.health > 100) {
												data.health = 100;
										} else if (data.health < FlowerModel.deadHealth) {
												//死亡时的健康度是定值
												data.health = FlowerModel.deadHealth;
										}
										if (data.water > 100) {
												data.water = 100;
										} else if (data.water < FlowerModel.deadWater) {
												//死亡时水分含量是定值
												data.water = FlowerModel.deadWater;
										}
										// The level comes from growTime plus the paramShengzhang
										// bonus against thresholds in seconds: 60, 180, 360, 600,
										// 900 and 1260 for levels 2 to 7. Example: growTime 500
										// plus a bonus of 480 gives 980, which is level 6.
										data.growTime += delttime;
										int level = -1;
										if (data.growTime + data.paramShengzhang >= 21 * 60) {
												level = 7;
										} else if (data.growTime + data.paramShengzhang >= 15 * 60) {
												level = 6;
										} else if (data.growTime + data.paramShengzhang >= 10 * 60) {
												level = 5;
										} else if (data.growTime + data.paramShengzhang >= 6 * 60) {
												level = 4;
										} else if (data.growTime + data.paramShengzhang >= 3 * 60) {
												level = 3;
										} else if (data.growTime + data.paramShengzhang >= 1 * 60) {
												level = 2;
										} else {
												level = 1;
										}
										// Must move to now so the next frame counts only the
										// seconds after this one.
										data.lastCalTime = curTime;
										// Runs once, on the frame a flower first reaches level 7,
										// since flowerLevel is not yet 7 here.
										if (level == 7 && data.flowerLevel != 7) {
												curFlowerNode.GetComponent<FlowerNode> ().ChangeFlowerFinalLevel ();
												//存储盆栽树的状态类型                                        
												int index = 0;
												// Flattens (flowerType, flowerSubType) to an index
												// into arraySeedGot by adding the sub-type counts of
												// every earlier type in gm.arrayFrameFlower.
												// Example: with types of 4 and 5 sub-types, type 2
												// sub-type 1 gives 4 + 5 + 1 = 10. CreateOrder maps
												// indices back the same way.
												for (int j = 0; j < data.flowerType && j < gm.arrayFrameFlower.Length; j++) {
														index += gm.arrayFrameFlower [j].Length;
												}
												index += data.flowerSubType;
												// The mark and the save happen only for an index
												// inside arraySeedGot.
												if (index >= 0 && index < player.arraySeedGot.Length) {
														player.arraySeedGot [index] = true;
														data.flowerLevel = level;
														gm.SaveStorage ();
												}

												// Counts every marked entry; the total is the figure
												// passed to the report call below.
												int count = 0;
												for (int j = 0; j < player.arraySeedGot.Length; j++) {
														if (player.arraySeedGot [j] == true) {
																count++;
														}
												}
												//判断是否登录
												bool isConnectedGG = gm.jo.Call<bool> ("IsConnected");
												// The count is only reported when the "IsConnected"
												// call returns true.
												if (isConnectedGG) {
														//记录盆栽状态数量
														gm.jo.Call ("ReportScoreFlowerKinds", count);
												}

										}
										// Set after the level-7 block on every pass, and the node
										// is redrawn from the updated model.
										data.flowerLevel = level;  
										curFlowerNode.GetComponent<FlowerNode> ().InitView (data);
								} 
						}
				} 

				//花朵详情窗口更新数据
				if (flowerInfoPanel.activeSelf) {
						// Relies on FlowerNodeActiveIndex being a valid pot index while the panel
						// is open; ActionFlowerNode sets the index just before opening it.
						FlowerModel data = player.arrayFlowerInGround [FlowerNodeActiveIndex];
						InitFlowerInfoPanel (data);
				}
		}
		#endregion
		
		#region 飞虫
		//动态构建蝴蝶
		void EmitAFly ()
		{
				// Called by the timed Invokes from Start and once after each catch, so a catch
				// leaves the butterfly count unchanged.
				GameObject oneFly = Instantiate (flyNode) as GameObject;
				oneFly.transform.parent = FlyPanel.transform;
				arrayFlyNode.Add (oneFly);
		}
		#endregion
		
		#region 礼物      
		//刚进入游戏或者上次受赠已经过期12h，赠送礼物
		void CheckPresent ()
		{
				// A gift is created when none was ever given (lastPresentTime 0) or more than 12 *
				// 60 * 60 = 43200 seconds have passed since the last one; an unclaimed gift is
				// shown again. The mail sprite is reset to closed first.
				UISprite emailSprite = spriteEmail.GetComponent<UISprite> ();
				emailSprite.spriteName = "ground-email-close";
				emailSprite.MakePixelPerfect ();

				PresentModel data = player.currentPresent;
				long lastPresentTime = player.lastPresentTime;
				if (data == null) {
						if (lastPresentTime == 0) {
								CreatePresent ();
								ShowPresentView (true);
								InitPresentView (true);
						} else {
								long curTime = System.DateTime.Now.Ticks / TimeSpan.TicksPerSecond;
                
								// Example: last gift at second 100000 and now 143200 gives 43200,
								// which is not greater than 43200, so no gift yet; one second
								// later a new gift is created.
								if (curTime - lastPresentTime > 12 * 60 * 60) {
										CreatePresent ();
										ShowPresentView (true);
										InitPresentView (true);
								} else {
										ShowPresentView (false);
										CheckOrder ();
								}
						}
				} else {
						
						ShowPresentView (true);
						InitPresentView (true);
				}
		}

		//显示或隐藏赠送礼物
		void ShowPresentView (bool show)
		{
				// Shows or hides the gift icon only; InitPresentView handles its animation.
				spritePresent.SetActive (show);
		}
    
		//显示或隐藏赠送动画
		void InitPresentView (bool active)
		{
				// Turning the animation off puts the icon back at its recorded start position,
				// since the animation may have moved it.
				Animator animator = spritePresent.GetComponent<Animator> ();
				animator.SetBool ("ib", active);
				
				if (!active) {
					
						spritePresent.transform.position = spritePresentPos;
				} 
		}

		//设置赠送礼物界面
		void InitPresentPanel (PresentModel data)
		{
				// Frame [6] of the flower's sprite list is the picture used for gifts and the seed
				// hand.
				PresentPanelImage.spriteName = gm.arrayFrameFlower [data.flowerType] [data.flowerSubType] [6];
				PresentPanelLabel.text = data.gold.ToString ();
		}

		//创建赠送礼物
		void CreatePresent ()
		{
				// Draws rand in 0..99 and maps bands to a type and gold: 0-27 type 0 (20), 28-52
				// type 1 (30), 53-72 type 2 (40), 73-84 type 3 (50), 85-92 type 4 (60), 93-96 type
				// 5 (70), 97-98 type 6 (80), 99 type 7 (100). So type 0 comes up 28 times in 100
				// and type 7 once.
				PresentModel data = new PresentModel ();
				int rand = UnityEngine.Random.Range (0, 100);
				if (rand < 28) {
						data.flowerType = 0;
						data.gold = 20;
				} else if (rand < 53) {
						data.flowerType = 1;
						data.gold = 30;
				} else if (rand < 73) {
						data.flowerType = 2;
						data.gold = 40;
				} else if (rand < 85) {
						data.flowerType = 3;
						data.gold = 50;
				} else if (rand < 93) {
						data.flowerType = 4;
						data.gold = 60;
				} else if (rand < 97) {
						data.flowerType = 5;
						data.gold = 70;
				} else if (rand < 99) {
						data.flowerType = 6;
						data.gold = 80;
				} else {
						data.flowerType = 7;
						data.gold = 100;
				}
				// Int Random.Range excludes the upper bound, so the sub-type is a valid index into
				// that type's frames.
				data.flowerSubType = UnityEngine.Random.Range (0, gm.arrayFrameFlower [data.flowerType].Length);
				player.currentPresent = data;
				// The time is stamped when the gift is created, so the 12-hour wait counts from
				// its appearance rather than from its claim.
				player.lastPresentTime = System.DateTime.Now.Ticks / TimeSpan.TicksPerSecond;
				gm.SaveStorage ();
		}
		#endregion
		
		#region 收取礼物
    
		//关闭赠送礼物界面并领取礼物
		void ActionPresentPanelOk ()
		{

				// Claims the gift when ValidateCanReceivePresent allows it and then moves on to
				// the order check; otherwise the gift icon comes back and a warning is shown.
				soundButtonClick.Play ();
				PresentPanel.SetActive (false);

				UISprite emailSprite = spriteEmail.GetComponent<UISprite> ();
				emailSprite.spriteName = "ground-email-close";
				emailSprite.MakePixelPerfect ();

				PresentModel data = player.currentPresent;
				if (ValidateCanReceivePresent (data)) {
						ReceivePresent (data);
						CheckOrder ();
				} else {
						ShowPresentView (true);
						InitPresentView (true);
            
						WarningPanel.SetActive (true);
						WarningPanelLabel.text = Localization.Get ("LibraryNeedMoreBox");
				}
		}
		//检验是否可以领取
		bool ValidateCanReceivePresent (PresentModel data)
		{
				// Returns true at once if the gift's flower already has a non-empty stack, since
				// claiming only raises that count. Otherwise emptyContainer counts the non-empty
				// stacks and must be below 12 + 5 * totalSeedContainerCount; with a count of 1 the
				// limit is 17, so 16 stacks pass and 17 fail. Stacks with seedCount 0 are not
				// counted.
				int emptyContainer = 0;
				for (int i = 0; i < player.arraySeedInGround.Count; i++) {
						SeedModel oneSeed = player.arraySeedInGround [i];
						if (oneSeed.flowerType == data.flowerType && oneSeed.flowerSubType == data.flowerSubType && oneSeed.seedCount > 0) {
								return true;
						} else if (oneSeed.seedCount > 0) {
								emptyContainer++;
						}
				}
				if (emptyContainer < 12 + 5 * player.totalSeedContainerCount) {
						return true;
				} else {
						return false;
				}
		}
    
		//赠送礼物收取
		void ReceivePresent (PresentModel data)
		{
				// The gold is credited at once and saved below; the money label updates 1.4 s
				// later, as the coin popup lands.
				GameObject goldShow = Instantiate (goldNode) as GameObject;
				// The coin popup starts 60 units above the gift panel.
				goldShow.transform.parent = mainCamera.transform;
				goldShow.transform.localPosition = PresentPanel.transform.localPosition + new Vector3 (0, 60, 0);
				goldShow.transform.localScale = Vector3.one;
				GoldNode goldShowScript = goldShow.GetComponent<GoldNode> ();
				goldShowScript.GoldNumber = data.gold;
				player.totalGoldCount += data.gold;
				StartCoroutine (DelayToInvoke.DelayToInvokeDo (() => {
						GoldPanelAdd (data.gold);
				}, 1.4f));

				soundGold.Play ();

				//种子库添加礼物                
				SeedModel one = new SeedModel ();
				// Reads player.currentPresent, which must still be set here; it is cleared just
				// below.
				one.flowerType = player.currentPresent.flowerType;
				one.flowerSubType = player.currentPresent.flowerSubType;
				one.seedCount = 1;
        
				player.currentPresent = null;
				ShowPresentView (false);
				bool isFind = false;
				foreach (SeedModel item in player.arraySeedInGround) {
						if (item.flowerType == one.flowerType && item.flowerSubType == one.flowerSubType && item.seedCount > 0) {
								item.seedCount++;
								isFind = true;
								break;
						}
				}
				if (!isFind) {
						// Finds the lowest containerPosition in 0..31 not held by a non-empty
						// stack. Example: stacks at 0, 1 and 3 give position 2.
						bool[] arrayFlag = new bool[32];
						for (int j = 0; j < arrayFlag.Length; j++) {
								arrayFlag [j] = false;
						}
						foreach (SeedModel itemseed in player.arraySeedInGround) {
								if (itemseed.containerPosition < arrayFlag.Length && itemseed.seedCount > 0) {
										arrayFlag [itemseed.containerPosition] = true;
								}
						}
						for (int j = 0; j < arrayFlag.Length; j++) {
								if (!arrayFlag [j]) {
										one.containerPosition = j;
										break;
								}
						}
						player.arraySeedInGround.Add (one);
				}
        
				// Saves the gold, the cleared gift and the seed change together.
				gm.SaveStorage ();
		}
    
		//赠送礼物收取金币，更新
		void GoldPanelAdd (int gold)
		{
				// Shows the gold already credited and replays the money board animation. The gift,
				// order and butterfly rewards all use this path.
				MoneyboardLabel.text = player.totalGoldCount.ToString ();
				MoneyboardLabel.GetComponent<Animator> ().Play ("ground_moneyboard_change");
		}
    
		#endregion
		
		#region 物种订单
		//刚进入游戏或者上次订单已经过期1h，创建订单
		void CheckOrder ()
		{
				// Same pattern as CheckPresent with a 60 * 60 = 3600 second gap, measured from
				// lastOrderTime, which CreateOrder stamps.
				UISprite emailSprite = spriteEmail.GetComponent<UISprite> ();
				emailSprite.spriteName = "ground-email-close";
				emailSprite.MakePixelPerfect ();
        
				OrderModel data = player.currentOrder;
				long lastOrderTime = player.lastOrderTime;
				if (data == null) {
						if (lastOrderTime == 0) {
								CreateOrder ();
								ShowOrderView (true);
								InitOrderView (true);
						} else {
								long curTime = System.DateTime.Now.Ticks / TimeSpan.TicksPerSecond;
								if (curTime - lastOrderTime > 60 * 60) {
										CreateOrder ();
										ShowOrderView (true);
										InitOrderView (true);
								} else {
										ShowOrderView (false);
								}
						}
				} else {
						// An order still in state 0 has startTime 0, so cost is large, but the
						// test below ignores state 0 and such an order is kept and shown.
						double cost = System.DateTime.Now.Ticks / TimeSpan.TicksPerSecond - data.startTime;
						// An expired or fulfilled order is cleared. The recursive call ends
						// because currentOrder is now null, which takes the creation branch.
						if ((cost >= 2400 && (player.currentOrder.state == 1 || player.currentOrder.state == 3)) || player.currentOrder.state == 2) {
								player.currentOrder = null;
								gm.SaveStorage ();
								CheckOrder ();
						} else {
								ShowOrderView (true);
								InitOrderView (true);
						}
				}
		}

		//显示或隐藏订单
		void ShowOrderView (bool show)
		{
				// Shows or hides the order icon only; InitOrderView handles its animation.
				spriteOrder.SetActive (show);
		}

		//显示或隐藏订单动画
		void InitOrderView (bool active)
		{
				// Turning the animation off puts the icon back at its recorded start position.
				Animator animator = spriteOrder.GetComponent<Animator> ();
				animator.SetBool ("ib", active);
				
				if (!active) {
						spriteOrder.transform.position = spriteOrderPos;
				} 
		}

		//创建订单
		void CreateOrder ()
		{
				// Picks one of the entries marked in arraySeedGot with equal chance (Update marks
				// one when a flower first reaches level 7), then maps the flat index back to
				// (type, sub-type) by walking the per-type lengths of gm.arrayFrameFlower. With
				// nothing marked it falls back to type 0, sub-type 0.
				OrderModel data = new OrderModel ();
				int i;

				int count = 0;
				for (i = 0; i < player.arraySeedGot.Length; i++) {
						if (player.arraySeedGot [i] == true) {
								count++;
						}
				}

				if (count == 0) {
						data.flowerType = 0;
						data.flowerSubType = 0;
				} else {
						// Example: entries 2, 5 and 9 marked and index 1 picks subIndex 5; with
						// type lengths 4 and 5, 5 falls in type 1 as sub-type 5 - 4 = 1.
						int index = UnityEngine.Random.Range (0, count);
						count = 0;
						int subIndex = 0;
						for (i = 0; i < player.arraySeedGot.Length; i++) {
								if (player.arraySeedGot [i] == true) {
										if (count == index) {
												subIndex = i;
												break;
										}
										count++;
								}
						}
						int index2 = 0;
						for (i = 0; i < gm.arrayFrameFlower.Length; i++) {
								if (subIndex >= index2 && subIndex < index2 + gm.arrayFrameFlower [i].Length) {
										data.flowerType = i;
										data.flowerSubType = subIndex - index2;
										break;
								} else {
										index2 += gm.arrayFrameFlower [i].Length;
								}
						}
				}
        
				// Base price per flower type; from type 3 on, the sub-types from a per-type
				// cut-off get a higher price. A type with no case keeps 0.
				int actualMoney = 0;
				switch (data.flowerType) {
				case 0:
						actualMoney = 7;
						break;
				case 1:
						actualMoney = 13;
						break;
				case 2:
						actualMoney = 35;
						break;
				case 3:
						if (data.flowerSubType < 3) {
								actualMoney = 70;
						} else if (data.flowerSubType == 3) {
								actualMoney = 150;
						} else {
								actualMoney = 160;
						}
						break;
				case 4:
						if (data.flowerSubType < 4) {
								actualMoney = 230;
						} else if (data.flowerSubType == 4) {
								actualMoney = 470;
						} else {
								actualMoney = 480;
						}
						break;
				case 5:
						if (data.flowerSubType < 5) {
								actualMoney = 550;
						} else if (data.flowerSubType == 5) {
								actualMoney = 1150;
						} else {
								actualMoney = 1170;
						}
						break;
				case 6:
						if (data.flowerSubType < 4) {
								actualMoney = 880;
						} else if (data.flowerSubType == 4) {
								actualMoney = 1800;
						} else {
								actualMoney = 1820;
						}
						break;
				case 7:
						if (data.flowerSubType < 5) {
								actualMoney = 1320;
						} else if (data.flowerSubType == 5) {
								actualMoney = 2680;
						} else {
								actualMoney = 2710;
						}
						break;
				case 8:
						if (data.flowerSubType < 4) {
								actualMoney = 2700;
						} else if (data.flowerSubType == 4) {
								actualMoney = 5500;
						} else {
								actualMoney = 5600;
						}
						break;
				}
				// The order pays 1.2 times the base, truncated to int: type 1 gives (int)(13 *
				// 1.2) = 15.
				data.gold = (int)(actualMoney * 1.2);
				// startTime 0 and state 0 mark an order not yet accepted; ActionOrderAccept sets
				// both.
				data.startTime = 0;
				data.state = 0;
				player.currentOrder = data;
				player.lastOrderTime = System.DateTime.Now.Ticks / TimeSpan.TicksPerSecond;
				gm.SaveStorage ();
		}

		//设置订单界面
		void InitOrderPanel (OrderModel data)
		{
				// Update calls this each frame while the panel is open. In state 1 the label
				// counts down from 40:00: after 605 seconds, 2400 - 605 = 1795 shows as 29:55.
				OrderPanelImage.spriteName = gm.arrayFrameFlower [data.flowerType] [data.flowerSubType] [5];
				OrderPanelMoney.text = data.gold.ToString ();
				if (data.state == 0) {
						OrderPanelFinish.SetActive (false);
						OrderPanelOk.SetActive (true);
						OrderPanelCancel.SetActive (true);
						OrderPanelTimer.SetActive (false);
				} else if (data.state == 1) {
						OrderPanelFinish.SetActive (false);
						OrderPanelOk.SetActive (false);
						OrderPanelCancel.SetActive (false);
						OrderPanelTimer.SetActive (true);
						long curTime = System.DateTime.Now.Ticks / TimeSpan.TicksPerSecond;
						long cost = 40 * 60 - (curTime - data.startTime);
						string timerShow = String.Format ("{0:D2}:{1:D2}", cost / 60, cost % 60);
						OrderPanelTimer.GetComponent<UILabel> ().text = timerShow; 
				} else if (data.state == 2) {
						OrderPanelFinish.SetActive (true);
						OrderPanelOk.SetActive (false);
						OrderPanelCancel.SetActive (false);
						OrderPanelTimer.SetActive (true);
						OrderPanelTimer.GetComponent<UILabel> ().text = "00:00";
				}
		}

		//订单接受
		void ActionOrderAccept (GameObject button)
		{
				// Starts the 2400-second clock that Update and CheckOrder test.
				soundButtonClick.Play ();
				player.currentOrder.startTime = System.DateTime.Now.Ticks / TimeSpan.TicksPerSecond;
				player.currentOrder.state = 1;
				gm.SaveStorage ();
				InitOrderPanel (player.currentOrder);
		}
    
		//订单拒绝
		void ActionOrderRefuse (GameObject button)
		{
				// Drops the order without changing lastOrderTime, so CheckOrder still waits out
				// the hour that began when the order was created.
				soundButtonClick.Play ();
				UISprite emailSprite = spriteEmail.GetComponent<UISprite> ();
				emailSprite.spriteName = "ground-email-close";
				emailSprite.MakePixelPerfect ();
				player.currentOrder = null;
				gm.SaveStorage ();
				OrderPanel.SetActive (false);
				ShowOrderView (false);
				InitOrderView (false);
		}

		//订单关闭
		void ActionOrderClose (GameObject button)
		{
				// Closes the panel but keeps the order, its icon and its animation.
				soundButtonClick.Play ();
				UISprite emailSprite = spriteEmail.GetComponent<UISprite> ();
				emailSprite.spriteName = "ground-email-close";
				emailSprite.MakePixelPerfect ();
				OrderPanel.SetActive (false);
				ShowOrderView (true);
				InitOrderView (true);
		}
		#endregion
		
		#region 邮箱
		/// <summary>
		/// A pending gift is shown before any order; with neither pending the click does nothing.
		/// </summary>
		void ActionEmail (GameObject button)
		{
				if (!canOperate) {
						return;
				}
        
				if (player.currentPresent != null) {
						soundPresent.Play ();
						UISprite emailSprite = spriteEmail.GetComponent<UISprite> ();
						emailSprite.spriteName = "ground-email-open";
						emailSprite.MakePixelPerfect ();
            
						ShowPresentView (false);
						InitPresentView (false);
						PresentPanel.SetActive (true);
						InitPresentPanel (player.currentPresent);
				} else if (player.currentOrder != null) {
						soundOrder.Play ();
						UISprite emailSprite = spriteEmail.GetComponent<UISprite> ();
						emailSprite.spriteName = "ground-email-open";
						emailSprite.MakePixelPerfect ();
            
						ShowOrderView (false);
						InitOrderView (false);
						OrderPanel.SetActive (true);
						InitOrderPanel (player.currentOrder);
				}
		}
		#endregion

		#region 土壤
		/// <summary>
		/// Sprite names use soilLevel + 1, so level 0 maps to suffix 1. Turning the mode off also
		/// puts the hand back at its saved position, since the soil tween moves it.
		/// </summary>
		void InitSoilView (bool active)
		{
				UISprite spriteSoilConcrete = spriteSoil.GetComponent<UISprite> ();
				UISprite spriteSoilHandConcrete = spriteSoilHand.GetComponent<UISprite> ();
				Animator spriteSoilHandAnimator = spriteSoilHand.GetComponent<Animator> ();
				if (active) {
						soundButtonClick.Play ();
						spriteSoilConcrete.spriteName = "ground-soil-active-" + (player.soilLevel + 1);
						spriteSoilHandConcrete.spriteName = "ground-soil-hand-" + (player.soilLevel + 1);
						spriteSoilHand.SetActive (true);
						spriteSoilHandAnimator.SetBool ("ib", true);
				} else {
						spriteSoilConcrete.spriteName = "ground-soil-" + (player.soilLevel + 1);
						spriteSoilHand.SetActive (false);
						spriteSoilHandAnimator.SetBool ("ib", false);
						spriteSoilHand.transform.position = spriteSoilHandPos;
				}
		}

		/// <summary>
		/// Toggles soil mode and clears the water, medicine, seed and net modes, because
		/// ActionFlowerNode acts on the first mode it finds set.
		/// </summary>
		void ActionSoil (GameObject spriteSoil)
		{
				if (!canOperate) {
						return;
				}
				spriteSoilHandActive = !spriteSoilHandActive;
				InitSoilView (spriteSoilHandActive);
				if (spriteWaterHandActive) {
						spriteWaterHandActive = false;
						InitWaterView (spriteWaterHandActive);
				}
				MedicinePanel.SetActive (false);
				spriteMedicineState = 0;
				InitMedicineView (0);
				SeedPanel.SetActive (false);
				spriteSeedState = -1;
				InitSeedView (spriteSeedState);
				if (spriteNetActive) {
						spriteNetActive = false;
						InitNetView (spriteNetActive);
				}
		}
		#endregion
		
		#region  水壶
		/// <summary>
		/// Sprite names use waterLevel + 1; turning the mode off puts the hand back at its saved
		/// position after a tween.
		/// </summary>
		void InitWaterView (bool active)
		{
				UISprite spriteWaterConcrete = spriteWater.GetComponent<UISprite> ();
				UISprite spriteWaterHandConcrete = spriteWaterHand.GetComponent<UISprite> ();
				Animator spriteWaterHandAnimator = spriteWaterHand.GetComponent<Animator> ();
				if (active) {
						soundButtonClick.Play ();
						spriteWaterConcrete.spriteName = "ground-water-active";
						spriteWaterHandConcrete.spriteName = "ground-water-hand-" + (player.waterLevel + 1);
						spriteWaterHand.SetActive (true);
						spriteWaterHandAnimator.SetBool ("ib", true);
				} else {
						spriteWaterConcrete.spriteName = "ground-water-" + (player.waterLevel + 1);
						spriteWaterHand.SetActive (false);
						spriteWaterHandAnimator.SetBool ("ib", false);
						spriteWaterHand.transform.position = spriteWaterHandPos;
				}
		}

		/// <summary>
		/// Ignored while the medicine panel is open; otherwise toggles water mode and clears the
		/// other modes like ActionSoil.
		/// </summary>
		void ActionWater (GameObject spriteWater)
		{
				if (!canOperate) {
						return;
				}
				if (MedicinePanel.activeSelf) {
						return;
				}
				spriteWaterHandActive = !spriteWaterHandActive;
				InitWaterView (spriteWaterHandActive);
				if (spriteSoilHandActive) {
						spriteSoilHandActive = false;
						InitSoilView (spriteSoilHandActive);
				}
				MedicinePanel.SetActive (false);
				spriteMedicineState = 0;
				InitMedicineView (0);
				SeedPanel.SetActive (false);
				spriteSeedState = -1;
				InitSeedView (spriteSeedState);
				if (spriteNetActive) {
						spriteNetActive = false;
						InitNetView (spriteNetActive);
				}
		}
		#endregion
		
		#region 工具
		//工具购买面板初始化
		void InitMedicinePanel ()
		{
				// For each medicine the use button is enabled only when its count is above zero,
				// with a green label outline; at zero it is disabled and grey, so that medicine's
				// mode cannot be chosen from this panel.
				labelQuchong.text = player.quchongCount.ToString ();
				UISprite buttonQuchongConcrete = buttonQuchong.GetComponent<UISprite> ();
				UILabel buttonQuchongLabel = buttonQuchong.GetComponentInChildren<UILabel> ();
				buttonQuchongLabel.text = Localization.Get ("ButtonUse");
				if (player.quchongCount > 0) {
						buttonQuchongConcrete.spriteName = "medicine-use";
						buttonQuchongLabel.effectColor = new Color (21 / 255f, 117 / 255f, 6 / 255f);
						buttonQuchong.GetComponent<UIButton> ().isEnabled = true;
				} else {
						buttonQuchongConcrete.spriteName = "medicine-use-disable";
						buttonQuchongLabel.effectColor = new Color (111 / 255f, 109 / 255f, 109 / 255f);
						buttonQuchong.GetComponent<UIButton> ().isEnabled = false;
				}

				labelHuafei.text = player.huafeiCount.ToString ();
				UISprite buttonHuafeiConcrete = buttonHuafei.GetComponent<UISprite> ();
				UILabel buttonHuafeiLabel = buttonHuafei.GetComponentInChildren<UILabel> ();
				buttonHuafeiLabel.text = Localization.Get ("ButtonUse");
				if (player.huafeiCount > 0) {
						buttonHuafeiConcrete.spriteName = "medicine-use";
						buttonHuafeiLabel.effectColor = new Color (21 / 255f, 117 / 255f, 6 / 255f);
						buttonHuafei.GetComponent<UIButton> ().isEnabled = true;
				} else {
						buttonHuafeiConcrete.spriteName = "medicine-use-disable";
						buttonHuafeiLabel.effectColor = new Color (111 / 255f, 109 / 255f, 109 / 255f);
						buttonHuafei.GetComponent<UIButton> ().isEnabled = false;
				}

				labelShengzhang.text = player.shengzhangCount.ToString ();
				UISprite buttonShengzhangConcrete = buttonShengzhang.GetComponent<UISprite> ();
				UILabel buttonShengzhangLabel = buttonShengzhang.GetComponentInChildren<UILabel> ();
				buttonShengzhangLabel.text = Localization.Get ("ButtonUse");
				if (player.shengzhangCount > 0) {
						buttonShengzhangConcrete.spriteName = "medicine-use";
						buttonShengzhangLabel.effectColor = new Color (21 / 255f, 117 / 255f, 6 / 255f);
						buttonShengzhang.GetComponent<UIButton> ().isEnabled = true;
				} else {
						buttonShengzhangConcrete.spriteName = "medicine-use-disable";
						buttonShengzhangLabel.effectColor = new Color (111 / 255f, 109 / 255f, 109 / 255f);
						buttonShengzhang.GetComponent<UIButton> ().isEnabled = false;
				}
		}

		/// <summary>
		/// Shows and animates only the icon for the chosen state; state 0 hides all three. Each
		/// hidden icon is moved back to its start position, since the Fall animations tween them to
		/// a pot, and the animators are re-enabled first because those animations disable the one
		/// they move.
		/// </summary>
		void InitMedicineView (int state)
		{
				UISprite spriteMedicineConcrete = spriteMedicine.GetComponent<UISprite> ();
				Animator spriteQuchongAnimator = spriteQuchong.GetComponent<Animator> ();
				Animator spriteHuafeiAnimator = spriteHuafei.GetComponent<Animator> ();
				Animator spriteShengzhangAnimator = spriteShengzhang.GetComponent<Animator> ();
				spriteQuchongAnimator.enabled = true;
				spriteHuafeiAnimator.enabled = true;
				spriteShengzhangAnimator.enabled = true;
				if (state == 0) {
						spriteMedicineConcrete.spriteName = "ground-medicine";
						spriteQuchong.SetActive (false);
						if (spriteQuchongAnimator != null) {
								spriteQuchongAnimator.SetBool ("ib", false);
						}
						spriteQuchong.transform.position = spriteQuchongPos;

						spriteHuafei.SetActive (false);
						if (spriteHuafeiAnimator != null) {
								spriteHuafeiAnimator.SetBool ("ib", false);
						}
						spriteHuafei.transform.position = spriteHuafeiPos;

						spriteShengzhang.SetActive (false);
						if (spriteShengzhangAnimator != null) {
								spriteShengzhangAnimator.SetBool ("ib", false);
						}
						spriteShengzhang.transform.position = spriteShengzhangPos;
				} else if (state == 1) {
						soundButtonClick.Play ();
						spriteMedicineConcrete.spriteName = "ground-medicine-active-1";
						spriteQuchong.SetActive (true);
						if (spriteQuchongAnimator != null) {
								spriteQuchongAnimator.SetBool ("ib", true);
						}

						spriteHuafei.SetActive (false);
						if (spriteHuafeiAnimator != null) {
								spriteHuafeiAnimator.SetBool ("ib", false);
						}
						spriteHuafei.transform.position = spriteHuafeiPos;

						spriteShengzhang.SetActive (false);
						if (spriteShengzhangAnimator != null) {
								spriteShengzhangAnimator.SetBool ("ib", false);
						}
						spriteShengzhang.transform.position = spriteShengzhangPos;
				} else if (state == 2) {
						soundButtonClick.Play ();
						spriteMedicineConcrete.spriteName = "ground-medicine-active-2";
						spriteQuchong.SetActive (false);
						if (spriteQuchongAnimator != null) {
								spriteQuchongAnimator.SetBool ("ib", false);
						}
						spriteQuchong.transform.position = spriteQuchongPos;
            
						spriteHuafei.SetActive (true);
						if (spriteHuafeiAnimator != null) {
								spriteHuafeiAnimator.SetBool ("ib", true);
						}

						spriteShengzhang.SetActive (false);
						if (spriteShengzhangAnimator != null) {
								spriteShengzhangAnimator.SetBool ("ib", false);
						}
						spriteShengzhang.transform.position = spriteShengzhangPos;
				} else if (state == 3) {
						soundButtonClick.Play ();
						spriteMedicineConcrete.spriteName = "ground-medicine-active-3";
						spriteQuchong.SetActive (false);
						if (spriteQuchongAnimator != null) {
								spriteQuchongAnimator.SetBool ("ib", false);
						}
						spriteQuchong.transform.position = spriteQuchongPos;

						spriteHuafei.SetActive (false);
						if (spriteHuafeiAnimator != null) {
								spriteHuafeiAnimator.SetBool ("ib", false);
						}
						spriteHuafei.transform.position = spriteHuafeiPos;

						spriteShengzhang.SetActive (true);
						if (spriteShengzhangAnimator != null) {
								spriteShengzhangAnimator.SetBool ("ib", true);
						}
				}
		}

		/// <summary>
		/// A click while a medicine is chosen cancels it; otherwise it opens the panel. Either way
		/// the soil, water, seed and net modes are cleared.
		/// </summary>
		void ActionMedicine (GameObject button)
		{
				if (!canOperate) {
						return;
				}
				if (spriteMedicineState != 0) {
						spriteMedicineState = 0;
						InitMedicineView (spriteMedicineState);
				} else {
						MedicinePanel.SetActive (true);
						InitMedicinePanel ();
						soundButtonClick.Play ();
				}
				if (spriteSoilHandActive) {
						spriteSoilHandActive = false;
						InitSoilView (spriteSoilHandActive);
				}
				if (spriteWaterHandActive) {
						spriteWaterHandActive = false;
						InitWaterView (spriteWaterHandActive);
				}
				SeedPanel.SetActive (false);
				spriteSeedState = -1;
				InitSeedView (spriteSeedState);
				if (spriteNetActive) {
						spriteNetActive = false;
						InitNetView (spriteNetActive);
				}
		}
		#endregion

		#region 按钮
		/// <summary>
		/// Chooses medicine state 1; the next pot click runs AnimationQuchongFall.
		/// </summary>
		void ActionQuchong (GameObject button)
		{
				MedicinePanel.SetActive (false);
				spriteMedicineState = 1;
				InitMedicineView (spriteMedicineState);
		}

		/// <summary>
		/// Chooses medicine state 2; the next pot click runs AnimationHuafeiFall.
		/// </summary>
		void ActionHuafei (GameObject button)
		{
				MedicinePanel.SetActive (false);
				spriteMedicineState = 2;
				InitMedicineView (spriteMedicineState);
		}

		/// <summary>
		/// Closes the panel with no medicine chosen.
		/// </summary>
		void ActionMedicineClose (GameObject button)
		{

				soundButtonClick.Play ();
				MedicinePanel.SetActive (false);
				spriteMedicineState = 0;
				InitMedicineView (spriteMedicineState);
		}

		/// <summary>
		/// Chooses medicine state 3; the next pot click runs AnimationShengzhangFall.
		/// </summary>
		void ActionShengzhang (GameObject button)
		{
				MedicinePanel.SetActive (false);
				spriteMedicineState = 3;
				InitMedicineView (spriteMedicineState);
		}
		#endregion

		#region 种子面板
		/// <summary>
		/// Rebuilds the list: destroys the current cells, then adds one per stack, 167 units apart.
		/// Destroy takes effect at the end of the frame, so the old cells still exist while the new
		/// ones are added. Each cell's callback gets its stack index, which ActionSeedSelect stores
		/// in spriteSeedState.
		/// </summary>
		void InitSeedPanel ()
		{
				for (int i = 0; i < SeedGrid.transform.childCount; i++) {
						GameObject oneSeedCell = SeedGrid.transform.GetChild (i).gameObject;
						Destroy (oneSeedCell);
				}

				for (int i = 0; i < player.arraySeedInGround.Count; i++) {
						GameObject oneSeedCell = Instantiate (seedCell) as GameObject;
						oneSeedCell.transform.parent = SeedGrid.transform;
						oneSeedCell.transform.localPosition = new Vector3 (0, -167 * i, 0);
						oneSeedCell.transform.localScale = Vector3.one;
						DialogSeedCell dialogSeedCellScript = oneSeedCell.GetComponent<DialogSeedCell> ();
						dialogSeedCellScript.InitView (player.arraySeedInGround [i]);
						EventDelegate oneSeedCellCallback = new EventDelegate (this, "ActionSeedSelect");
						oneSeedCellCallback.parameters [0].value = i;
						EventDelegate.Add (dialogSeedCellScript.seedCellButton.onClick, oneSeedCellCallback);
				}
		}

		/// <summary>
		/// Keeps the chosen stack index and shows its seed in the hand.
		/// </summary>
		void ActionSeedSelect (int parameter)
		{
				SeedPanel.SetActive (false);
				spriteSeedState = parameter;
				InitSeedView (spriteSeedState);
		}

		/// <summary>
		/// Closes the panel with no seed chosen.
		/// </summary>
		void ActionSeedClose (GameObject button)
		{
				soundButtonClick.Play ();
				SeedPanel.SetActive (false);
				spriteSeedState = -1;
				InitSeedView (spriteSeedState);
		}

		/// <summary>
		/// For state &gt;= 0 the index must be valid in arraySeedInGround; the hand shows frame [6]
		/// of that flower. A negative state restores the seed bag and the hand's position.
		/// </summary>
		void InitSeedView (int state)
		{
				Animator spriteSeedHandAnimator = spriteSeedHand.GetComponent<Animator> ();
				if (state >= 0) {
						soundButtonClick.Play ();
						spriteSeed.SetActive (false);
						spriteSeedHand.SetActive (true);
						UISprite spriteSeedHandConcrete = spriteSeedHand.GetComponent<UISprite> ();
						SeedModel data = player.arraySeedInGround [state];
						spriteSeedHandConcrete.spriteName = gm.arrayFrameFlower [data.flowerType] [data.flowerSubType] [6];
						spriteSeedHandAnimator.SetBool ("ib", true);
				} else {
						spriteSeed.SetActive (true);
						spriteSeedHand.SetActive (false);
						spriteSeedHandAnimator.SetBool ("ib", false);
						spriteSeedHand.transform.position = spriteSeedHandPos;
				}
		}

		/// <summary>
		/// Ignored while the medicine panel is open. With a seed chosen the click cancels it; with
		/// none it opens the panel unless it is already open. The other modes are cleared in both
		/// cases.
		/// </summary>
		void ActionSeed (GameObject button)
		{
				if (!canOperate) {
						return;
				}
				if (MedicinePanel.activeSelf) {
						return;
				}
				if (spriteSeedState >= 0) {
						spriteSeedState = -1;
						InitSeedView (spriteSeedState);
				} else if (!SeedPanel.activeInHierarchy) {
						SeedPanel.SetActive (true);
						InitSeedPanel ();
						soundButtonClick.Play ();
				}
				if (spriteSoilHandActive) {
						spriteSoilHandActive = false;
						InitSoilView (spriteSoilHandActive);
				}
				if (spriteWaterHandActive) {
						spriteWaterHandActive = false;
						InitWaterView (spriteWaterHandActive);
				}
				MedicinePanel.SetActive (false);
				spriteMedicineState = 0;
				InitMedicineView (spriteMedicineState);
				if (spriteNetActive) {
						spriteNetActive = false;
						InitNetView (spriteNetActive);
				}
		}
		#endregion  

		#region 蝴蝶网
		/// <summary>
		/// Only the Animator bool changes here; turning the mode off moves spriteNet to the
		/// position recorded from spriteNetHand in Start.
		/// </summary>
		void InitNetView (bool active)
		{
				Animator spriteNetAnimator = spriteNet.GetComponent<Animator> ();
				if (active) {
						soundButtonClick.Play ();
						spriteNetAnimator.SetBool ("ib", true);
				} else {
						spriteNetAnimator.SetBool ("ib", false);
						spriteNet.transform.position = spriteNetHandPos;
				}
		}

		/// <summary>
		/// Toggles net mode and clears the soil, water, medicine and seed modes.
		/// </summary>
		void ActionNet (GameObject button)
		{
				if (!canOperate) {
						return;
				}
				spriteNetActive = !spriteNetActive;
				InitNetView (spriteNetActive);
				if (spriteSoilHandActive) {
						spriteSoilHandActive = false;
						InitSoilView (spriteSoilHandActive);
				}
				if (spriteWaterHandActive) {
						spriteWaterHandActive = false;
						InitWaterView (spriteWaterHandActive);
				}
				MedicinePanel.SetActive (false);
				spriteMedicineState = 0;
				InitMedicineView (spriteMedicineState);
				SeedPanel.SetActive (false);
				spriteSeedState = -1;
				InitSeedView (spriteSeedState);
		}
		#endregion
    
		#region 退出、我的小屋
		/// <summary>
		/// Loads WallScene; this scene's state is already saved by the handlers that changed it.
		/// </summary>
		void ActionExit (GameObject button)
		{
				if (!canOperate) {
						return;
				}
				//Sound
				soundButtonClick.Play ();
        
				SceneManager.LoadScene ("WallScene");
		}

		/// <summary>
		/// LoadScene takes effect after this frame, so the audio stop below still runs.
		/// </summary>
		void ActionGarden (GameObject button)
		{
				if (!canOperate) {
						return;
				}
				//Sound
				soundButtonClick.Play ();

				//显示互动插页式广告
				gm.jo.Call ("ShowInterstitialAd");

				SceneManager.LoadScene ("HouseScene");
				LLAudioManager llam = LLAudioManager.Instance;
				llam.Stop ();
		}

		/// <summary>
		/// Ignored while the order or gift panel is open. At player level 0 it plays the lock
		/// animation, shows a warning and clears canOperate, which ActionWarningPanelClose sets
		/// back; otherwise it loads LibraryScene.
		/// </summary>
		void ActionLibrary (GameObject button)
		{
				if (!canOperate) {
						return;
				}
				if (OrderPanel.activeSelf || PresentPanel.activeSelf) {
						return;
				}
				if (player.level == 0) {
						canOperate = false;
						soundLock.Play ();
						WarningPanel.SetActive (true);
						WarningPanelLabel.text = Localization.Get ("GroundLibraryLock");
                
						Animator spriteLockAnimator = spriteLock.GetComponent<Animator> ();
						spriteLockAnimator.SetTrigger ("ib");
				} else {
						soundLibrary.Play ();
						//显示互动插页式广告
						gm.jo.Call ("ShowInterstitialAd");

						SceneManager.LoadScene ("LibraryScene");
						LLAudioManager llam = LLAudioManager.Instance;
						llam.Stop ();
				}
		}
		#endregion

		#region 警示框
		/// <summary>
		/// Warnings raised after canOperate was cleared (library lock, watering can or soil level
		/// too low) rely on this to restore input.
		/// </summary>
		void ActionWarningPanelClose (GameObject button)
		{
				soundButtonClick.Play ();
				WarningPanel.SetActive (false);
				WarningPanelLabel.text = string.Empty;
				canOperate = true;
		}  

		/// <summary>
		/// A pot with a flower is reset to an empty pot; an empty pot is removed from both parallel
		/// lists and its node destroyed. After a removal each remaining node's click is re-bound
		/// with EventDelegate.Set to its new index, since later pots shift down by one.
		/// </summary>
		void ActionYesNoPanelOk (GameObject button)
		{
				soundDelete.Play ();
				FlowerModel data = player.arrayFlowerInGround [FlowerNodeActiveIndex];
				if (data.isHaveFlower) {
						data.resetModel ();
						GameObject curFlowerNode = arrayFlowerNode [FlowerNodeActiveIndex] as GameObject;
						curFlowerNode.GetComponent<FlowerNode> ().InitView (data);
				} else {
						GameObject curFlowerNode = arrayFlowerNode [FlowerNodeActiveIndex] as GameObject;
						player.arrayFlowerInGround.RemoveAt (FlowerNodeActiveIndex);
						Destroy (curFlowerNode);
						arrayFlowerNode.RemoveAt (FlowerNodeActiveIndex);
						// -1 marks no pot as selected; the info panel is already closed by the
						// delete button.
						FlowerNodeActiveIndex = -1;
						for (int i = 0; i < arrayFlowerNode.Count; i++) {
								GameObject oneFlowerNode = arrayFlowerNode [i] as GameObject;
								EventDelegate oneFlowerNodeCallback = new EventDelegate (this, "ActionFlowerNode");
								oneFlowerNodeCallback.parameters [0].value = i;
								EventDelegate.Set (oneFlowerNode.GetComponent<UIButton> ().onClick, oneFlowerNodeCallback);
						}
				}
				gm.SaveStorage ();
				YesNoPanelLabel.text = string.Empty;
				YesNoPanel.SetActive (false);
				canOperate = true;
		}

		/// <summary>
		/// Leaves the pot unchanged and restores input cleared by ActionFlowerNode.
		/// </summary>
		void ActionYesNoPanelCancel (GameObject button)
		{
				soundButtonClick.Play ();
				YesNoPanelLabel.text = string.Empty;
				YesNoPanel.SetActive (false);
				canOperate = true;
		}
		#endregion

		#region 花朵信息界面
		/// <summary>
		/// With no flower every bar is zero and selling is off. Otherwise levels 0, 1 and 8 use
		/// fixed sprite names and levels 2 to 7 use frame flowerLevel - 2. Level 7 shows full bars
		/// and enables Sale; lower levels show growth as (growTime + paramShengzhang) / 1260,
		/// clamped to 0..1.
		/// </summary>
		void InitFlowerInfoPanel (FlowerModel data)
		{
				if (!data.isHaveFlower) {
						FlowerInfoPanelFlower.SetActive (false);
						FlowerInfoPanelGrow.GetComponent<UIProgressBar> ().value = 0;
						FlowerInfoPanelWater.GetComponent<UIProgressBar> ().value = 0;
						FlowerInfoPanelHealth.GetComponent<UIProgressBar> ().value = 0;
						FlowerInfoPanelTimer.SetActive (false);
						FlowerInfoPanelSale.GetComponent<BoxCollider2D> ().enabled = false;
						FlowerInfoPanelSale.GetComponent<UIButton> ().enabled = false;
						FlowerInfoPanelSale.GetComponent<UISprite> ().spriteName = "flower-sale-disable";
						FlowerInfoPanelPause.SetActive (false);
				} else {
						string str = string.Empty;
						if (data.flowerLevel == 0) {
								str = "0.0.1";
						} else if (data.flowerLevel == 1) {
								str = "0.0.2";
						} else if (data.flowerLevel == 8) {
								str = "0.0.0";
						} else {
								str = gm.arrayFrameFlower [data.flowerType] [data.flowerSubType] [data.flowerLevel - 2];
						}
						if (str.Length > 0) {
								FlowerInfoPanelFlower.SetActive (true);
								FlowerInfoPanelFlower.GetComponent<UISprite> ().spriteName = str;
						} else {
								FlowerInfoPanelFlower.SetActive (false);
						}
						if (data.flowerLevel == 8) {
								FlowerInfoPanelGrow.GetComponent<UIProgressBar> ().value = 0;
								FlowerInfoPanelWater.GetComponent<UIProgressBar> ().value = 0;
								FlowerInfoPanelHealth.GetComponent<UIProgressBar> ().value = 0;
								FlowerInfoPanelTimer.SetActive (false);
								FlowerInfoPanelSale.GetComponent<BoxCollider2D> ().enabled = false;
								FlowerInfoPanelSale.GetComponent<UIButton> ().enabled = false;
								FlowerInfoPanelSale.GetComponent<UISprite> ().spriteName = "flower-sale-disable";
								FlowerInfoPanelPause.SetActive (false);
						} else if (data.flowerLevel == 7) {
								FlowerInfoPanelGrow.GetComponent<UIProgressBar> ().value = 1;
								FlowerInfoPanelWater.GetComponent<UIProgressBar> ().value = 1;
								FlowerInfoPanelHealth.GetComponent<UIProgressBar> ().value = 1;
								FlowerInfoPanelTimer.SetActive (false);
								FlowerInfoPanelSale.GetComponent<BoxCollider2D> ().enabled = true;
								FlowerInfoPanelSale.GetComponent<UIButton> ().enabled = true;
								FlowerInfoPanelSale.GetComponent<UISprite> ().spriteName = "flower-sale";
								FlowerInfoPanelPause.SetActive (false);
						} else {
								float growValue = (data.growTime + data.paramShengzhang) / (21f * 60f);
								if (growValue < 0) {
										growValue = 0;
								} else if (growValue > 1) {
										growValue = 1;
								}
								FlowerInfoPanelGrow.GetComponent<UIProgressBar> ().value = growValue;

								// Within 2 of the death value for health or water, the pause
								// marker replaces the timer. Otherwise the remaining seconds are
								// 1260 - growTime - paramShengzhang, floored at 0: 1260 - 700 - 0
								// = 560 shows as 09:20.
								if (Mathf.Abs (data.health - FlowerModel.deadHealth) < 2 || Mathf.Abs (data.water - FlowerModel.deadWater) < 2) {
										FlowerInfoPanelTimer.SetActive (false);
										FlowerInfoPanelPause.SetActive (true);
								} else {
										long growRemainTime = 21 * 60 - data.growTime - data.paramShengzhang;
										if (growRemainTime < 0) {
												growRemainTime = 0;
										}
										FlowerInfoPanelTimer.SetActive (true);
										FlowerInfoPanelTimer.GetComponent<UILabel> ().text = String.Format ("{0:D2}:{1:D2}", growRemainTime / 60, growRemainTime % 60);
										FlowerInfoPanelPause.SetActive (false);
								}
                
								FlowerInfoPanelWater.GetComponent<UIProgressBar> ().value = data.water / 100f;
								FlowerInfoPanelHealth.GetComponent<UIProgressBar> ().value = data.health / 100f;
								FlowerInfoPanelSale.GetComponent<BoxCollider2D> ().enabled = false;
								FlowerInfoPanelSale.GetComponent<UIButton> ().enabled = false;
								FlowerInfoPanelSale.GetComponent<UISprite> ().spriteName = "flower-sale-disable";
						}
				}
		}
   
		/// <summary>
		/// Sale is only enabled at level 7. If an accepted order asks for this flower's type and
		/// sub-type, it is fulfilled: state 2, pot reset, order gold credited. Otherwise the flower
		/// goes to the first free slot in arrayFlowerInHouse, keeping isHuafei; with no free slot a
		/// warning shows and the pot is left as it was.
		/// </summary>
		void ActionFlowerInfoPanelSale (GameObject button)
		{
				soundButtonClick.Play (); 
				FlowerModel oFlower = player.arrayFlowerInGround [FlowerNodeActiveIndex];
				OrderModel currentOrder = player.currentOrder;
				if (currentOrder != null && currentOrder.flowerType == oFlower.flowerType && currentOrder.flowerSubType == oFlower.flowerSubType && currentOrder.state == 1) {
						currentOrder.state = 2;
						//Sound
						soundOrderSucc.Play ();
                
						// With the order panel open, currentOrder is cleared only after the
						// 3.3-second fade; until then state 2 makes Update's refresh show the
						// finished look.
						if (OrderPanel.activeSelf) {
								TweenAlpha ta = UITweener.Begin<TweenAlpha> (OrderPanel, 3.3f);
								ta.from = 1f;
								ta.to = 0f;
								ta.method = UITweener.Method.EaseOut;
								EventDelegate.Set (ta.onFinished, () => {
										OrderPanel.SetActive (false);
										player.currentOrder = null;
										gm.SaveStorage ();
								});
						} else {
								player.currentOrder = null;
								gm.SaveStorage ();
						}

						UISprite emailSprite = spriteEmail.GetComponent<UISprite> ();
						emailSprite.spriteName = "ground-email-close";
						emailSprite.MakePixelPerfect ();
						ShowOrderView (false);
						InitOrderView (false);
						oFlower.resetModel ();
						GameObject curFlowerNode = arrayFlowerNode [FlowerNodeActiveIndex] as GameObject;
						curFlowerNode.GetComponent<FlowerNode> ().InitView (oFlower);

						GameObject goldShow = Instantiate (goldNode) as GameObject;
						goldShow.transform.parent = mainCamera.transform;
						goldShow.transform.localPosition = OrderPanel.transform.localPosition + new Vector3 (0, 60, 0);
						goldShow.transform.localScale = Vector3.one;
						GoldNode goldShowScript = goldShow.GetComponent<GoldNode> ();
						// currentOrder is a local copy, so it still has the gold after
						// player.currentOrder is cleared.
						goldShowScript.GoldNumber = currentOrder.gold;
						player.totalGoldCount += currentOrder.gold;
						StartCoroutine (DelayToInvoke.DelayToInvokeDo (() => {
								GoldPanelAdd (currentOrder.gold);
						}, 1.4f));

						soundGold.Play ();
				} else {
						// The first slot without a flower is taken, and the loop stops there.
						bool isFound = false;
						for (int i = 0; i < player.arrayFlowerInHouse.Count; i++) {
								FlowerSaleModel item = player.arrayFlowerInHouse [i];
								if (!item.isHaveFlower) {
										item.isHaveFlower = true;
										item.isSold = false;
										item.flowerType = oFlower.flowerType;
										item.flowerSubType = oFlower.flowerSubType;
										item.isHuafei = oFlower.isHuafei;
										oFlower.resetModel ();
										GameObject curFlowerNode = arrayFlowerNode [FlowerNodeActiveIndex] as GameObject;
										curFlowerNode.GetComponent<FlowerNode> ().InitView (oFlower);
										isFound = true;
										break;
								}
						}
						if (!isFound) {
								WarningPanelLabel.text = Localization.Get ("HouseNeedMoreTable");
								WarningPanel.SetActive (true);
						}
				}
				// Both branches close the panel and restore input, including when the warning is
				// shown.
				canOperate = true;
				flowerInfoPanel.SetActive (false);
				gm.SaveStorage ();
		}

		/// <summary>
		/// Only opens the confirmation; ActionYesNoPanelOk makes the change. canOperate stays
		/// cleared from ActionFlowerNode until OK or Cancel sets it back.
		/// </summary>
		void ActionFlowerInfoPanelDelete (GameObject button)
		{ 
				soundButtonClick.Play (); 
				FlowerModel data = player.arrayFlowerInGround [FlowerNodeActiveIndex];
				YesNoPanel.SetActive (true);
				if (data.isHaveFlower) {
						YesNoPanelLabel.text = Localization.Get ("GroundFlowerDelete");
				} else {
						YesNoPanelLabel.text = Localization.Get ("GroundPotDelete"); 
				}
				flowerInfoPanel.SetActive (false);
		}

		/// <summary>
		/// Restores the input that ActionFlowerNode cleared when opening the panel.
		/// </summary>
		void ActionFlowerInfoPanelClose (GameObject button)
		{
				soundButtonClick.Play ();
				canOperate = true;
				flowerInfoPanel.SetActive (false);
		}

		/// <summary>
		/// Acts on a pot click by checking the modes in order: soil, water, medicine 1 to 3, then
		/// seed. With no mode it opens the info panel for that pot and blocks input until the panel
		/// is closed.
		/// </summary>
		void ActionFlowerNode (int parameter)
		{
				if (!canOperate) {
						return;
				}
				if (spriteSoilHandActive) {
						AnimationSoilFall (parameter);
				} else if (spriteWaterHandActive) {
						AnimationWaterFall (parameter);
				} else if (spriteMedicineState == 1) {
						AnimationQuchongFall (parameter);
				} else if (spriteMedicineState == 2) {
						AnimationHuafeiFall (parameter);
				} else if (spriteMedicineState == 3) {
						AnimationShengzhangFall (parameter);
				} else if (spriteSeedState >= 0) {
						AnimationSeedFall (parameter);
				} else {
						FlowerNodeActiveIndex = parameter;
						soundButtonClick.Play ();

						flowerInfoPanel.SetActive (true);
						FlowerModel data = player.arrayFlowerInGround [parameter];
						InitFlowerInfoPanel (data);
						canOperate = false;
				}
		}
		#endregion
    
		#region 操作动画
		/// <summary>
		/// The hand moves to the pot in 1.5 s, then a 0.2 s tilt starts after a 1.5 s delay. When
		/// the tilt ends the soil is applied and saved and both tweens play in reverse.
		/// movetoFinishType stays 0 during the forward move so its finish is ignored; the reverse
		/// move's finish does the cleanup and restores input.
		/// </summary>
		void AnimationSoilFall (int parameter)
		{
				GameObject flowerNodeActive = arrayFlowerNode [parameter] as GameObject;
				FlowerModel data = player.arrayFlowerInGround [parameter];

				// A pot with soil already only gets a warning; canOperate is not cleared yet, so
				// input stays open.
				if (data.isHaveSoil) {
						WarningPanelLabel.text = Localization.Get ("GroundSoilAlready");
						WarningPanel.SetActive (true);
						return;
				}

				canOperate = false;
				spriteSoilHand.GetComponent<Animator> ().SetBool ("ib", false);
				// The hand's Animator is switched off for the tween and switched back on in the
				// cleanup below.
				spriteSoilHand.GetComponent<Animator> ().enabled = false;
				int movetoFinishType = 0;
				TweenPosition moveto = UITweener.Begin<TweenPosition> (spriteSoilHand, 1.5f);
				moveto.method = UITweener.Method.Linear;
				moveto.from = spriteSoilHand.transform.localPosition;
				moveto.to = flowerNodeActive.transform.localPosition + new Vector3 (40, 180, 0);

				TweenRotation rotateto = UITweener.Begin<TweenRotation> (spriteSoilHand, 0.2f);
				rotateto.from = Vector3.zero;
				rotateto.to = new Vector3 (0, 0, 30);
				rotateto.delay = 1.5f;

				EventDelegate.Add (rotateto.onFinished, () => {
						spriteSoilHand.GetComponent<UISprite> ().spriteName = "ground-soil-hand-empty";
						effectSoil.SetActive (true);
						effectSoil.transform.localPosition = flowerNodeActive.transform.localPosition + new Vector3 (0, 60, 0);
						effectSoil.GetComponent<UISpriteAnimation> ().enabled = true;
						effectSoil.GetComponent<AudioSource> ().Play ();
						data.isHaveSoil = true;
						flowerNodeActive.GetComponent<FlowerNode> ().ChangeSoil (data);
						gm.SaveStorage ();

						rotateto.delay = 1.3f;
						rotateto.PlayReverse ();
						// Clearing onFinished keeps the reverse tilt from running this block
						// again.
						rotateto.onFinished = null;

						movetoFinishType = 1;
						moveto.delay = 1.5f;
						moveto.duration = 0.8f;
						moveto.PlayReverse ();
				});
				EventDelegate.Add (moveto.onFinished, () => {
						if (movetoFinishType == 0) {
								return;
						} else {
								moveto.onFinished = null;
								Destroy (rotateto);
								Destroy (moveto);
								effectSoil.GetComponent<UISpriteAnimation> ().ResetToBeginning ();
								effectSoil.GetComponent<UISpriteAnimation> ().enabled = false;
								effectSoil.SetActive (false);
								spriteSoilHand.GetComponent<Animator> ().enabled = true;
								spriteSoilHandActive = false;
								InitSoilView (spriteSoilHandActive);
								canOperate = true;
						}
            
				});    
		}
    
		/// <summary>
		/// Same tween shape as the soil, but rotateFinishType lets the rotation callback run twice:
		/// at the end of the tilt, where water is applied and the reverse is started, and at the
		/// end of the reverse tilt, where particles stop, a level 0 seed becomes level 1 and the
		/// save happens.
		/// </summary>
		void AnimationWaterFall (int parameter)
		{
				GameObject flowerNodeActive = arrayFlowerNode [parameter] as GameObject;
				FlowerModel data = player.arrayFlowerInGround [parameter];

				// canOperate is cleared before the checks, so the warnings below leave input
				// blocked until the warning is closed.
				canOperate = false;

				if (data.isHaveFlower) {
						// Flower types above 6 need waterLevel 2 or more; types 4 to 6 need 1 or
						// more.
						if (data.flowerType > 6) {
								if (player.waterLevel <= 1) {
										WarningPanelLabel.text = Localization.Get ("GroundWaterNeedBetter");
										WarningPanel.SetActive (true);
										spriteWaterHandActive = false;
										InitWaterView (spriteWaterHandActive);
										return;
								}
						} else if (data.flowerType > 3) {
								if (player.waterLevel <= 0) {
										WarningPanelLabel.text = Localization.Get ("GroundWaterNeedBetter");
										WarningPanel.SetActive (true);
										spriteWaterHandActive = false;
										InitWaterView (spriteWaterHandActive);
										return;
								}
						}
				}

				spriteWaterHand.GetComponent<Animator> ().SetBool ("ib", false);
				spriteWaterHand.GetComponent<Animator> ().enabled = false;
				int movetoFinishType = 0;
				int rotateFinishType = 0;
				TweenPosition moveto = UITweener.Begin<TweenPosition> (spriteWaterHand, 1.5f);
				moveto.method = UITweener.Method.Linear;
				moveto.from = spriteWaterHand.transform.localPosition;
				moveto.to = flowerNodeActive.transform.localPosition + new Vector3 (140, 180, 0);

				TweenRotation rotateto = UITweener.Begin<TweenRotation> (spriteWaterHand, 0.2f);
				rotateto.from = Vector3.zero;
				rotateto.to = new Vector3 (0, 0, 30);
				rotateto.delay = 1.5f;

				EventDelegate.Add (rotateto.onFinished, () => {
						if (rotateFinishType == 0) {
								effectWater.SetActive (true);
								effectWater.transform.localPosition = spriteWaterHand.transform.localPosition + new Vector3 (-100, 55, 0);
								effectWater.GetComponent<AudioSource> ().Play ();

								if (data.isHaveFlower) {
										long curTime = System.DateTime.Now.Ticks / TimeSpan.TicksPerSecond;
										// First watering of a planted seed: full water and health,
										// the growth clock starts now, and deadTime is 3 * 60
										// seconds plus the time health needs to fall from 85 to
										// deadHealth at the combined decay speed.
										if (data.flowerLevel == 0) {
												data.water = 100;
												data.health = 100;
												data.growTime = 0;
												data.lastCalTime = curTime;
												data.deadTime = curTime + (long)(3 * 60 + (85 - FlowerModel.deadHealth) / (FlowerModel.healthDownSpeed + FlowerModel.waterDownSpeed));
										} else if (data.flowerLevel > 0 && data.flowerLevel < 7 && data.water < 100) {
												//每一次浇水量，根据用户水壶等级为20、30、40
												float delt = 20;
												// The amount is capped at the room left below 100:
												// waterLevel 1 with water at 85 gives min(30, 15) =
												// 15.
												if (player.waterLevel == 0) {
														delt = Mathf.Min (20, 100 - data.water);
												} else if (player.waterLevel == 1) {
														delt = Mathf.Min (30, 100 - data.water);
												} else if (player.waterLevel == 2) {
														delt = Mathf.Min (40, 100 - data.water);
												}
												// paramWater adds up all the water given to this
												// pot.
												data.paramWater += delt;
												long delttime = 0;
												if (curTime < data.deadTime) {
														delttime = curTime - data.lastCalTime;
												} else {
														delttime = data.deadTime - data.lastCalTime;
												}
												if (delttime <= 0) {
														delttime = 0;
												}
                        
												// delttime2 is the number of seconds the added water
												// extends the pot's life: delt divided by the rate
												// that applies, truncated. If the combined rate were
												// 0.5 per second, a delt of 20 would add 40 seconds.
												long delttime2 = 0;
												//有除虫剂效果状态下，不额外减少健康
												if (data.isQuchong) {
														delttime2 = (long)(delt / FlowerModel.waterDownSpeed);
												} else {
														delttime2 = (long)(delt / (FlowerModel.waterDownSpeed + FlowerModel.healthDownSpeed));
												}
												//浇水后，死亡截止时间延后浇水量所能维持的时间
												//已死亡时，死亡截止时间 = 浇水时间 + 浇水量所能维持的时间
												if (curTime > data.deadTime) {
														data.deadTime = curTime + delttime2;
												} else {
														data.deadTime += delttime2;
												}
                        
												// Brings health and water up to now with the same
												// rules as Update, then adds delt to both, so the
												// watering lands on current values.
												if (data.growTime <= 3 * 60) {
														if (delttime <= 3 * 60 - data.growTime) {
																data.health -= FlowerModel.waterDownSpeed * delttime;
														} else {
																//有除虫剂效果状态下，不额外减少健康
																if (data.isQuchong) {
																		data.health -= FlowerModel.waterDownSpeed * delttime;
																} else {
																		data.health -= FlowerModel.waterDownSpeed * delttime + FlowerModel.healthDownSpeed * (delttime - (3 * 60 - data.growTime));
																}
														}
														data.water -= FlowerModel.waterDownSpeed * delttime;
												} else {
														//有除虫剂效果状态下，不额外减少健康
														if (data.isQuchong) {
																data.health -= FlowerModel.waterDownSpeed * delttime;
														} else {
																data.health -= (FlowerModel.waterDownSpeed + FlowerModel.healthDownSpeed) * delttime;
														}
														data.water -= FlowerModel.waterDownSpeed * delttime;
												}
												data.health += delt;
												data.water += delt;
												if (data.health > 100) {
														data.health = 100;
												} else if (data.health < FlowerModel.deadHealth) {
														//死亡时的健康度是定值
														data.health = FlowerModel.deadHealth;
												}
												if (data.water > 100) {
														data.water = 100;
												} else if (data.water < FlowerModel.deadWater) {
														//死亡时水分含量是定值
														data.water = FlowerModel.deadWater;
												}

												data.growTime += delttime;
												int level = -1;
												if (data.growTime + data.paramShengzhang >= 21 * 60) {
														level = 7;
												} else if (data.growTime + data.paramShengzhang >= 15 * 60) {
														level = 6;
												} else if (data.growTime + data.paramShengzhang >= 10 * 60) {
														level = 5;
												} else if (data.growTime + data.paramShengzhang >= 6 * 60) {
														level = 4;
												} else if (data.growTime + data.paramShengzhang >= 3 * 60) {
														level = 3;
												} else if (data.growTime + data.paramShengzhang >= 1 * 60) {
														level = 2;
												} else {
														level = 1;
												}
												data.lastCalTime = curTime;
										 
												data.flowerLevel = level;
										} 
										flowerNodeActive.GetComponent<FlowerNode> ().ChangeHealthWater (data);
								} 

								rotateFinishType = 1;
								rotateto.delay = 2.3f;
								rotateto.PlayReverse ();
								movetoFinishType = 1;
								moveto.delay = 2.5f;
								moveto.duration = 0.8f;
								moveto.PlayReverse ();
						} else {
								rotateto.onFinished = null;
								effectWater.GetComponent<ParticleSystem> ().Stop ();
								// A seed watered for the first time becomes level 1 here, after
								// the tween, which lets Update start simulating it.
								if (data.isHaveFlower && data.flowerLevel == 0) {
										data.flowerLevel = 1;
										flowerNodeActive.GetComponent<FlowerNode> ().InitView (data);
								}
								gm.SaveStorage ();
						}
            
				});
				EventDelegate.Add (moveto.onFinished, () => {
						if (movetoFinishType == 0) {
								return;
						} else {
								moveto.onFinished = null;
								Destroy (rotateto);
								Destroy (moveto);
								effectWater.SetActive (false);
								spriteWaterHand.GetComponent<Animator> ().enabled = true;
								spriteWaterHandActive = false;
								InitWaterView (spriteWaterHandActive);
								canOperate = true;
						}
						  
				});    
		}
    
		/// <summary>
		/// At the end of the tilt, a growing flower not yet treated gets isQuchong and a deadTime
		/// of now plus the seconds water needs to fall to deadWater at waterDownSpeed alone. If
		/// water were 60, deadWater 10 and the rate 0.2, that is 250 seconds. Health is then set
		/// equal to water in every case.
		/// </summary>
		void AnimationQuchongFall (int parameter)
		{
				GameObject flowerNodeActive = arrayFlowerNode [parameter] as GameObject;
				FlowerModel data = player.arrayFlowerInGround [parameter];

				canOperate = false;
				spriteQuchong.GetComponent<Animator> ().SetBool ("ib", false);
				spriteQuchong.GetComponent<Animator> ().enabled = false;
				int movetoFinishType = 0;
				TweenPosition moveto = UITweener.Begin<TweenPosition> (spriteQuchong, 1.5f);
				moveto.method = UITweener.Method.Linear;
				moveto.from = spriteQuchong.transform.localPosition;
				moveto.to = flowerNodeActive.transform.localPosition + new Vector3 (70, 170, 0);

				TweenRotation rotateto = UITweener.Begin<TweenRotation> (spriteQuchong, 0.4f);
				rotateto.from = Vector3.zero;
				rotateto.to = new Vector3 (0, 0, 130);
				rotateto.delay = 1.5f;

				EventDelegate.Add (rotateto.onFinished, () => {
						effectQuchong.SetActive (true);
						effectQuchong.transform.localPosition = flowerNodeActive.transform.localPosition + new Vector3 (0, 60, 0);
						effectQuchong.GetComponent<UISpriteAnimation> ().enabled = true;
						effectQuchong.GetComponent<AudioSource> ().Play ();

						if (data.isHaveFlower && data.flowerLevel > 0 && data.flowerLevel < 7 && data.isQuchong == false) {
								data.isQuchong = true;
								long curTime = System.DateTime.Now.Ticks / TimeSpan.TicksPerSecond;
								data.deadTime = (long)((data.water - FlowerModel.deadWater) / FlowerModel.waterDownSpeed) + curTime;
								data.health = data.water;
								data.lastCalTime = curTime;
						} 
						data.health = data.water;
                 
						flowerNodeActive.GetComponent<FlowerNode> ().ChangeHealthWater (data);

						rotateto.delay = 1.5f;
						rotateto.PlayReverse ();
						rotateto.onFinished = null;

						movetoFinishType = 1;
						moveto.delay = 1.5f + 0.4f;
						moveto.duration = 0.8f;
						moveto.PlayReverse ();
				});
				EventDelegate.Add (moveto.onFinished, () => {
						if (movetoFinishType == 0) {
								return;
						} else {
								moveto.onFinished = null;
								Destroy (rotateto);
								Destroy (moveto);
								effectQuchong.GetComponent<UISpriteAnimation> ().ResetToBeginning ();
								effectQuchong.GetComponent<UISpriteAnimation> ().enabled = false;
								effectQuchong.SetActive (false);
								// The medicine is spent only after the return tween finishes.
								player.quchongCount--;
								gm.SaveStorage ();
								spriteMedicineState = 0;
								InitMedicineView (spriteMedicineState);
								canOperate = true;
						}
						  
				});    
		}
    
		/// <summary>
		/// Sets isHuafei only on a pot with a flower; the sale handler copies it to the house slot.
		/// The count is spent after the return tween whatever the pot holds.
		/// </summary>
		void AnimationHuafeiFall (int parameter)
		{
				GameObject flowerNodeActive = arrayFlowerNode [parameter] as GameObject;
				FlowerModel data = player.arrayFlowerInGround [parameter];

				canOperate = false;
				spriteHuafei.GetComponent<Animator> ().SetBool ("ib", false);
				spriteHuafei.GetComponent<Animator> ().enabled = false;
				int movetoFinishType = 0;
				TweenPosition moveto = UITweener.Begin<TweenPosition> (spriteHuafei, 1.5f);
				moveto.method = UITweener.Method.Linear;
				moveto.from = spriteHuafei.transform.localPosition;
				moveto.to = flowerNodeActive.transform.localPosition + new Vector3 (70, 170, 0);

				TweenRotation rotateto = UITweener.Begin<TweenRotation> (spriteHuafei, 0.4f);
				rotateto.from = Vector3.zero;
				rotateto.to = new Vector3 (0, 0, 130);
				rotateto.delay = 1.5f;

				EventDelegate.Add (rotateto.onFinished, () => {
						effectHuafei.SetActive (true);
						effectHuafei.transform.localPosition = flowerNodeActive.transform.localPosition + new Vector3 (0, 60, 0);
						effectHuafei.GetComponent<UISpriteAnimation> ().enabled = true;
						effectHuafei.GetComponent<AudioSource> ().Play ();

						if (data.isHaveFlower) {
								data.isHuafei = true;
						}

						rotateto.delay = 1.5f;
						rotateto.PlayReverse ();
						rotateto.onFinished = null;

						movetoFinishType = 1;
						moveto.delay = 1.5f + 0.4f;
						moveto.duration = 0.8f;
						moveto.PlayReverse ();
				});
				EventDelegate.Add (moveto.onFinished, () => {
						if (movetoFinishType == 0) {
								return;
						} else {
								moveto.onFinished = null;
								Destroy (rotateto);
								Destroy (moveto);
								effectHuafei.GetComponent<UISpriteAnimation> ().ResetToBeginning ();
								effectHuafei.GetComponent<UISpriteAnimation> ().enabled = false;
								effectHuafei.SetActive (false);
								player.huafeiCount--;
								gm.SaveStorage ();
								spriteMedicineState = 0;
								InitMedicineView (spriteMedicineState);
								canOperate = true;
						}
						  
				});    
		}
    
		/// <summary>
		/// Adds 8 * 60 = 480 seconds of paramShengzhang to a growing flower, which counts with
		/// growTime toward the level thresholds: growTime 500 goes from level 4 (500) to level 6
		/// (980). The count is spent after the return tween.
		/// </summary>
		void AnimationShengzhangFall (int parameter)
		{
				GameObject flowerNodeActive = arrayFlowerNode [parameter] as GameObject;
				FlowerModel data = player.arrayFlowerInGround [parameter];

				canOperate = false;
				spriteShengzhang.GetComponent<Animator> ().SetBool ("ib", false);
				spriteShengzhang.GetComponent<Animator> ().enabled = false;
				int movetoFinishType = 0;
				TweenPosition moveto = UITweener.Begin<TweenPosition> (spriteShengzhang, 1.5f);
				moveto.method = UITweener.Method.Linear;
				moveto.from = spriteShengzhang.transform.localPosition;
				moveto.to = flowerNodeActive.transform.localPosition + new Vector3 (70, 170, 0);

				TweenRotation rotateto = UITweener.Begin<TweenRotation> (spriteShengzhang, 0.4f);
				rotateto.from = Vector3.zero;
				rotateto.to = new Vector3 (0, 0, 130);
				rotateto.delay = 1.5f;

				EventDelegate.Add (rotateto.onFinished, () => {
						effectShengzhang.SetActive (true);
						effectShengzhang.transform.localPosition = flowerNodeActive.transform.localPosition + new Vector3 (0, 60, 0);
						effectShengzhang.GetComponent<UISpriteAnimation> ().enabled = true;
						effectShengzhang.GetComponent<AudioSource> ().Play ();

						if (data.isHaveFlower && data.flowerLevel > 0 && data.flowerLevel < 7) {
								data.paramShengzhang += 8 * 60;
						} 

						rotateto.delay = 1.5f;
						rotateto.PlayReverse ();
						rotateto.onFinished = null;

						movetoFinishType = 1;
						moveto.delay = 1.5f + 0.4f;
						moveto.duration = 0.8f;
						moveto.PlayReverse ();
				});
				EventDelegate.Add (moveto.onFinished, () => {
						if (movetoFinishType == 0) {
								return;
						} else {
								moveto.onFinished = null;
								Destroy (rotateto);
								Destroy (moveto);
								effectShengzhang.GetComponent<UISpriteAnimation> ().ResetToBeginning ();
								effectShengzhang.GetComponent<UISpriteAnimation> ().enabled = false;
								effectShengzhang.SetActive (false);
								player.shengzhangCount--;
								gm.SaveStorage ();
								spriteMedicineState = 0;
								InitMedicineView (spriteMedicineState);
								canOperate = true;
						}
						  
				});    
		}
    
		/// <summary>
		/// Needs soil and an empty pot; those warnings return before canOperate is cleared. Seed
		/// types above 6 need soilLevel 2 or more, above 3 need 1 or more. At the tilt the pot
		/// becomes a level 0 flower; in cleanup the seed is deducted and a stack reaching 0 is
		/// removed by its index in spriteSeedState.
		/// </summary>
		void AnimationSeedFall (int parameter)
		{
				GameObject flowerNodeActive = arrayFlowerNode [parameter] as GameObject;
				FlowerModel data = player.arrayFlowerInGround [parameter];
				
				if (!data.isHaveSoil) {
						WarningPanelLabel.text = Localization.Get ("GroundSoilNeedFirst");
						WarningPanel.SetActive (true);
						return;
				}
				if (data.isHaveFlower) {
						WarningPanelLabel.text = Localization.Get ("GroundPotInvalid");
						WarningPanel.SetActive (true);
						return;
				}

				SeedModel currentSeedData = player.arraySeedInGround [spriteSeedState];
				canOperate = false;
				if (currentSeedData.flowerType > 6) {
						if (player.soilLevel <= 1) {
								WarningPanelLabel.text = Localization.Get ("GroundSoilNeedBetter");
								WarningPanel.SetActive (true);
								spriteSeedState = -1;
								InitSeedView (spriteSeedState);
								return;
						}
				} else if (currentSeedData.flowerType > 3) {
						if (player.soilLevel <= 0) {
								WarningPanelLabel.text = Localization.Get ("GroundSoilNeedBetter");
								WarningPanel.SetActive (true);
								spriteSeedState = -1;
								InitSeedView (spriteSeedState);
								return;
						}
				}
        
				spriteSeedHand.GetComponent<Animator> ().SetBool ("ib", false);
				spriteSeedHand.GetComponent<Animator> ().enabled = false;
				int movetoFinishType = 0;
				TweenPosition moveto = UITweener.Begin<TweenPosition> (spriteSeedHand, 1.5f);
				moveto.method = UITweener.Method.Linear;
				moveto.from = spriteSeedHand.transform.localPosition;
				moveto.to = flowerNodeActive.transform.localPosition + new Vector3 (70, 150, 0);

				TweenRotation rotateto = UITweener.Begin<TweenRotation> (spriteSeedHand, 0.4f);
				rotateto.from = Vector3.zero;
				rotateto.to = new Vector3 (0, 0, 100);
				rotateto.delay = 1.5f;
		
				EventDelegate.Add (rotateto.onFinished, () => {
						effectSoil.SetActive (true);
						effectSoil.transform.localPosition = flowerNodeActive.transform.localPosition + new Vector3 (0, 60, 0);
						effectSoil.GetComponent<UISpriteAnimation> ().enabled = true;
						effectSoil.GetComponent<AudioSource> ().Play ();
						data.isHaveFlower = true;
						data.flowerType = currentSeedData.flowerType;
						data.flowerSubType = currentSeedData.flowerSubType;
						data.flowerLevel = 0;
						flowerNodeActive.GetComponent<FlowerNode> ().ChangeSeed (data);

						rotateto.delay = 1.3f;
						rotateto.PlayReverse ();
						rotateto.onFinished = null;

						movetoFinishType = 1;
						moveto.delay = 1.5f;
						moveto.duration = 0.8f;
						moveto.PlayReverse ();
				});
				EventDelegate.Add (moveto.onFinished, () => {
						if (movetoFinishType == 0) {
								return;
						} else {
								moveto.onFinished = null;
								Destroy (rotateto);
								Destroy (moveto);
								effectSoil.GetComponent<UISpriteAnimation> ().ResetToBeginning ();
								effectSoil.GetComponent<UISpriteAnimation> ().enabled = false;
								effectSoil.SetActive (false);
								spriteSeedHand.GetComponent<Animator> ().enabled = true;
								currentSeedData.seedCount--;
								if (currentSeedData.seedCount <= 0) { 
										player.arraySeedInGround.RemoveAt (spriteSeedState);
								}
								gm.SaveStorage ();
								spriteSeedState = -1;
								InitSeedView (spriteSeedState);
								canOperate = true;
						}
						  
				});    
		}
    
		#endregion
		
		#region 蝴蝶的动画

		/// <summary>
		/// Invoked 1 s after the net drop; hides the catch effect and net hand, turns net mode off
		/// and restores input.
		/// </summary>
		void AnimationNetFallFinish ()
		{
				effectNet.GetComponent<UISpriteAnimation> ().ResetToBeginning ();
				effectNet.GetComponent<UISpriteAnimation> ().enabled = false;
				effectNet.SetActive (false);
				spriteNetHand.SetActive (false);
				spriteNetActive = false;
				InitNetView (false);  
				canOperate = true;
		}

		/// <summary>
		/// Runs 0.3 s after the drop and catches at most one butterfly: the first in list order
		/// within maxDis of the hand point, shifted 30 units left, that also passes the random
		/// check. netLevel 0 uses 25 units and Range(0, 2), passing 1 time in 2; level 1 uses 30
		/// units and Range(0, 5), 4 times in 5; higher levels use 35 units and always pass.
		/// </summary>
		void AnimationNetFallDecision ()
		{
				foreach (GameObject oneButterfly in arrayFlyNode) {
						Vector3 handPosi = spriteNetHand.transform.localPosition + new Vector3 (-30, 0, 0);
						float dis = Vector3.Distance (handPosi, oneButterfly.transform.localPosition);

						float maxDis = 25;
						int rand = 0;
						if (player.netLevel == 0) {
								maxDis = 25;
								rand = UnityEngine.Random.Range (0, 2);
						} else if (player.netLevel == 1) {
								maxDis = 30;
								rand = UnityEngine.Random.Range (0, 5);
						} else {
								maxDis = 35;
								rand = 1;
						}
						if (dis < maxDis && rand > 0) {
								// Gold is 4 with chance 1/10, else 3 with 1/8, else 2 with 1/6,
								// else 1. So 2 comes up with chance 0.9 * 0.875 / 6, about 13 in
								// 100, and 1 about 66 in 100.
								int gold = 1;
								int randNum = UnityEngine.Random.Range (0, 10);
								if (randNum == 0) {
										gold = 4;
								} else {
										randNum = UnityEngine.Random.Range (0, 8);
										if (randNum == 0) {
												gold = 3;
										} else {
												randNum = UnityEngine.Random.Range (0, 6);
												if (randNum == 0) {
														gold = 2;
												}
										}
								}
								GameObject goldShow = Instantiate (goldNode) as GameObject;
								goldShow.transform.parent = mainCamera.transform;
								goldShow.transform.localPosition = oneButterfly.transform.localPosition + new Vector3 (0, 60, 0);
								goldShow.transform.localScale = Vector3.one;
								GoldNode goldShowScript = goldShow.GetComponent<GoldNode> ();
								goldShowScript.GoldNumber = gold;
								player.totalGoldCount += gold;
								StartCoroutine (DelayToInvoke.DelayToInvokeDo (() => {
										GoldPanelAdd (gold);
								}, 1.4f));
								soundGold.Play ();
								effectNet.SetActive (true);
								effectNet.transform.localPosition = oneButterfly.transform.localPosition;
								effectNet.GetComponent<UISpriteAnimation> ().enabled = true;
                                
								// The break must stay right after Remove and EmitAFly: both change
								// arrayFlyNode inside the foreach, and an ArrayList enumerator
								// throws if it is used after a change.
								arrayFlyNode.Remove (oneButterfly);
								Destroy (oneButterfly);
								EmitAFly ();
                        
								player.catchFlyCount++;
								gm.SaveStorage ();
								//判断是否登录
								bool isConnectedGG = gm.jo.Call<bool> ("IsConnected");
								if (isConnectedGG) {
										//记录抓取蝴蝶数量
										gm.jo.Call ("ReportScoreButtlefly", player.catchFlyCount);
								}
								break;
						}
				}
		}

		/// <summary>
		/// Does nothing unless net mode is on. Places the net hand at the pointer by turning the
		/// screen position into viewport coordinates for UICamera.currentCamera, picks the sprite
		/// prefix by netLevel, and schedules the catch test at 0.3 s and the cleanup at 1 s.
		/// </summary>
		void AnimationNetFall (GameObject button)
		{
				if (!spriteNetActive) {
						return;
				}
				var mouseWorldPos = UICamera.currentCamera.ViewportToWorldPoint (new Vector3 (Input.mousePosition.x / Screen.width, Input.mousePosition.y / Screen.height));
				canOperate = false;

				spriteNetHand.SetActive (true);
				spriteNetHand.transform.position = mouseWorldPos;
				if (player.netLevel == 0) {
						spriteNetHand.GetComponent<UISprite> ().spriteName = "ground-net-1-1";
						spriteNetHand.GetComponent<UISpriteAnimation> ().namePrefix = "ground-net-1";
				} else if (player.netLevel == 1) {
						spriteNetHand.GetComponent<UISprite> ().spriteName = "ground-net-2-1";
						spriteNetHand.GetComponent<UISpriteAnimation> ().namePrefix = "ground-net-2";
				} else {
						spriteNetHand.GetComponent<UISprite> ().spriteName = "ground-net-3-1";
						spriteNetHand.GetComponent<UISpriteAnimation> ().namePrefix = "ground-net-3";
				}
				spriteNetHand.GetComponent<UISprite> ().MakePixelPerfect ();
				spriteNetHand.GetComponent<UISpriteAnimation> ().Play ();
				Invoke ("AnimationNetFallDecision", 0.3f);
				Invoke ("AnimationNetFallFinish", 1f);
		}
    
		#endregion

		/// <summary>
		/// On pause, stops each butterfly's sprite animation; on resume, restarts them after 0.3 s
		/// and redraws every pot.
		/// </summary>
		void OnApplicationPause (bool isPause)
		{
				if (isPause) {
						if (arrayFlyNode != null) {
								foreach (GameObject butterfly in arrayFlyNode) {
										butterfly.GetComponent<UISpriteAnimation> ().enabled = false;
								}
						}
				} else {
						if (arrayFlyNode != null) {
								StartCoroutine (WaitForSpriteAnimation ());
						}
				}
		}

		/// <summary>
		/// The redraw indexes player.arrayFlowerInGround with the same i as arrayFlowerNode,
		/// relying on the two lists being parallel.
		/// </summary>
		IEnumerator WaitForSpriteAnimation ()
		{
				yield return new WaitForSeconds (0.3f);
        
				if (arrayFlyNode != null) {
						foreach (GameObject butterfly in arrayFlyNode) {
								butterfly.GetComponent<UISpriteAnimation> ().enabled = true;
						}
				}
				int i = 0;
				while (arrayFlowerNode != null && i < arrayFlowerNode.Count) {
						FlowerModel data = player.arrayFlowerInGround [i];
						GameObject oneFlowerNode = arrayFlowerNode [i] as GameObject;
						FlowerNode oneFlowerNodeScript = oneFlowerNode.GetComponent<FlowerNode> ();
						oneFlowerNodeScript.InitView (data);
						i++;
				}
		}

		/// <summary>
		/// Makes the "GotoAppStore" call only when the "IsConnected" call returns true and
		/// firstUseSoftware is still true.
		/// </summary>
		void GotoAppstore ()
		{
				bool isConnectedGG = gm.jo.Call<bool> ("IsConnected");
				if (isConnectedGG && player.firstUseSoftware == true) {
						gm.jo.Call ("GotoAppStore");
				}
		}
		/// <summary>
		/// Clears firstUseSoftware and sets haveGotoApp, so later GotoAppstore runs make no call.
		/// </summary>
		void ActionGotoAppstore (string str)
		{
				player.firstUseSoftware = false;
				player.haveGotoApp = true;
				gm.SaveStorage ();
		}
}
