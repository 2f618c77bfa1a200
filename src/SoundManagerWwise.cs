using UnityEngine;

/// <summary>
/// Posts the game's sound events to Wwise.
/// </summary>
public class SoundManagerWwise : MonoBehaviour
{
    #region Event Names

    public const string other_veggie = "other_veggie";
    public const string garbage_can_open = "garbage_can_open";
    public const string garbage_can_close = "garbage_can_close";
    public const string shovel_in = "shovel_in";
    public const string shovel_out = "shovel_out";
    public const string ui_button_pressed = "ui_button_pressed";

    /// <summary>
    /// The game parameter that follows a preparation's elapsed seconds.
    /// </summary>
    public const string time_passed = "time_passed";

    #endregion

    public static SoundManagerWwise Instance;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Posts the event on the given object, or on the manager's own when none is given.
    /// </summary>
    public void PlayEvent(string eventName, GameObject gameObject = null)
    {
        AkSoundEngine.PostEvent(eventName, gameObject != null ? gameObject : this.gameObject);
    }

    public void StopEvent(string eventName, GameObject gameObject = null)
    {
        AkSoundEngine.ExecuteActionOnEvent(eventName, AkActionOnEventType.Stop,
            gameObject != null ? gameObject : this.gameObject, 0, AkCurveInterpolation.Linear);
    }

    public void ChangeTimePassedValue(float timePassed)
    {
        AkSoundEngine.SetRTPCValue(time_passed, timePassed);
    }
}
