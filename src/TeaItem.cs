/*
 * Preparation item that, after each base preparation step, calls CellAnimationForPreparedItem on
 * the sibling PreparedItemCell again.
 */
using UnityEngine;

public class TeaItem : PreparedItem
{
    public override void BeforePreparationJobs()
    {
        base.BeforePreparationJobs();


        if (rootTransform.parent.GetComponentInChildren<PreparedItemCell>() != null)
        {
            rootTransform.parent.GetComponentInChildren<PreparedItemCell>().CellAnimationForPreparedItem(true);
        }
    }

    public override void SetItemAsPrepared()
    {
        base.SetItemAsPrepared();

        if (rootTransform.parent.GetComponentInChildren<PreparedItemCell>() != null)
        {
            rootTransform.parent.GetComponentInChildren<PreparedItemCell>().CellAnimationForPreparedItem(false);
        }
    }

}
