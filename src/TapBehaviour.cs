/*
 * Gives an item a two-state tap mechanic. Before each drag, three OnBeforeDrag handlers set the
 * in-hand sprite, the ready-to-serve sprite and the food type from TapStatus. Before a tap, the
 * type's first part becomes Tap and the board sprite is used. After a tap, the original first part
 * and the plate sprite come back. OnEnable caches optional TapEffect particles, records the
 * initial type and resets to BEFORE_TAP; OnDisable unsubscribes and restores that type.
 */
using UnityEngine;
using Sirenix.OdinInspector;

[RequireComponent(typeof(SpriteChangableItem))]
public class TapBehaviour : MonoBehaviour
{
	
	[HideInInspector]
	public Status TapStatus;

	public AkAmbient ingredientTapSound;
	#region Sprites
	/// <summary>
	/// The ValidateInput attributes flag empty sprite fields in the inspector; they don't check
	/// anything at runtime.
	/// </summary>
	[Title("About Sprites", "The following sprites will override onHand and ReadyToServe sprites of the SpriteChangableItem")]
	[ValidateInput("ValidateSprite", "This field CANNOT be empty")]
	public Sprite OnBoard;
	[ValidateInput("ValidateSprite", "This field CANNOT be empty")]
	public Sprite OnPlate;
	[ValidateInput("ValidateSprite", "This field CANNOT be empty")]
	public Sprite OnHandBeforeTap;
	[ValidateInput("ValidateSprite", "This field CANNOT be empty")]
	public Sprite OnHandAfterTap;
	[ValidateInput("ValidateBoardSprites", "There must be at least one board sprite")]
	public Sprite[] OnBoardSprites;
	#endregion

	ParticleSystem[] tapEffects;
	SpriteChangableItem spriteChangableItem;
	FoodTypeData initialType;
	#region MonoBehaviour Methods

	void OnEnable()
	{
		spriteChangableItem = GetComponent<SpriteChangableItem>();		
		spriteChangableItem.OnBeforeDrag += UpdateType;
		spriteChangableItem.OnBeforeDrag += UpdateHandSprite;
		spriteChangableItem.OnBeforeDrag += UpdateOnPlateSprite;

		// Particles are cached only when a TapEffect child exists; otherwise GetTapEffects can
		// return null.
		if (spriteChangableItem.RootTransform.Find("TapEffect")) 
        {
        tapEffects = spriteChangableItem.RootTransform.Find("TapEffect").GetComponentsInChildren<ParticleSystem>();
        }
		// Taken after the other handlers are attached; OnDisable writes this value back so a
		// reused item loses the Tap type.
		initialType = spriteChangableItem.CurrentTypeID;
		SetStatus(Status.BEFORE_TAP);
	}

	void OnDisable()
	{
		spriteChangableItem.OnBeforeDrag -= UpdateType;
		spriteChangableItem.OnBeforeDrag -= UpdateHandSprite;
		spriteChangableItem.OnBeforeDrag -= UpdateOnPlateSprite;
		spriteChangableItem.CurrentTypeID = initialType;
	}
	#endregion

	public void SetStatus(Status nextStatus) 
	{
		TapStatus = nextStatus;
	}

	void UpdateHandSprite() 
	{
		if (TapStatus == Status.BEFORE_TAP)
			spriteChangableItem.inHandSprite = OnHandBeforeTap;
		else
			spriteChangableItem.inHandSprite = OnHandAfterTap;
	}

	public void UpdateType()
	{
		// The type is read, changed and written back through the CurrentTypeID property. Only its
		// first part depends on the tap state.
		FoodTypeData modifyTypeData = spriteChangableItem.CurrentTypeID;

		if (TapStatus == Status.BEFORE_TAP)
			modifyTypeData.foodTypePart1 = FoodType_Part1.Tap;
		else
			modifyTypeData.foodTypePart1 = initialType.foodTypePart1;
		spriteChangableItem.CurrentTypeID = modifyTypeData;
	}

	void UpdateOnPlateSprite() 
	{
		if (TapStatus == Status.BEFORE_TAP)
			spriteChangableItem.readyToServeSprite = OnBoard;
		else
			spriteChangableItem.readyToServeSprite = OnPlate;
	}

	public void PlayTapStartSound()
	{
		if(ingredientTapSound != null)
        {
			ingredientTapSound.HandleEvent(gameObject);
        }
		else
        {
			// Without an item-specific sound, a shared generic event plays instead.
			SoundManagerWwise.Instance.PlayEvent(SoundManagerWwise.other_veggie, this.gameObject);
		}		
	}

	/// <summary>
	/// The index must lie within OnBoardSprites.
	/// </summary>
	public void ApplyBoardSprite(int index) 
	{
		spriteChangableItem.ChangeImage(OnBoardSprites[index]);
	}

	bool ValidateBoardSprites (Sprite[] boardSprites) 
	{
		return (boardSprites != null && boardSprites.Length > 0);
	}

	bool ValidateSprite (Sprite sprite) 
	{
		return (sprite != null);
	}

	public ParticleSystem[] GetTapEffects() 
	{
		return tapEffects;
	}

	public enum Status
	{
		BEFORE_TAP,
		AFTER_TAP
	}
}
