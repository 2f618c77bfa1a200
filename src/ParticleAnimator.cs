/*
 * Drives a child particle system from game lifecycle events and subscribes only while this
 * component is enabled. On game start it shows and plays the effect, but only when startOnAwake is
 * set. Pause and reset hide the effect's object and resume shows it again, but only after PlayAnim
 * has marked it active. An effect that was never played, or was stopped with PauseAnim, therefore
 * stays as it is on resume.
 */
using UnityEngine;

public class ParticleAnimator : MonoBehaviour
{
    private ParticleSystem particleAnimation;
    bool isAnimationActive;
    public bool startOnAwake;

    private void Awake()
    {
        particleAnimation = GetComponentInChildren<ParticleSystem>();
    }

    private void OnEnable()
    {
        GamePlayController.OnGameStart += StartJob;
        GamePlayController.OnGameResume += ResumeJob;
        GamePlayController.OnGamePause += PauseJob;
        GamePlayController.OnResetGameMechanics += PauseJob;
    }

    private void OnDisable()
    {
        GamePlayController.OnGameStart -= StartJob;
        GamePlayController.OnGameResume -= ResumeJob;
        GamePlayController.OnGamePause -= PauseJob;
        GamePlayController.OnResetGameMechanics -= PauseJob;
    }

    void StartJob()
    {
        if (startOnAwake)
        {
            particleAnimation.gameObject.SetActive(true);
            PlayAnim();
        }
    }

    private void PauseJob()
    {
        // Reset shares this handler, so a reset also hides an active effect.
        if (isAnimationActive)
        {
            particleAnimation.gameObject.SetActive(false);
        }
    }

    private void ResumeJob()
    {
        if (isAnimationActive)
        {
            particleAnimation.gameObject.SetActive(true);
        }
    }

    public void PlayAnim()
    {
        isAnimationActive = true;
        particleAnimation.Play();
    }

    public void PauseAnim()
    {
        isAnimationActive = false;
        particleAnimation.Pause();
    }
}
