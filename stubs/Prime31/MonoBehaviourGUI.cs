// Stand-in for Prime31's MonoBehaviourGUI, the base of its plugins' demo screens: a plain
// MonoBehaviour, as the game's subclass adds nothing to it.
using UnityEngine;

namespace Prime31
{
	public class MonoBehaviourGUI : MonoBehaviour
	{
	}
}
