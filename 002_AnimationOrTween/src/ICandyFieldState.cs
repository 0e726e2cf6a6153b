/*
 * A field state that returns its successor from ProcessState, with a destroy hook.
 */
using UnityEngine;

public interface ICandyFieldState
{
	ICandyFieldState ProcessState ();

	void OnDestroy ();
}
