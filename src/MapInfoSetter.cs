/*
 * Drives a map's popup UI: an info popup with customers served, a completion bar and four
 * per-level star bars, and a buy popup with map image, slogan, coin and diamond prices and
 * required experience. Awake caches each child Text, Image and StarBar by fixed hierarchy path,
 * reads the player's experience level once, and hides all child MapInfoWindows. Callers fill the
 * public properties before enabling the object, because OnEnable draws the customer count and star
 * bars from them and OnDisable clears the counters. ListMemberActivator then shows one window by
 * name, while SetPriceOfMap and ShowBuyButton set up the buy controls.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class MapInfoSetter : MonoBehaviour 
{
    string mapID;
    int collectedStarCount;
    /// <summary>
    /// One star count per level shown in the star bars, indexed to match starBarArray.
    /// </summary>
    int[] collectedStarCountForLevels;
    StarBar[] starBarArray;
    public int[] CollectedStarCountForLevels
    {
        get { return collectedStarCountForLevels; }
        set { collectedStarCountForLevels = value; }
    }
    int coinCost;
    int diamondCost;
    int numberOfCustomerServed;

    public string MapID
    {
        get { return mapID; }
        set { mapID = value; }
    }

    public Text MapInfoName
    {
        get { return mapInfoName; }
        set { mapInfoName = value; }
    }
    public Text MainDishInformation
    {
        get { return mainDishInformation; }
        set { mainDishInformation = value; }
    }

    public int CollectedStarCount
    {
        get { return collectedStarCount; }
        set { collectedStarCount = value; }
    }
    public int CoinCost
    {
        get { return coinCost; }
        set { coinCost = value; }
    }
    public int DiamondCost
    {
        get { return diamondCost; }
        set { diamondCost = value; }
    }
    public bool IsMapLocked
    {
        get { return isMapLocked; }
        set { isMapLocked = value; }
    }
    public int NumberOfCustomerServed
    {
        get { return numberOfCustomerServed; }
        set { numberOfCustomerServed = value; }
    }
    public Image MapImage
    {
        get { return mapImage; }
        set { mapImage = value; }
    }
    public Image FullPlateImage
    {
        get { return fullPlateImage; }
        set { fullPlateImage = value; }
    }

    public Text MainDishName
    {
        get { return mainDishName; }
        set { mainDishName = value; }
    }

    public Text MapSloganText
    {
        get { return mapSloganText; }
        set { mapSloganText = value; }
    }

    public Text MapInfoNameBuyScreen
    {
        get { return mapInfoNameBuyScreen; }
        set { mapInfoNameBuyScreen = value; }
    }

    Image mapImage;
    Image fullPlateImage;
    Text mapSloganText;
    Transform buyButton;
    int levelExperienceNumber;
    Text experienceRequiredText;

    Text mapInfoName, mapInfoNameBuyScreen;
    Text numberOfCustomersServedText;
    Text mainDishName, mainDishInformation;
    Transform levelCompleteData;
    Text levelCompleteText, levelCompletedText;
    Image levelCompleteBar;


    bool isMapLocked;
    Text coinText;
    Text diamondText;

    List<MapInfoWindow> mapInfoWindowList;

    void Awake()
    {
        // Four entries, matching the four-iteration loop in OnEnable.
        collectedStarCountForLevels = new int[4];
        mapInfoWindowList = new List<MapInfoWindow>();

        // Every path below must exist in the prefab, or the chained GetComponent call throws in
        // Awake.
        mapInfoName = transform.Find("InfoPopup/HeadlineImage/MapName").GetComponent<Text>();

        mapImage = transform.Find("BuyPopup/LevelWindow/MapInfoContainer/MapImage").GetComponent<Image>();
        mapSloganText = transform.Find("BuyPopup/LevelWindow/MapInfoContainer/MapSloganText").GetComponent<Text>();
        mapInfoNameBuyScreen = transform.Find("BuyPopup/LevelWindow/HeadlineImage/MapName").GetComponent<Text>();

        numberOfCustomersServedText = transform.Find("InfoPopup/MapInfoContainer/HorizontalContainer/Customers/NumberOfCustomersText").GetComponent<Text>();

        mainDishInformation = transform.Find("InfoPopup/MapInfoContainer/MainDish/FoodInfoText").GetComponent<Text>();
        mainDishName = transform.Find("InfoPopup/MapInfoContainer/MainDish/FoodNameText").GetComponent<Text>();
        fullPlateImage = transform.Find("InfoPopup/MapInfoContainer/MainDish/FullPlateImage").GetComponent<Image>();

        levelCompleteData = transform.Find("InfoPopup/MapInfoContainer/HorizontalContainer/LevelCompleted");
        levelCompleteBar = levelCompleteData.Find("BarContainer/Bar").GetComponent<Image>();
        levelCompleteText = levelCompleteData.Find("CompletedNumberText").GetComponent<Text>();
        levelCompletedText = levelCompleteData.Find("CompletedText").GetComponent<Text>();

        buyButton = transform.Find("BuyPopup/LevelWindow/MapInfoContainer/BuyButton");
        coinText = buyButton.Find("PriceInfoContainer/Coin/PriceInfoText").GetComponent<Text>();
        diamondText = buyButton.Find("PriceInfoContainer/Diamond/PriceInfoText").GetComponent<Text>();


        
        // Read only here, so experience gained after Awake is not seen by
        // HasPlayerEnoughExperienceForMap.
        levelExperienceNumber = SaveManager.GetExperienceLevel();
        experienceRequiredText = transform.Find("BuyPopup/LevelWindow/MapInfoContainer/ExperienceRequired/XPText").GetComponent<Text>();

        starBarArray = transform.Find("InfoPopup/MapInfoContainer/HorizontalContainer/NumberOfCompletedStars").GetComponentsInChildren<StarBar>();

        // All windows start hidden; ListMemberActivator later reveals one by name.
        foreach (var mapWindow in this.GetComponentsInChildren<MapInfoWindow>())
        {
            mapInfoWindowList.Add(mapWindow);
            mapWindow.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Uses values a caller set while the object was inactive, so the properties must be filled
    /// before SetActive(true).
    /// </summary>
    void OnEnable()
    {
        numberOfCustomersServedText.text = numberOfCustomerServed.ToString();
        // Assumes at least four StarBars under NumberOfCompletedStars and four counts in the
        // array.
        for (int i = 0; i < 4; i++)
        {
            ChangeStarBarHeight(starBarArray[i], collectedStarCountForLevels[i]);
        }
    }

    /// <summary>
    /// Clears the counters and resets the bar to empty and "0 %", so the next opening starts from
    /// zero.
    /// </summary>
    void OnDisable()
    {
        numberOfCustomerServed = 0;
        collectedStarCount = 0;
        levelCompleteBar.fillAmount = 0.0f;
        levelCompleteText.text = "0 %";
    }

    /// <summary>
    /// A price of zero or less hides that currency's row, which is the Text's parent. For example,
    /// coinCost 0 with diamondCost 50 shows only the diamond price.
    /// </summary>
    public void SetPriceOfMap() 
    {
        if (coinCost <= 0) 
        {
            coinText.transform.parent.gameObject.SetActive(false);
        }
        else 
        {
            coinText.transform.parent.gameObject.SetActive(true);
            coinText.text = coinCost.ToString();
        }

        if (diamondCost <= 0)
        {
            diamondText.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            diamondText.transform.parent.gameObject.SetActive(true);
            diamondText.text = diamondCost.ToString ();
        }
    }

    /// <summary>
    /// Animates the completion bar toward currentStarCount/totalStarCount over overTime seconds,
    /// one step per frame.
    /// </summary>
    IEnumerator SetCollectedStarData(float overTime, int currentStarCount, int totalStarCount)
    {
        float startTime = Time.time;
        while (Time.time < startTime + overTime)
        {
            // Each frame blends from the current fill toward the target by the elapsed fraction.
            // For example, with a target of 3/4 = 0.75, fill 0 and half the time gone, fill
            // becomes 0.375.
            levelCompleteBar.fillAmount = Mathf.Lerp(levelCompleteBar.fillAmount, ((float)currentStarCount)/((float)totalStarCount), (Time.time - startTime) / overTime);
            // The shown percentage is scaled again by the elapsed fraction. For example, fill 0.5
            // at the halfway point displays 25 %.
            levelCompleteText.text = string.Format("{0:D1} %", Mathf.RoundToInt(100 * Mathf.Lerp(0, levelCompleteBar.fillAmount, (Time.time - startTime) / overTime)));
            yield return null;
        }
    }

	/// <summary>
	/// Height is three units per star and the width is kept; for example, 5 stars gives a height of
	/// 15. The bar's child Text shows the raw count.
	/// </summary>
	private void ChangeStarBarHeight(StarBar starBar, int starCount)
	{
        starBar.GetComponent<RectTransform>().sizeDelta = new Vector2(starBar.GetComponent<RectTransform>().sizeDelta.x, starCount * 3);
        starBar.GetComponentInChildren<Text>().text = starCount.ToString();
	}

	/// <summary>
	/// Same fill and percentage animation as the three-parameter overload, with an added StarBar
	/// parameter.
	/// </summary>
	IEnumerator SetCollectedStarData(StarBar starBar , float overTime, int currentStarCount, int totalStarCount)
	{
		float startTime = Time.time;
		while (Time.time < startTime + overTime)
		{
			levelCompleteBar.fillAmount = Mathf.Lerp(levelCompleteBar.fillAmount, ((float)currentStarCount)/((float)totalStarCount), (Time.time - startTime) / overTime);
			levelCompleteText.text = string.Format("{0:D1} %", Mathf.RoundToInt(100 * Mathf.Lerp(0, levelCompleteBar.fillAmount, (Time.time - startTime) / overTime)));
			yield return null;
		}
	}
	#region ListMemberActivator

	/// <summary>
	/// Shows each window whose GameObject name equals listMember and hides every other one. A name
	/// with no match hides them all.
	/// </summary>
	public void ListMemberActivator (string listMember) 
	{
		for (int i = 0; i < mapInfoWindowList.Count; i++)
		{
			if (listMember == mapInfoWindowList[i].name)
			{
				mapInfoWindowList[i].gameObject.SetActive(true);
			}
			else
			{
				mapInfoWindowList[i].gameObject.SetActive(false);        
			}
		}
	}

	#endregion
	public void SetLevelRequiredText(int requiredExperienceForMap) 
	{        
		// Shows the requirement as "XP " plus the number, for example "XP 1200".
		experienceRequiredText.text = "XP " + requiredExperienceForMap.ToString();
	}      

	public bool HasPlayerEnoughExperienceForMap(int requiredExperienceForMap) 
	{
		// An active cheater option with EnableExpUnlock passes regardless of the cached experience
		// level.
		if ((Cheater.IsActive && Cheater.Instance.CheaterOptions.EnableExpUnlock) || levelExperienceNumber >= requiredExperienceForMap) 
		{
			return true;
		}
		return false;
	}

	public void ShowBuyButton(bool hasEnoughExperice) 
	{        
		// Exactly one of the experience-requirement row and the buy button is visible at a time.
		experienceRequiredText.transform.parent.gameObject.SetActive(!hasEnoughExperice);
		buyButton.gameObject.SetActive(hasEnoughExperice);
    }
}
