/*
 * Subclasses Prime31's MonoBehaviourGUI without adding any members.
 */
using UnityEngine;
using Prime31;


public class StoreKitGUIManager : MonoBehaviourGUI
{
}
