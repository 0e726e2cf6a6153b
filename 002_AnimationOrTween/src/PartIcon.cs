/*
 * Displays a texture on an assigned UITexture through the protected SetIcon; once OnDestroy has
 * set its flag, later calls hide the icon instead.
 */
using UnityEngine;

public class PartIcon : AdvancedBehaviour
{
    #region Unity
	[SerializeField] UITexture _icon;
    #endregion
    
    #region AdvancedBehaviour
    bool _IsDestroyed;

    private void OnDestroy()
	{
		_IsDestroyed = true;
	}
    
	protected void SetIcon(Texture2D texture)
	{
		if (_icon == null)
        {
            return;
        }
        // A missing texture, or one under 50 pixels wide, also hides the icon rather than showing
        // it.
        if (_IsDestroyed || texture == null || texture.width < 50)
		{
            _icon.gameObject.SetActive(false);
            return;
        }
        _icon.gameObject.SetActive(true);
        _icon.mainTexture = texture;
	}
    #endregion
}
