/*
 * Controls the particle system on this same object from game lifecycle events. Game start
 * activates the object and plays the effect. Pause and reset hide the object, and resume shows it
 * again whether or not it was playing. StartJob is public and fetches the component again when the
 * cached reference is null, so callers can start the effect directly.
 */
using UnityEngine;

public class ParticleBurnAnimator : MonoBehaviour
{
    private ParticleSystem burnAnimation;
    bool isAnimationActive;

    private void Awake()
    {
        burnAnimation = GetComponent<ParticleSystem>();
    }

    /// <summary>
    /// Subscribing here and unsubscribing in OnDestroy keeps the handlers attached while PauseJob
    /// has the object hidden, so ResumeJob can still reactivate it.
    /// </summary>
    private void Start()
    {
        GamePlayController.OnGameStart += StartJob;
        GamePlayController.OnGameResume += ResumeJob;
        GamePlayController.OnGamePause += PauseJob;
        GamePlayController.OnResetGameMechanics += PauseJob;
    }

    private void OnDestroy()
    {
        GamePlayController.OnGameStart -= StartJob;
        GamePlayController.OnGameResume -= ResumeJob;
        GamePlayController.OnGamePause -= PauseJob;
        GamePlayController.OnResetGameMechanics -= PauseJob;
    }

    public void StartJob() 
    {
        if(burnAnimation == null)
            burnAnimation = GetComponent<ParticleSystem>();

        burnAnimation.gameObject.SetActive(true);
        PlayAnim();
    }

    private void PauseJob()
    {
        if (burnAnimation != null)
        {
            burnAnimation.gameObject.SetActive(false);
        }
    }

    private void ResumeJob()
    {
        if (burnAnimation != null)
        {
            burnAnimation.gameObject.SetActive(true);
        }
    }

    public void PlayAnim()
    {
        if (burnAnimation != null)
        {
            isAnimationActive = true;
            burnAnimation.Play();
        }
    }

    public void StopAnim()
    {
        if (burnAnimation != null)
        {
            isAnimationActive = false;
            burnAnimation.Stop();
        }
    }
}
