using UnityEngine;

/// <summary>
/// Holds the sounds of an item or machine, each an AkAmbient named after its event.
/// </summary>
public class SoundEffectHolder : MonoBehaviour
{
    public AkAmbient itemPreparationEffect;
    public AkAmbient itemPrepared;

    public void PlaySound(AkAmbient sound)
    {
        if (sound != null)
            sound.HandleEvent(gameObject);
    }

    public void StopSound(AkAmbient sound)
    {
        if (sound != null)
            sound.Stop(0);
    }

    public void StopSounds()
    {
        foreach (AkAmbient sound in GetComponentsInChildren<AkAmbient>(true))
        {
            sound.Stop(0);
        }
    }

    /// <summary>
    /// Plays the holder's sound of that name, if it has one.
    /// </summary>
    public void PlayCustomSound(string soundName)
    {
        foreach (AkAmbient sound in GetComponentsInChildren<AkAmbient>(true))
        {
            if (sound.name == soundName)
            {
                PlaySound(sound);
                return;
            }
        }
    }
}
