using UnityEngine;

/// <summary>
/// Plays copies of the effect prefabs it holds.
/// </summary>
public class ParticleManager : MonoBehaviour
{
    public static ParticleManager Instance;

    /// <summary>
    /// An inactive prefab object, played where an upgrade is bought or unlocked.
    /// </summary>
    public ParticleSystem StarShineParticle;

    /// <summary>
    /// Seconds a copy lives when it is destroyed after playing.
    /// </summary>
    const float destroyDelay = 1f;

    #region Unity Methods
    private void Awake()
    {
        Instance = this;
    }
    #endregion

    /// <summary>
    /// Plays a copy of the particle at the position, under this manager; with destroyAfterPlay the
    /// copy is destroyed once it has played.
    /// </summary>
    public void CreateTheAnimation(ParticleSystem particle, Vector3 position, bool destroyAfterPlay)
    {
        ParticleSystem particleCopy = Instantiate(particle, position, Quaternion.identity, transform);
        particleCopy.gameObject.SetActive(true);
        particleCopy.Play();

        if (destroyAfterPlay)
        {
            Destroy(particleCopy.gameObject, destroyDelay);
        }
    }
}
