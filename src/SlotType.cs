/// <summary>
/// The slot a cell belongs to; a slot's name is also its upgrade key.
/// </summary>
public enum SlotType
{
    None,
    OneTapCell,
    TapBoard_0,
    DonerSlot,
    TeaSlot,
    OvenSlot
}
