/// <summary>
/// Identifies a food by its kind and its name; two datas are equal when both parts are.
/// </summary>
[System.Serializable]
public struct FoodTypeData
{
    public FoodType_Part1 foodTypePart1;
    public FoodType_Part2 foodTypePart2;

    public FoodTypeData(FoodType_Part1 foodTypePart1, FoodType_Part2 foodTypePart2)
    {
        this.foodTypePart1 = foodTypePart1;
        this.foodTypePart2 = foodTypePart2;
    }

    public static bool operator ==(FoodTypeData a, FoodTypeData b)
    {
        return a.foodTypePart1 == b.foodTypePart1 && a.foodTypePart2 == b.foodTypePart2;
    }

    public static bool operator !=(FoodTypeData a, FoodTypeData b)
    {
        return !(a == b);
    }

    public bool Equals(FoodTypeData other)
    {
        return this == other;
    }

    public override bool Equals(object obj)
    {
        return obj is FoodTypeData && this == (FoodTypeData)obj;
    }

    public override int GetHashCode()
    {
        return ((int)foodTypePart1 * 397) ^ (int)foodTypePart2;
    }
}
