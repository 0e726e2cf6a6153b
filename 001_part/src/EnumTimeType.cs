using UnityEngine;
using P31RestKit;


/// <summary>
/// Units for time values, ordered from smallest to largest.
/// </summary>
public enum EnumTimeType {
	Seconds,
	Minutes,
	Hours,
	Days
}
