using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The in-game menu: the coin display and the particles it plays.
/// </summary>
public class MenuManager : MonoBehaviour
{
    public ParticleManager ParticleManager;
    public Text totalInGameCoinText;

    private IEnumerator coinCountEnumInstance;

    /// <summary>
    /// Counts the coin display from one total to another over the given seconds.
    /// </summary>
    public void SetTotalInGameCoin(float seconds, int from, int to)
    {
        if (coinCountEnumInstance != null)
            StopCoroutine(coinCountEnumInstance);
        coinCountEnumInstance = GarnorexLerpLikePro.LerpIEnumerator(seconds, new Vector3(from, 0, 0), new Vector3(to, 0, 0),
            (value) => totalInGameCoinText.text = Mathf.RoundToInt(value.x).ToString(),
            () => { coinCountEnumInstance = null; });
        StartCoroutine(coinCountEnumInstance);
    }
}
