/*
 * Supply cell that fills itself with ingredients of one food type at game start and clears them on
 * reset. Start creates the object pool for that type, and each spawned item is laid directly into
 * the cell's root.
 */
using System.Collections;
using UnityEngine;

public class IngredientCell : DragAndDropCell
{
    public FoodTypeData foodTypeID;
    /// <summary>
    /// When true, game start spawns a second ingredient, one frame after the first, that cannot be
    /// picked up.
    /// </summary>
    public bool HasBaseIngredient = true;

    protected virtual void Start()
    {
        GamePlayController.Instance.SpawnNewPool(foodTypeID);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        GamePlayController.OnGameStart += SpawnTheFirstIngredients;
        GamePlayController.OnResetGameMechanics += RemoveTheFirstIngredients;
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        GamePlayController.OnGameStart -= SpawnTheFirstIngredients;
        GamePlayController.OnResetGameMechanics -= RemoveTheFirstIngredients;
    }

    public void SpawnTheFirstIngredients()
    {
        if (isActiveAndEnabled)
            StartCoroutine(SpawnTheFirstIngredientsEnum());
    }

    /// <summary>
    /// Only the second item is raycast-locked; the first one stays pickable.
    /// </summary>
    IEnumerator SpawnTheFirstIngredientsEnum()
    {
        SpawnIngredient();
        yield return new WaitForEndOfFrame();

        if (HasBaseIngredient)
        {
            GameObject item = SpawnIngredient();
            item.GetComponentInChildren<DragAndDropItem>().MakeRaycast(false);
            item.GetComponentInChildren<DragAndDropItem>().RaycastLock = true;
        }
    }

    private GameObject SpawnIngredient()
    {
        GameObject _gb = GamePlayController.Instance.SpawnNewItem(foodTypeID);
        ArrangeTransformSettings(_gb.transform, RootTransform);
        return _gb;
    }

    /// <summary>
    /// Removes every item under the root, however many were spawned or dropped there.
    /// </summary>
    public void RemoveTheFirstIngredients()
    {
        foreach (DragAndDropItem _item in RootTransform.GetComponentsInChildren<DragAndDropItem>())
        {
            _item.RemoveTheItem();
        }
    }
}
