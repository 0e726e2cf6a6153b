using System.Xml.Serialization;
using UnityEngine;
using System;
using Object = UnityEngine.Object;


public enum Boosters
{
	Mixer,  		// колба
	Manipulator, 	// клешня
	Retake, 		// повтор хода
	Time,			// +10сек
	Moves,			// + 5 ходов
	Time25,			// last chance: time (price booster25)
	Moves25			// last chance: moves (price booster26)
}

public static class BoostersValues
{
	/// <summary>
	/// Paid grants are 15 seconds or 5 moves; the free grants below are smaller, 10 seconds or 3
	/// moves.
	/// </summary>
	public const float BoosterBonusTime = 15.0F;
	public const int BoosterBonusMoves = 5;

	public const float FreeBoosterBonusTime = 10.0F;
	public const int FreeBoosterBonusMoves = 3;
}
