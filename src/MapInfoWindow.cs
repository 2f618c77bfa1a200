using UnityEngine;

/// <summary>
/// Marks a popup window of the map screen, shown by name.
/// </summary>
public class MapInfoWindow : MonoBehaviour
{
}
