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
        coinCountEnumInstance = CountTotalInGameCoin(seconds, from, to);
        StartCoroutine(coinCountEnumInstance);
    }

    private IEnumerator CountTotalInGameCoin(float seconds, int from, int to)
    {
        float elapsed = 0f;
        while (elapsed < seconds)
        {
            totalInGameCoinText.text = Mathf.RoundToInt(Mathf.Lerp(from, to, elapsed / seconds)).ToString();
            yield return null;
            elapsed += Time.deltaTime;
        }

        totalInGameCoinText.text = to.ToString();
        coinCountEnumInstance = null;
    }
}
