/*
 * Field work contract: a completion flag plus process and close calls.
 */
using UnityEngine;

public interface IFieldWork
{
	bool IsDone { get; }

	void ProcessWork();
	void CloseWork();
}
