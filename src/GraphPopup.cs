using UnityEngine;

/// <summary>
/// The popup prefab a Graph may point at (Graph.graphPopupPrefab); the graph draws without one.
/// </summary>
public class GraphPopup : MonoBehaviour {
}
