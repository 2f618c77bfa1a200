/// <summary>
/// The sprite animation an item shows while it cooks.
/// </summary>
public class CookingSpriteAnimator : LavasAnimator
{
}
