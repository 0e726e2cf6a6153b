// Stand-in for Unity's Collider and BoxCollider: no physics; a switch that NGUI's buttons read
// (a button whose collider is disabled takes no click).
namespace UnityEngine
{
	public class Collider : Behaviour
	{
	}

	public class BoxCollider : Collider
	{
	}
}
