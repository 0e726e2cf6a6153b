using UnityEngine;

/// <summary>
/// Takes press and drag events and passes them to the GUIDragObject.
/// </summary>
public class GUIDragView : MonoBehaviour
{
    [SerializeField]
    private GUIDragObject _target;
    private void OnPress(bool pressed)
    {
        // Press is forwarded only while this component is enabled and its object is active in the
        // hierarchy.
        if (_target && enabled && NGUITools.GetActive(gameObject))
        {
            _target.OnPress(pressed);
        }
    }

    private void OnDrag( Vector2 delta )
    {
        if ( _target && NGUITools.GetActive(this) )
        {
            _target.OnDrag( delta );
        }
    }
	
}
