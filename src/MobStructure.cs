using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// web data parser by idx
/// </summary>
public class Monster{
	public int idx;				// idx
	public int movespeed;		// force x
	public int range;			// block user's finger
	public int AttackPower;		// user give damage
	public int Health;			// life
	public int takegold;		// user take gold when he kill it
	public int takefood;		// user take food when he kill it
	public int blowed;			// user's map blowed animation 
	public int blowatk;			// user's get damage from mob when is blowed
	public float delaytime;		// dely time sort of nation gatcha time , it used to regen mob module.
	public float HealthBarOffsetY;	// it's little useless value.
	public string name;			// monster's name
}
/// <summary>
/// web data parser by idx
/// </summary>
public class _Regen{
	/// <summary>
	/// Seconds are stored as a float, so fractional spawn times survive parsing.
	/// </summary>
	public float time;			// time to rigen mob		// float
	public float atkup;			// attack force up
	public float chpup;			// chp up
	public int boss;			// is it boss mob?
	public int idx;				// idx
	public int totalcount;		// total count
	/// <summary>
	/// Holds three entries; the existing comment lists view codes 1, 2 and 4, distinct bits, so
	/// each code can be tested alone.
	/// </summary>
	public int [] rushno = new int[3];	// who can view mob? 1,2,4 (user 1,user2, system)
	/// <summary>
	/// Starts empty rather than null, so a wave with no listed entries can still be iterated
	/// safely.
	/// </summary>
	public List<int> arrays = new List<int>();			// kind of array
}
