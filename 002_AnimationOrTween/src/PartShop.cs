/*
 * Copies the GameObject's name into an Inspector-assigned label at start and clears that reference
 * on destroy.
 */
using UnityEngine;

public class PartShop : AdvancedBehaviour
{
    #region Unity
    [SerializeField] private UILabel _label;
    #endregion

    #region AdvancedBehaviour
    private void Start()
    {
        _label.text = name;
    }

    private void OnDestroy()
    {
        _label = null;
    }

    private void OnClick()
    {
        
    }
    #endregion
}
