using UnityEngine;

/// <summary>
/// Marks a bar of the map's star chart; its child Text shows the count.
/// </summary>
public class StarBar : MonoBehaviour
{
}
