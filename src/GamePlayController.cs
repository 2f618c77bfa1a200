using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs a round: raises its start, pause, resume and reset, keeps one pool of items per food and
/// the list of upgradable machines.
/// </summary>
public class GamePlayController : MonoBehaviour
{
    #region Public Variables

    public static GamePlayController Instance;

    public static event Action OnGameStart;
    public static event Action OnGamePause;
    public static event Action OnGameResume;
    public static event Action OnResetGameMechanics;

    public GameTutorialManager TutorialManager;
    public MenuManager MenuManager;
    public MenuSystem MenuSystem;
    public DataManager DataManager;

    /// <summary>
    /// Inactive prefab roots, each holding a DragAndDropItem of the food it spawns.
    /// </summary>
    public List<GameObject> itemPrefabs;

    public int mapID = 1;
    public int TotalEarnings;

    [HideInInspector]
    public GarbageCell GarbageCell;
    public List<IUpgradable> Upgradables = new List<IUpgradable>();

    #endregion

    #region Private Variables

    private Dictionary<FoodTypeData, Transform> pools = new Dictionary<FoodTypeData, Transform>();

    #endregion

    #region Monobehavior Functions

    private void Awake()
    {
        Instance = this;
    }

    #endregion

    #region Round

    public void StartGame()
    {
        Time.timeScale = 1;
        if (OnGameStart != null)
            OnGameStart();
    }

    /// <summary>
    /// Freezes scaled time, so everything that waits on it stops until ResumeGame.
    /// </summary>
    public void PauseGame()
    {
        Time.timeScale = 0;
        if (OnGamePause != null)
            OnGamePause();
    }

    public void ResumeGame()
    {
        Time.timeScale = 1;
        if (OnGameResume != null)
            OnGameResume();
    }

    public void ResetGame()
    {
        if (OnResetGameMechanics != null)
            OnResetGameMechanics();
    }

    #endregion

    #region Pools

    /// <summary>
    /// Makes the pool of a food once; later calls for the same food do nothing.
    /// </summary>
    public void SpawnNewPool(FoodTypeData foodType)
    {
        if (!pools.ContainsKey(foodType))
        {
            GameObject pool = new GameObject("Pool_" + foodType.foodTypePart2);
            pool.transform.SetParent(transform, false);
            pools.Add(foodType, pool.transform);
        }
    }

    /// <summary>
    /// Gives an active root of the food: a returned one where the pool has it, else a new copy of
    /// the food's prefab.
    /// </summary>
    public GameObject SpawnNewItem(FoodTypeData foodType)
    {
        Transform pool = pools[foodType];
        for (int i = 0; i < pool.childCount; i++)
        {
            if (!pool.GetChild(i).gameObject.activeSelf)
            {
                GameObject pooled = pool.GetChild(i).gameObject;
                pooled.SetActive(true);
                return pooled;
            }
        }

        GameObject root = Instantiate(GetItemPrefab(foodType), pool, false);
        root.GetComponentInChildren<DragAndDropItem>(true).pool = pool;
        root.SetActive(true);
        return root;
    }

    private GameObject GetItemPrefab(FoodTypeData foodType)
    {
        foreach (GameObject prefab in itemPrefabs)
        {
            if (prefab.GetComponentInChildren<DragAndDropItem>(true).CurrentTypeID == foodType)
                return prefab;
        }
        return null;
    }

    #endregion

    #region Upgrades

    public void ChangePrefabsOfUpgradable(string upgradeName)
    {
        foreach (IUpgradable upgradable in Upgradables)
        {
            if (upgradable.GetPrefabName() == upgradeName)
                upgradable.Upgrade();
        }
    }

    public Sprite UpgradeSpriteGetter(FoodTypeData foodType)
    {
        GameObject prefab = GetItemPrefab(foodType);
        if (prefab == null)
            return null;
        return prefab.GetComponentInChildren<DragAndDropItem>(true).GetComponent<Image>().sprite;
    }

    /// <summary>
    /// The sprite of the machine of that slot; noMultiplier tells whether the menu hides its "x" count.
    /// </summary>
    public Sprite UpgradeSpriteGetter(SlotType slotType, out bool noMultiplier)
    {
        foreach (IUpgradable upgradable in Upgradables)
        {
            if (upgradable.GetPrefabName() == slotType.ToString())
            {
                noMultiplier = upgradable.NoMultiplierForUpgradeMenu();
                return upgradable.GetSprite();
            }
        }
        noMultiplier = false;
        return null;
    }

    #endregion
}
