/*
 * Swaps an item's Image sprite through its drag lifecycle. At rest it shows InitialSprite, while
 * dragged inHandSprite, and after release readyToServeSprite if dropped or the pre-drag sprite if
 * not. Awake snapshots the in-hand and ready-to-serve sprites, so each OnEnable can restore them
 * after subclasses or other components change them.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using Sirenix.OdinInspector;
using System;

public class SpriteChangableItem : DragAndDropItem
{
	public Sprite InitialSprite;
	[HideInInspector]
	public Sprite InitialInHandSprite;
	[HideInInspector]
	public Sprite InitialReadyToServeSprite;

	[PropertyOrder(1)]
	public Sprite inHandSprite;
	[PropertyOrder(5)]
	[FormerlySerializedAs("preparedSprite"), FormerlySerializedAs("onPlateSprite"), FormerlySerializedAs("inPlateSprite"), FormerlySerializedAs("cookedSprite")]
	public Sprite readyToServeSprite;
	[PropertyOrder(6)]
	public Sprite[] additionalServeSprites;

	protected Sprite beforeDragSprite;

	#region MonoBehaviour Methods

	protected override void Awake ()
	{
		base.Awake();

		// Without an inspector sprite, the Image's current sprite becomes the resting sprite.
		if (InitialSprite == null)
		{
			InitialSprite = GetComponent<Image>().sprite;
			ChangeImage (InitialSprite);
		}

		// Snapshots taken after base.Awake; OnEnable writes them back on each enable.
		InitialInHandSprite = inHandSprite;
		InitialReadyToServeSprite = readyToServeSprite;
	}

	protected override void OnEnable() 
	{
        base.OnEnable();
		ChangeImage (InitialSprite);				
		inHandSprite = InitialInHandSprite;
		readyToServeSprite = InitialReadyToServeSprite;
    }

	#endregion

	public void ChangeImage(Sprite sprite) 
	{
		GetComponent<Image>().sprite = sprite;
	}

	protected override void BeginDragJob(PointerEventData eventData) 
	{
		base.BeginDragJob(eventData);

		// Remembered so a drag that ends without a drop restores the exact sprite shown before it.
		beforeDragSprite = GetComponent<Image>().sprite;

		ChangeImage(inHandSprite);
	}
		
	public override void EndDragJob ()
	{
		// The sprite is chosen from isDropped before the base end-of-drag work runs.
		ChangeSpriteOnEndDrag(isDropped);
		base.EndDragJob();
	}

	protected virtual void ChangeSpriteOnEndDrag (bool isDropped) 
	{
		if (isDropped)
		{
			ChangeImage(readyToServeSprite);
		}
		else
		{
			ChangeImage(beforeDragSprite);
		}
	}

	public override void CreatedInCustomerOrderJobs()
	{
		base.CreatedInCustomerOrderJobs();
		ChangeImage(readyToServeSprite);
		GetComponent<Image>().color = Color.white;
	}


	/// <summary>
	/// The genereal purpouse of this method is to
	/// generate a proper sprite changeable item 
	/// on given cell.
	/// </summary>
	protected override void CloneTheDraggedItem()
	{
		// A replacement item is spawned for the cell's food type and placed in that cell. A
		// NullReferenceException during spawning is logged as an analytics error instead of
		// propagating. Either way, this item switches to its ready-to-serve sprite.
		if (attachedCell.GetComponent<IngredientCell>() != null) 
		{
			try 
			{			
				GameObject obj = GamePlayController.Instance.SpawnNewItem(attachedCell.GetComponent<IngredientCell>().foodTypeID);
				attachedCell.ArrangeTransformSettings(obj.transform, attachedCell.RootTransform);
			}
			catch (NullReferenceException e)
			{
				GarnorexAnalytics.LogCustomError(GarnorexAnalytics.ErrorSeverity.Error, e.ToString());
			}
		}
		else 
		{
			Debug.Log ("Ingredient Item is not placed as a child of ingredient cell");
		}		
		ChangeImage(readyToServeSprite);
	}
}
