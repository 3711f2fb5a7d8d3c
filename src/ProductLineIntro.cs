/*
 * Holds one production line's level together with values derived from it. levelupCost is
 * recomputed from level and index both in the constructor and on every UpdateLevel. The speed rate
 * starts at 100% and rises by 3.08 points for each level above 1.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class ProductLineIntro {
	public string name;
	public int level;
	public int index;
    public BigInteger levelupCost;
	public int speedRate;
	public ProductLine line;

	public ProductLineIntro(string _name,int _level,int _index,ProductLine _line)
	{
		name=_name;
		level=_level;
	    index=_index;
		line = _line;
        levelupCost = GameAlgorithm.ProductLineLevelupCost(_level, _index);
    }
	public int UpdateLevel(int increment)
	{
        
		level+=increment;
        levelupCost = GameAlgorithm.ProductLineLevelupCost(level,index);
		return level;
	}

	/// <summary>
	/// For level 3 and offset 1: 100 + 3 × 3.08 = 109.24, formatted invariantly and split at '.',
	/// which shows "109%". The fraction is truncated, not rounded.
	/// </summary>
	public string GetSpeedRate(int offset){
        return string.Format("{0}%", (((100d + (level - 1+ offset) * 3.08d)).ToString(CultureInfo.InvariantCulture)).Split(new char[] { '.' })[0]);
	}

	/// <summary>
	/// The same rate as a factor: level 1 gives 1.0 and level 11 gives 1.308.
	/// </summary>
	public float GetSpeedRate(){
        return (100+(level-1) * (3.08f)) * 0.01f;
	} 
}
