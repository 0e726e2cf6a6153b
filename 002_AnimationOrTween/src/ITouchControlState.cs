/*
 * Contract for a touch-input state that processes a touch type and yields a board index.
 */
using UnityEngine;

public interface ITouchControlState
{
	Index2D Processing(TouchContolType type);
}
