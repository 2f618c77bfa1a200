/// <summary>
/// A part that takes or refuses input while a tutorial step runs for a food and a slot.
/// </summary>
public interface ITutorialize
{
    void StartOrEndTutorial(FoodTypeData foodType, SlotType slotType, bool condition);
}
