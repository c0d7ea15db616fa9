/*
 * A drag-and-drop cell in the library scene showing one entry of `player.arraySeedInGround`, and
 * the `SeedModel` record with its merge rules. `InitView` draws a seed's sprite and count. The
 * drag callbacks check the scene's `canOperate` flag and the seed count, then forward start and
 * end to the `LibraryScene` on `parentNode` for animation. `SeedModel.ValidHecheng` returns a
 * notice key when two seeds cannot merge, and `InitWithSeed` rolls a random result or returns
 * null.
 */
using UnityEngine;

public class SeedInCellNode : MonoBehaviour
{
	// index to player.arraySeedInGround
	public int seedIndex = -1;

	public GameObject goSeed;			// bg
	public GameObject goTag;			// tag
	public GameObject goLabelCount;
	public GameObject goSeedMove;		// move prefab
	
	/// <summary>
	/// Must carry a `LibraryScene` component; both drag callbacks fetch it on every call.
	/// </summary>
	public GameObject parentNode;		// store LibraryScene
	GameManager gm;
	private PlayerModel player;
	
	/// <summary>
	/// Clears both drag flags, overriding their field initializers of true, so no end-drag is
	/// forwarded before a start.
	/// </summary>
	void Start()
	{
		gm = GameManager.Instance;
		player = gm.player;
		
		// seedIndex is left as it is: LibraryScene.Start may already have given it.
		beginDrag = false;
		pauseDrag = false;
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}
	
	/// <summary>
	/// Both a null seed and a count of 0 or less hide the sprite and show "0". Otherwise the sprite
	/// name is entry 6 of that type and subtype's frame list.
	/// </summary>
	public void InitView(SeedModel data)
	{
		if(data == null)
		{
			goSeed.SetActive(false);
			goLabelCount.GetComponent<UILabel>().text = "0";
		}
		else 
		{
			if(data.seedCount <= 0)
			{
				goSeed.SetActive(false);
				goLabelCount.GetComponent<UILabel>().text = "0";
			}
			else 
			{
				goSeed.SetActive(true);
				goSeed.GetComponent<UISprite>().spriteName = GameManager.Instance.arrayFrameFlower[data.flowerType][data.flowerSubType][6];
				goLabelCount.GetComponent<UILabel>().text = data.seedCount.ToString();
			}
		}
	}

	/// <summary>
	/// `beginDrag` is set only once a start has been forwarded. `pauseDrag` records that the drag
	/// component was disabled so `OnDragEnd` turns it back on.
	/// </summary>
	bool beginDrag = true;
	bool canDrag = false;
	bool pauseDrag = true;
	void OnDragStart()
	{
		// While the scene is not operable, the drag component is switched off, and this drag is
		// not forwarded.
		if(!parentNode.GetComponent<LibraryScene>().canOperate)
		{
			gameObject.GetComponent<UIDragDropItem>().enabled = false;
			pauseDrag = true;
			return;
		}
		
		// Covers the unbound default of -1 and indices past the list end.
		if(seedIndex < 0 || seedIndex >= player.arraySeedInGround.Count) return;
		
		SeedModel tempSeed = player.arraySeedInGround[seedIndex];
		if(tempSeed.seedCount > 0)
		{
			canDrag = true;
		}
		else 
		{
			canDrag = false;
		}
		
		if(!canDrag) return;
		
		beginDrag = true;
		
		// begin drag action
		parentNode.GetComponent<LibraryScene>().AnimationSeedBeginMove(seedIndex, gameObject);
	}
	
	void OnDragEnd()
	{
		// Re-enables the drag component switched off in `OnDragStart`.
		if(pauseDrag)
		{
			gameObject.GetComponent<UIDragDropItem>().enabled = true;
		}
		
		// Only a drag whose start reached the scene gets an end animation.
		if(!beginDrag) return;
		
		beginDrag = false;
		
		// end drag action
		parentNode.GetComponent<LibraryScene>().AnimationSeedEndMove(seedIndex, gameObject);
	}
}

// seed data
[System.Serializable]
public class SeedModel
{
	public int flowerType;
	public int flowerSubType;
	public int seedCount;
	public int containerPosition;
	
	public SeedModel()
	{
		flowerType = 0;
		flowerSubType = 0;
		seedCount = 1;
		containerPosition = 0;
	}
	
	/// <summary>
	/// Returns an empty string when the pair may merge, otherwise a notice key. Ties in
	/// `flowerType` put `otherSeed` in the bigger slot. Example: types 5 and 3 give a gap of 2, so
	/// "LibraryFail2". Types 4 and 3 pass. Types 2 and 1 give "LibraryFail1", because the bigger
	/// type is under 3.
	/// </summary>
	public static string ValidHecheng(SeedModel oneSeed, SeedModel otherSeed)
	{
		string noticeStr = string.Empty;
		
		SeedModel seedBigger = null;
		SeedModel seedSmaller = null;
		if(oneSeed.flowerType > otherSeed.flowerType)
		{
			seedBigger = oneSeed;
			seedSmaller = otherSeed;
		}
		else
		{
			seedBigger = otherSeed;
			seedSmaller = oneSeed;
		}
		
		if(seedBigger.flowerType < 3)
		{
			noticeStr = "LibraryFail1";
		}
		else if((seedBigger.flowerType - seedSmaller.flowerType) > 1)
		{
			noticeStr = "LibraryFail2";
		}
		else 
		{
			noticeStr = string.Empty;
		}
		
		return noticeStr;
	}
	
	/// <summary>
	/// Returns null when the merge fails. The pair must pass the type test below, then win a random
	/// roll.
	/// </summary>
	public static SeedModel InitWithSeed(SeedModel oneSeed, SeedModel otherSeed)
	{
		SeedModel newSeed = null;
		
		SeedModel seedBigger = null;
		SeedModel seedSmaller = null;
		
		if(oneSeed.flowerType > otherSeed.flowerType)
		{
			seedBigger = oneSeed;
			seedSmaller = otherSeed;
		}
		else
		{
			seedBigger = otherSeed;
			seedSmaller = oneSeed;
		}
		
		// Needs the smaller type to be at least 2, and the types to be equal or one apart.
		if(seedSmaller.flowerType >= 2)
		{
			// success chance
			if((seedBigger.flowerType == seedSmaller.flowerType) || (seedBigger.flowerType - 1 == seedSmaller.flowerType))
			{
				// chance
				bool chance = false;
				
				int probability = 0;
				
				// Success means a roll of 0 from `Random.Range(0, n)`, whose integer upper bound
				// is exclusive, so the chance is 1 in n. Equal types: 1/2 for types 3–5, 1/3 for
				// 6, 1/4 for 7–8. Adjacent types: 1/4, 1/5 and 1/6 in the same bands. For a bigger
				// type outside 3–8, no roll is made and `probability` stays 0.
				if(seedBigger.flowerType == 3)			// cactus
				{
					if(seedSmaller.flowerType == 3)			// cactus
					{
						probability= Random.Range(0, 2);
					}
					else if(seedSmaller.flowerType == 2)	//daisy
					{
						probability= Random.Range(0, 4);
					}
						
				}
				else if(seedBigger.flowerType == 4)		// rose
				{
					if(seedSmaller.flowerType == 4)			// rose
					{
						probability= Random.Range(0, 2);
					}
					else if(seedSmaller.flowerType == 3)	//cactus
					{
						probability= Random.Range(0, 4);
					}
				}
				else if(seedBigger.flowerType == 5)		// marigold
				{
					if(seedSmaller.flowerType == 5)			// marigold
					{
						probability= Random.Range(0, 2);
					}
					else if(seedSmaller.flowerType == 4)	// rose
					{
						probability= Random.Range(0, 4);
					}
				}
				else if(seedBigger.flowerType == 6)		// wallflower
				{
					if(seedSmaller.flowerType == 6)			// wallflower
					{
						probability= Random.Range(0, 3);
					}
					else if(seedSmaller.flowerType == 5)	// marigold
					{
						probability= Random.Range(0, 5);
					}
				}
				else if(seedBigger.flowerType == 7)		// iris
				{
					if(seedSmaller.flowerType == 7)			// iris
					{
						probability= Random.Range(0, 4);
					}
					else if(seedSmaller.flowerType == 6)	// wallflower
					{
						probability= Random.Range(0, 6);
					}
				}
				else if(seedBigger.flowerType == 8)		// snowLotus
				{
					if(seedSmaller.flowerType == 8)			// snowLotus
					{
						probability= Random.Range(0, 4);
					}
					else if(seedSmaller.flowerType == 7)	// iris
					{
						probability= Random.Range(0, 6);
					}
				}
				
				if(probability == 0) {
					chance = true;
				}
				
				if(chance)
				{
					newSeed = new SeedModel();
					newSeed.flowerType = seedBigger.flowerType;
					if(seedBigger.flowerType == seedSmaller.flowerType)
					{
						// Equal types yield the second-to-last subtype of that flower's frame
						// array, adjacent types yield the last. Example: with 5 frame entries, 3
						// versus 4.
						newSeed.flowerSubType = GameManager.Instance.arrayFrameFlower[newSeed.flowerType].Length - 2;
					}
					else
					{
						newSeed.flowerSubType = GameManager.Instance.arrayFrameFlower[newSeed.flowerType].Length - 1;
					}
					
					newSeed.seedCount = 1;
				}
			}
		}
		
		return newSeed;
	}
}
