// Stand-in for I2 Localization (I2.Loc): one language and no table; a term translates to itself.
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
    /// <summary>Looks up terms; gives back the term itself.</summary>
    public static class ScriptLocalization
    {
        /// <summary>The translation of a term: the term.</summary>
        public static string Get(string term)
        {
            return term;
        }
    }

    /// <summary>Keeps the Text on its GameObject showing the translation of its term.</summary>
    public class Localize : MonoBehaviour
    {
        /// <summary>Sets the Text on this GameObject to the term's translation.</summary>
        public void SetTerm(string primary)
        {
            Text text = GetComponent<Text>();
            if (text != null)
            {
                text.text = ScriptLocalization.Get(primary);
            }
        }
    }
}
