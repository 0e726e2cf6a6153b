/*
 * Effects come from the object pool by prefab path, get optional caller setup, and are placed at a
 * position. When the controller reports its animation complete, the handler unsubscribes, so
 * handlers don't pile up on a reused pooled object, and then frees the object.
 */
using UnityEngine;

public static class EffectsManager
{
	public static AnimatedEffectController PlayEffect(string effectName, Vector3 position, System.Action<GameObject> initializeEffect = null)
	{		
		GameObject effectObject = ObjectsPool.Instance.GetObject(@"Prefabs/Effects/" + effectName, true);

		if(initializeEffect != null)
		{
			initializeEffect(effectObject);
		}

		AnimatedEffectController effectController = effectObject.GetComponent<AnimatedEffectController>();
		if(effectController == null)
		{
			Debug.LogWarning("Effect must have component AnimatedEffectController!");
			effectController = effectObject.AddComponent<AnimatedEffectController>();
		}
		effectController.AnimationComplete += OnAnimationComplete;
		
		// Deactivating before the move and reactivating afterwards makes OnEnable run again with
		// the new position already set.
		effectObject.SetActive(false);
		effectObject.transform.position = position;
		effectObject.SetActive(true);

		return effectController;
	}

	private static void OnAnimationComplete(AnimatedEffectController effectController)
	{
		effectController.AnimationComplete -= OnAnimationComplete;
		
		ObjectsPool.Instance.FreeObject(effectController.gameObject);
	}
}
