/*
 * Serializable data classes for a flower game's saved state: an order, a present, and the player
 * record holding decoration levels, inventories, seed slots, timers and flags. `PlayerModel`'s
 * constructor sets nothing, so a new player must go through `InitModel` to get starting values.
 * `getBuyerCount` derives a value from the decoration levels. `OrderModel` and `PresentModel` are
 * plain records that zero every field on construction, and `PlayerModel` holds one of each as
 * `currentOrder` and `currentPresent`.
 */
using UnityEngine;
using System.Collections.Generic;

// Order
[System.Serializable]
public class OrderModel
{
	public int flowerType;
	public int flowerSubType;
	public int gold;
	
	public long startTime;
	public int state;
	
	public OrderModel()
	{
		flowerType = 0;
		flowerSubType = 0;
		gold = 0;
		
		startTime = 0;
		state = 0;
	}
}

// player data
[System.Serializable]
public class PlayerModel
{
	#region init
	// game room level
	public int level;
	
	// light
	public int lightLevel;
	
	// angel
	public int angelLevel;
	
	// birdhouse
	public int birdhouseLevel;
	
	// chair
	public int chairLevel;
	
	// reg
	public int regLevel;
	
	// rug
	public int rugLevel;
	
	// fountain
	public int fountainLevel;
	
	// well
	public int wellLevel;
	
	// flowercar
	public int flowercarLevel;
	
	// fence
	public int fenceLevel;

	// flowers in house
	public List<FlowerSaleModel> arrayFlowerInHouse;
	
	// soil
	public int soilLevel;
	
	// water
	public int waterLevel;
	
	// quchong count
	public int quchongCount;
	
	// fertilize count
	public int huafeiCount;
	
	// grow count
	public int shengzhangCount;
	
	// seed in container
	[System.Xml.Serialization.XmlArray]
	[System.Xml.Serialization.XmlArrayItem("SeedModel", typeof(SeedModel))]
	public List<SeedModel> arraySeedInGround;
	
	// net level
	public int netLevel;
	
	// flowers in ground
	public List<FlowerModel> arrayFlowerInGround;
	
	// gold
	public int totalGoldCount;
	
	#region seed control
	// current pot index
	public int currentPotIndex;
	
	// current seed control
	public int currentSeed1Type;
	public int currentSeed1SubType;
	
	public int currentSeed2Type;
	public int currentSeed2SubType;
	
	public int currentSeed3Type;
	public int currentSeed3SubType;
	
	public int currentSeed4Type;
	public int currentSeed4SubType;
	
	public int currentSeed5Type;
	public int currentSeed5SubType;
	public int currentSeed6Type;
	public int currentSeed6SubType;
	#endregion
	
	// seed control
	public int totalSeedContainerCount;
	
	// seed hecheng
	public SeedModel librarySeedLeft = null;
	public SeedModel librarySeedRight = null;
	public SeedModel librarySeedResult = null;

	// music is off or not
	public bool isMusicOff;
	
	/// <summary>
	/// One flag per seed kind, indexed by position; `InitModel` sizes it to 41 entries.
	/// </summary>
	public bool[] arraySeedGot;
	
	// hecheng time gap
	public long lastHechengTime;
	
	// last present time
	public long lastPresentTime;
	
	public PresentModel currentPresent;
	
	// last order get time
	public long lastOrderTime;
	
	// current order
	public OrderModel currentOrder;
	
	// get gold from sell flower
	public int sellFlowerCount;
	
	// fly be space shuttle eyes
	public int catchFlyCount;
	
	
	// first use software
	public bool firstUseSoftware;
	
	// gotoApp button be clicked ?
	public bool haveGotoApp;
	#endregion
	
	/// <summary>
	/// Leaves every field at its language default, so lists, the flag array and the seed references
	/// are null until `InitModel` runs.
	/// </summary>
	public PlayerModel()
	{}
	
	/// <summary>
	/// Gives a fresh player starting values; calling it on a loaded player discards all progress.
	/// </summary>
	public void InitModel()
	{
		level = 0;
		
		lightLevel = 0;
		
		angelLevel = 0;
		
		birdhouseLevel = 0;
		
		chairLevel = 0;
		
		regLevel = 0;
		
		rugLevel = 0;
		
		fountainLevel = 0;
		
		wellLevel = 0;

		flowercarLevel = 0;
		
		fenceLevel = 0;
		
		// Each inventory list starts with one default entry rather than empty. A default
		// `SeedModel` has `seedCount` 1, so the player begins holding one seed of type 0, subtype
		// 0.
		arrayFlowerInHouse = new List<FlowerSaleModel>();
		arrayFlowerInHouse.Add(new FlowerSaleModel());
		
		soilLevel = 0;
		
		waterLevel = 0;

		// Starting stocks of the three consumables: 5, 1 and 1.
		quchongCount = 5;
		huafeiCount = 1;
		shengzhangCount = 1;
		
		arraySeedInGround = new List<SeedModel>();
		arraySeedInGround.Add(new SeedModel());

		netLevel = 0;
		
		arrayFlowerInGround = new List<FlowerModel>();
		arrayFlowerInGround.Add(new FlowerModel());
				
		totalGoldCount = 500;
		
		currentPotIndex = 0;
		currentSeed1Type = 0;
		currentSeed1SubType = 0;
		
		// The six seed slots start on flower types 0, 2, 4, 6, 7 and 8, each at subtype 0.
		currentSeed2Type = 2;
		currentSeed2SubType = 0;
		
		currentSeed3Type = 4;
		currentSeed3SubType = 0;
		
		currentSeed4Type = 6;
		currentSeed4SubType = 0;
		
		currentSeed5Type = 7;
		currentSeed5SubType = 0;
		
		currentSeed6Type = 8;
		currentSeed6SubType = 0;
		
		
		totalSeedContainerCount = 0;
		
		librarySeedLeft = null;
		librarySeedRight = null;
		librarySeedResult = null;
		
		isMusicOff = false;
		// The 41 entries are set to false one by one.
		arraySeedGot = new bool[41];
		for(int i = 0; i < arraySeedGot.Length; i ++)
		{
			arraySeedGot[i] = false;
		}
		
		lastHechengTime = 0;
		
		lastPresentTime = 0;
		
		currentPresent = null;
		
		lastOrderTime = 0;
		
		currentOrder = null;
		
		sellFlowerCount = 0;
		
		catchFlyCount = 0;
		
		// Starts true for a new player; nothing in this class clears it.
		firstUseSoftware = true;
		
		haveGotoApp = false;
	}
	
	// get buyer count
	public int getBuyerCount()
	{
		// Base of 5 buyers before any decoration counts.
		int count = 5;
		
		// Rug levels weigh 2 and fountain levels 4, and the sum is halved with integer division.
		// Example: light 1, rug 1, fountain 1 gives (1 + 2 + 4) / 2 = 3, so 8 buyers. A single
		// light level adds nothing, since 1 / 2 = 0.
		count += (lightLevel + angelLevel + birdhouseLevel + chairLevel + regLevel
			+ 2 * rugLevel + 4 * fountainLevel + wellLevel + flowercarLevel
			+ fenceLevel)/2;
		return count; 
	}
}

// present data
[System.Serializable]
public class PresentModel
{
	public int flowerType;
	public int flowerSubType;
	public int gold;
	
	public PresentModel()
	{
		flowerType = 0;
		flowerSubType = 0;
		gold = 0;
	}
}
