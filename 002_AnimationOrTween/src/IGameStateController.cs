/*
 * Contract for a controller that advances game state, reacts to user actions and processes time.
 */
using UnityEngine;

public interface IGameStateController
{
	void Destroy();
	void OnUserAction();

	GameState ProcessGameState();
	void ProcessTime();
}
