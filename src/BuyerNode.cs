/*
 * Drives one buyer around a ring of waypoints in arrayMidPos with a PolyNavAgent. Start places it
 * on a random side, picks a walking direction, sprite set and speed, and runs moveNext to choose
 * the first waypoint. On arrival, moveNext may pause at a table holding a flower, picks the next
 * waypoint, detouring to index 3 to pay once the buyer's own table was visited, and sets the
 * agent's destination. When the index leaves the list the buyer heads for an edge, and past x ±980
 * it reports to HouseScene.FinishABuyer.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(PolyNavAgent))]
public class BuyerNode : MonoBehaviour {

	PolyNavAgent _agent;
	public PolyNavAgent agent {
		get {
			if (!_agent)
				_agent = GetComponent<PolyNavAgent>();
			return _agent;
		}
	}

    /// <summary>
    /// Spawn and exit points are in layout units; TransPosition scales them before they reach the
    /// agent.
    /// </summary>
    Vector3 leftPos = new Vector3(-984, 412);
    Vector3 rightPos = new Vector3(984, 412);

    public System.Collections.ArrayList arrayMidPos;
    public GameObject parentNode;
 
	void Start () {
        int origPos = Random.Range(0, 2);
        if (origPos == 0) {
            gameObject.transform.localPosition = leftPos;
        } else {
            gameObject.transform.localPosition = rightPos;
        }

        // Starting one step outside the list means moveNext steps down onto the last waypoint when
        // clockwise, or up onto the first when not.
        int isClockwiseInt = Random.Range(0, 2);
        if (isClockwiseInt == 0) {
            isClockwise = true;
            indexMidPos = arrayMidPos.Count;
        } else {
            isClockwise = false;
            indexMidPos = -1;
        }

        // Picks sprite set 1..8, first facing right.
        buyerImageIndex = Random.Range(0, 8) + 1;
        goBuyer.GetComponent<UISprite>().spriteName = "person" + buyerImageIndex + "right_0";
        goBuyer.GetComponent<UISpriteAnimation>().namePrefix = "person" + buyerImageIndex + "right";

        // maxSpeed ends between 0.10 and 0.29.
        int moveSpeedTemp = Random.Range(10, 30);
        gameObject.GetComponent<PolyNavAgent>().maxSpeed = ((float)moveSpeedTemp) / 100;

        StartCoroutine(moveNext());
	}

    /// <summary>
    /// Cleared while moveNext runs, so an arrival is not handled twice during a pause.
    /// </summary>
    bool canOperate = true;
   
	void Update () {
        if (isOver) {
            UpdateAnimator(agent.movingDirection);

            // Leaving is detected on the untranslated local x, just inside the ±984 exit points.
            if (transform.localPosition.x < -980 || transform.localPosition.x > 980) {
                parentNode.GetComponent<HouseScene>().FinishABuyer(this.gameObject);
                
                GameObject.Destroy(this);
            }
            
        } else {
            if (indexMidPos >= 0 && indexMidPos < arrayMidPos.Count) {
                float distance = Vector3.Distance(transform.localPosition, (Vector3)arrayMidPos[indexMidPos]);
                // Distance is measured in layout units against the raw waypoint. The agent stays
                // disabled until moveNext re-enables it.
                if (distance < 10 && canOperate) {
                    agent.enabled = false;
                    StartCoroutine(moveNext());
                } else {
                    if (agent.enabled) {
                        UpdateAnimator(agent.movingDirection);
                    }
                }
            } else {
                UpdateAnimator(agent.movingDirection);
            }
        }
	}

    public GameObject goBuyer;
    void UpdateAnimator(Vector2 direction) {
        // A zero direction keeps the current animation. Otherwise the larger axis wins, ties go to
        // the vertical branch, and positive y selects the "bottom" set.
        if (direction.x != 0 || direction.y != 0) {
            if (System.Math.Abs(direction.x) > System.Math.Abs(direction.y)) {
                if (direction.x > 0) {
                    goBuyer.GetComponent<UISpriteAnimation>().namePrefix = "person" + buyerImageIndex + "right";
                } else {
                    goBuyer.GetComponent<UISpriteAnimation>().namePrefix = "person" + buyerImageIndex + "left";
                }
            } else {
                if (direction.y > 0) {
                    goBuyer.GetComponent<UISpriteAnimation>().namePrefix = "person" + buyerImageIndex + "bottom";
                } else {
                    goBuyer.GetComponent<UISpriteAnimation>().namePrefix = "person" + buyerImageIndex + "top";
                }
            }
        }
    }
    
    public int buyerIndex;
    int indexMidPos;
    bool isOver = false;
    bool isClockwise;
    bool isNeedPay = false;
    bool havePaied = false;
    int buyerImageIndex;

    IEnumerator moveNext() {
        canOperate = false;

        // Sets the panel depth at waypoints 0 and 12, in opposite order for each walking
        // direction.
        if (isClockwise) {
            if (indexMidPos == 0) {
                gameObject.GetComponent<UIPanel>().depth = 2;
            } else if (indexMidPos == 12) {
                gameObject.GetComponent<UIPanel>().depth = 199;
            }
        } else {
            if (indexMidPos == 0) {
                gameObject.GetComponent<UIPanel>().depth = 199;
            } else if (indexMidPos == 12) {
                gameObject.GetComponent<UIPanel>().depth = 2;
            }
        }
        
        // Turns the buyer to face a fixed direction for each waypoint index, before any pause.
        if (indexMidPos == 1 || indexMidPos == 2 || indexMidPos == 11) {
            //up
            UpdateAnimator(new Vector2(0, 1));
        } else if (indexMidPos == 6 || indexMidPos == 7 || indexMidPos == 8) {
            //bottom
            UpdateAnimator(new Vector2(0, -1));
        } else if (indexMidPos == 3 || indexMidPos == 4 || indexMidPos== 5) {
            //left
            UpdateAnimator(new Vector2(-1f, 0));
        } else if (indexMidPos == 9 || indexMidPos == 10) {
            //right
            UpdateAnimator(new Vector2(1, 0));
        }

        PlayerModel player = GameManager.Instance.player;
        
        bool buyerWillStay = false;
        // Waypoints map to tables 0..9: index-1 up to index 2, and index-2 above it, so index 5 is
        // table 3. Index 3 is the pay point and has no table.
        int buyerStayTableId = indexMidPos - 1;
        
        if (!isNeedPay) {
            if(indexMidPos > 2) {
                buyerStayTableId = indexMidPos - 2;
            }
            if (indexMidPos != 3 && buyerStayTableId >= 0 && buyerStayTableId < 10) {
                foreach (FlowerSaleModel data in player.arrayFlowerInHouse) {
                    if (data.tableId == buyerStayTableId) {
                        if (data.isHaveFlower) {
                            buyerWillStay = true;
                            break;
                        }
                    }
                }
            }
        }
        if (indexMidPos == 3) {
            buyerWillStay = true;
        }
        
        if (buyerWillStay) {
            //delay 2~7 seconds
            int stayTime =  Random.Range(2,8);
            yield return new WaitForSeconds(stayTime);
        }

        //next node
        agent.enabled = true;
        
        // Visiting the waypoint of the buyer's own table marks a payment as due.
        if (buyerIndex >= 0 && buyerIndex < 10) {
            if (buyerIndex == buyerStayTableId) {
                isNeedPay = true;
            }
        }

        // After paying, the buyer always turns clockwise (falling index), and HouseScene is told
        // which table was sold.
        if (indexMidPos == 3) {
            havePaied = true;
            
            isClockwise = true;
            indexMidPos -= 1;
            
            parentNode.GetComponent<HouseScene>().PaidAFlower(buyerIndex);
        } else {
            if (isNeedPay) {
                if (havePaied) {
                    isClockwise = true;
                    indexMidPos -= 1;
                } else {
                    // An unpaid buyer heads toward index 3 from either side.
                    if (indexMidPos > 3) {
                        isClockwise = true;
                        indexMidPos -= 1;
                    } else {
                        isClockwise = false;
                        indexMidPos += 1;
                    }
                }
            } else {
                if (isClockwise) {
                    indexMidPos -= 1;
                    
                    // Buyers who need not pay skip the pay point; for example, walking
                    // counterclockwise from 2 goes straight to 4.
                    if (!isNeedPay && indexMidPos == 3) {
                        indexMidPos -= 1;
                    }
                } else {
                    indexMidPos += 1;
                    
                    if (!isNeedPay && indexMidPos == 3) {
                        indexMidPos += 1;
                    }
                }
            }
        }
        
        if (indexMidPos < arrayMidPos.Count && indexMidPos >= 0) {
            Vector3 nextPos = (Vector3)arrayMidPos[indexMidPos];
            agent.SetDestination(TransPosition(nextPos));
        } else {
            // The index has left the list, so the walk ends and a random exit side is chosen;
            // Update then finishes the buyer.
            isOver = true;

            int origPos = Random.Range(0, 2);
            if (origPos == 0) {
                //left
                agent.SetDestination(TransPosition(leftPos));
            } else {
                //right
                agent.SetDestination(TransPosition(rightPos));
            }
        }

        canOperate = true;
    }

    Vector3 TransPosition(Vector3 origPos) {
        // Scales layout units to agent units; for example, (984, 412) becomes about (1.822,
        // 0.763).
        return new Vector3(origPos.x / 540f, origPos.y / 540f);
    }
 }
