/*
 * Serializable state of one pot's flower: health, water, type and level, soil and care flags,
 * ground position and grow timestamps. It also holds static decay and death thresholds shared by
 * every instance.
 */
using UnityEngine;


[System.Serializable]
public class FlowerModel {
    public float health;
    public float water;
    public int potId;
    public bool isHaveFlower;
    public int flowerType;
    public int flowerSubType;
	public int flowerLevel;
    public bool isHaveSoil;
    public float paramWater;
    public long paramShengzhang;
    public bool isHuafei;
    public bool isQuchong;

	public float groundPositionX;
	public float groundPositionY;
	
	public long growTime;
	public long lastCalTime;
	public long deadTime;
	public bool pauseGrow;

	/// <summary>
	/// Defaults are full health (100) with everything else zero or false.
	/// </summary>
	public FlowerModel() {
        health = 100;
        water = 0;
        potId = 0;
        isHaveFlower = false;
        flowerType = 0;
        flowerSubType = 0;
		flowerLevel = 0;
        isHaveSoil = false;
        paramWater = 0;
        paramShengzhang = 0;
        isHuafei = false;
        isQuchong = false;

		groundPositionX = 0;
		groundPositionY = 0;

		growTime = 0;
		lastCalTime = 0;
		deadTime = 0;
		pauseGrow = false;
	}

	/// <summary>
	/// These are static, so changing one affects every flower.
	/// </summary>
	public static float waterDownSpeed = 0.08333333f;
	public static float healthDownSpeed = 0.08333333f;
	public static float deadWater = 10;
	public static float deadHealth = 10;

    /// <summary>
    /// Restores the constructor defaults, except groundPositionX and groundPositionY, which keep
    /// their current values.
    /// </summary>
    public void resetModel() {
        health = 100;
        water = 0;
        potId = 0;
        isHaveFlower = false;
        flowerType = 0;
        flowerSubType = 0;
		flowerLevel = 0;
        isHaveSoil = false;
        paramWater = 0;
        paramShengzhang = 0;
        isHuafei = false;
        isQuchong = false;
        
        growTime = 0;
        lastCalTime = 0;
        deadTime = 0;
        pauseGrow = false;
    }
}
