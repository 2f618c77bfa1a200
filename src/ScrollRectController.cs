using System.Collections;
using UnityEngine;

/// <summary>
/// Scrolls the upgrade list so that a given button is in view.
/// </summary>
public class ScrollRectController : MonoBehaviour
{
    /// <summary>
    /// The list of buttons that moves.
    /// </summary>
    public RectTransform content;

    const float snapDuration = 0.3f;

    /// <summary>
    /// Moves the content so that button index of count is in view.
    /// </summary>
    public IEnumerator SnapToIndexAnim(int index, int count)
    {
        if (content == null || count <= 0)
        {
            yield break;
        }

        Vector3 from = content.localPosition;
        Vector3 to = new Vector3(from.x, index * content.rect.height / count, from.z);

        yield return GarnorexLerpLikePro.LerpIEnumerator(snapDuration, from, to,
            value => content.localPosition = value,
            () => { });
    }
}
