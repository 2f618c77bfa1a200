/// <summary>
/// The kind of a food: what a plate location, a cell or a machine checks first.
/// </summary>
public enum FoodType_Part1
{
    Food,
    Drink,
    Tap,
    BurnablePlate,
    Garbage
}
