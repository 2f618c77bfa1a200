/*
 * Extends a sprite-changing drag item with a preparation stage. While unprepared, the item uses
 * beforePreparedSprite as its ready-to-serve sprite. BeforePreparationJobs blocks raycasts, starts
 * the particle animation and sound, and animates the sibling cell. SetItemAsPrepared unblocks the
 * item, swaps in the prepared and in-hand sprites and marks it prepared. Each enable resets this
 * state. Game pause stops the preparation sound, and a mechanics reset kills it until the next
 * ResetVariables. Equality also requires the same prepared flag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Sirenix.OdinInspector;

public class PreparedItem : SpriteChangableItem
{
    #region public references
    [PropertyOrder(2)]
    public Sprite beforePreparedSprite;
    [PropertyOrder(3)]
    public Sprite preparedSprite;
    [PropertyOrder(4)]
    public Sprite preparedInHandSprite;  
    public Transform animationHolder;
    #endregion
    #region private references
    /// <summary>
    /// While true, MakeRaycast calls are ignored, so input stays blocked for the whole preparation.
    /// </summary>
    bool prepareLock;
    protected bool isPrepared;
    ParticleAnimator preperationAnim;
    AkAmbient preperationSound;
    protected bool soundKilled;
    protected CookingSpriteAnimator cookingSpriteAnimator;
    #endregion


    protected override void Awake()
    {
        base.Awake();                

        // Without an assigned holder, particles and the cooking animator are searched under the
        // item itself.
        if (animationHolder == null) 
        {
            animationHolder = this.transform;
        }

        preperationAnim = animationHolder.GetComponentInChildren<ParticleAnimator>();
        // The cooking animator is looked up only when the holder has children; otherwise it stays
        // null and each use is skipped.
        if (animationHolder.childCount > 0)
        {
            cookingSpriteAnimator = animationHolder.GetComponentInChildren<CookingSpriteAnimator>();            
        }

        ActivateThePreparationAnim(false);

        if (soundEffectHolder != null && soundEffectHolder.itemPreparationEffect != null) 
        {
            preperationSound = soundEffectHolder.itemPreparationEffect;
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // Subscribed here and removed in OnDisable, so inactive items don't react to pause or
        // reset.
        GamePlayController.OnGamePause += StopTheSounds;
        GamePlayController.OnResetGameMechanics += KillTheSounds;

        ResetVariables();
        // Must follow base.OnEnable, which restores InitialReadyToServeSprite. An unprepared item
        // dropped before preparation then shows the before-prepared sprite.
        readyToServeSprite = beforePreparedSprite;
      
        if (cookingSpriteAnimator != null) { cookingSpriteAnimator.StopSpriteAnimation(); }
    }   


    protected override void OnDisable() 
    {
        base.OnDisable();
        GamePlayController.OnGamePause -= StopTheSounds;
        GamePlayController.OnResetGameMechanics -= KillTheSounds;
    }

    /// <summary>
    /// Clears the preparation flags and hides the particles before the base class resets its own
    /// state.
    /// </summary>
    protected override void ResetVariables ()
    {
        soundKilled = false;
        isPrepared = false;
        prepareLock = false;
        ActivateThePreparationAnim(false);
        base.ResetVariables();
    }

    void ActivateThePreparationAnim(bool condition) 
    {
        if (preperationAnim != null) 
        {
            preperationAnim.gameObject.SetActive(condition);
            if (condition) 
            {
                preperationAnim.PlayAnim();
            }
        }
    }


    protected override void BeginDragJob(PointerEventData eventData)
    {
        base.BeginDragJob (eventData);        
        // Dragging the item fades the preparation sound out with a transition duration of 1
        // instead of cutting it.
        StopTheSounds(1);
        if (cookingSpriteAnimator != null) { cookingSpriteAnimator.StopSpriteAnimation(); }
    }        

    protected virtual void PlayPreparationSound ()
    {
        // Stops any running instance first, so repeated preparations don't overlap. After
        // KillTheSounds, nothing plays until ResetVariables clears soundKilled.
        StopTheSounds();

        if (!soundKilled && preperationSound != null) 
        {
            preperationSound.HandleEvent(gameObject);
        }
    }

    protected virtual void KillTheSounds() 
    {
        StopTheSounds();
        soundKilled = true;
    }

    protected virtual void StopTheSounds() 
    {
        StopTheSounds(0);
    }

    protected virtual void StopTheSounds(int transitionDuration) 
    {
        if (preperationSound != null)
        {
            preperationSound.Stop(transitionDuration);
        }
    }

    public virtual bool CheckPreparationAvailability () 
    {

        // Only an unprepared item whose type is not Garbage can start preparation.
        if(!isPrepared && currentTypeID.foodTypePart1 != FoodType_Part1.Garbage)   
        {
            return true;
        }
        return false;
    }

    public virtual void BeforePreparationJobs() 
    {
        // Raycasts are turned off before prepareLock is set, because once locked, MakeRaycast
        // would ignore this call.
        MakeRaycast(false);
        prepareLock = true;
        ActivateThePreparationAnim(true);
        PlayPreparationSound();
        if (rootTransform.parent.GetComponentInChildren<PreparedItemCell>() != null)
        {
            rootTransform.parent.GetComponentInChildren<PreparedItemCell>().CellAnimationForPreparedItem(true);
        }
    }

    public virtual void SetItemAsPrepared () 
    {
        // The lock is released first so the following MakeRaycast(true) actually takes effect.
        prepareLock = false;
        MakeRaycast(true);
        ActivateThePreparationAnim(false);
        // Swaps the before-prepared sprite for the original ready-to-serve sprite, so later drops
        // show the prepared look.
        readyToServeSprite = InitialReadyToServeSprite;

        ChangeImage(preparedSprite);

        inHandSprite = preparedInHandSprite;
        isPrepared = true;

        StopTheSounds();
        if (rootTransform.parent.GetComponentInChildren<PreparedItemCell>() != null)
        {
            rootTransform.parent.GetComponentInChildren<PreparedItemCell>().CellAnimationForPreparedItem(false);
        }
    }

    /// <summary>
    /// Items created for a customer order skip preparation: particles and cooking animation stop,
    /// and the item counts as prepared.
    /// </summary>
    public override void CreatedInCustomerOrderJobs()
    {
        base.CreatedInCustomerOrderJobs(); 
        ActivateThePreparationAnim(false);

        ChangeImage(InitialReadyToServeSprite);

        if (cookingSpriteAnimator != null) { cookingSpriteAnimator.StopSpriteAnimation(); }

        isPrepared = true;
    }

    public override void MakeRaycast(bool condition)
    {
        if (!prepareLock) 
        {
            base.MakeRaycast(condition);
        }
    }   

    /// <summary>
    /// Matches only another PreparedItem with the same prepared state that also passes the base
    /// comparison.
    /// </summary>
    public override bool Equals(DragAndDropItem other)
    {
        PreparedItem comparedItem = other.GetComponent<PreparedItem>();
        if(comparedItem != null && comparedItem.isPrepared == isPrepared && base.Equals(other))
        {
            return true;
        }

        return false;
    }
}
