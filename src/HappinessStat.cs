/*
 * Pairs a value with its stat type; converts implicitly to its value.
 */
using UnityEngine;

[System.Serializable]
public struct HappinessStat
{
	public float Value;
	public HappinessStatTypes happinessStatType;


	public static implicit operator float(HappinessStat stat)
	{
		return stat.Value;
	}
}
