/*
 * At start, copies the GameObject's name into a label assigned in the Inspector.
 */
using UnityEngine;

public class PartHelp : AdvancedBehaviour
{
    #region Unity
    [SerializeField] private UILabel _label;
    #endregion
    #region AdvancedBehaviour
    private void Start()
    {
        _label.text = name;
    }

    private void OnClick()
    {

    }
    #endregion
}
