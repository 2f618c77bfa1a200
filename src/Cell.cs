using UnityEngine;

/// <summary>
/// Base of every cell: its slot and the root that holds the cell and what belongs with it.
/// </summary>
public abstract class Cell : MonoBehaviour
{
    public SlotType slotType;

    /// <summary>
    /// The cell's parent: items are placed under it and it moves with the cell.
    /// </summary>
    protected Transform rootTransform;

    public Transform RootTransform
    {
        get { return rootTransform; }
    }

    protected virtual void Awake()
    {
        rootTransform = transform.parent;
    }
}
