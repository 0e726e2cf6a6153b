/*
 * Lists four time units, ordered from seconds up to days.
 */
using UnityEngine;


public enum EnumTimeType {
	Seconds,
	Minutes,
	Hours,
	Days
}
