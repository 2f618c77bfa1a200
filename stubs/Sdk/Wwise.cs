// Stand-in for the Wwise sound engine (AkSoundEngine, AkAmbient): plays nothing, only writes
// what it is asked to Debug.Log.
using System.Globalization;
using UnityEngine;

/// <summary>What ExecuteActionOnEvent does to an event.</summary>
public enum AkActionOnEventType
{
    Stop
}

/// <summary>Fade curve of a transition.</summary>
public enum AkCurveInterpolation
{
    Linear
}

/// <summary>The sound engine's calls; each is logged and nothing plays.</summary>
public static class AkSoundEngine
{
    /// <summary>Posts an event on an object (null: global).</summary>
    public static void PostEvent(string eventName, GameObject gameObject)
    {
        Debug.Log("Wwise: post " + eventName + " on " + Where(gameObject));
    }

    /// <summary>Stops an event on an object (null: global).</summary>
    public static void ExecuteActionOnEvent(string eventName, AkActionOnEventType actionType, GameObject gameObject, int transitionDuration, AkCurveInterpolation fadeCurve)
    {
        Debug.Log("Wwise: " + actionType.ToString().ToLowerInvariant() + " " + eventName + " on " + Where(gameObject)
            + " (fade " + transitionDuration + " ms)");
    }

    /// <summary>Sets a global game parameter.</summary>
    public static void SetRTPCValue(string name, float value)
    {
        Debug.Log("Wwise: set " + name + " = " + value.ToString(CultureInfo.InvariantCulture));
    }

    private static string Where(GameObject gameObject)
    {
        return gameObject == null ? "global" : gameObject.name;
    }
}

/// <summary>A sound component; the event it plays is its GameObject's name.</summary>
public class AkAmbient : MonoBehaviour
{
    /// <summary>Posts this component's event on the given object.</summary>
    public void HandleEvent(GameObject gameObject)
    {
        AkSoundEngine.PostEvent(this.gameObject.name, gameObject);
    }

    /// <summary>Stops this component's event on its own GameObject.</summary>
    public void Stop(int transitionDuration)
    {
        Stop(transitionDuration, AkCurveInterpolation.Linear);
    }

    /// <summary>Stops this component's event on its own GameObject with the given fade curve.</summary>
    public void Stop(int transitionDuration, AkCurveInterpolation curve)
    {
        AkSoundEngine.ExecuteActionOnEvent(gameObject.name, AkActionOnEventType.Stop, gameObject, transitionDuration, curve);
    }
}
