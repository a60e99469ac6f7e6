// Stand-in for the minimap asset's GUIManager: the minimap's drawing component, which the
// scripts only enable and disable.
using UnityEngine;

public class GUIManager : MonoBehaviour {
}
