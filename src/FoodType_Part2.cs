/// <summary>
/// Names the food itself.
/// </summary>
public enum FoodType_Part2
{
    Doner,
    Tomato,
    Tea,
    Plate
}
