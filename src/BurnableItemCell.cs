/// <summary>
/// The preparing cell of a machine that bakes what it holds, such as the oven's shovel.
/// </summary>
public class BurnableItemCell : PreparedItemCell
{
}
