/*
 * Each press on this object switches which of the first two images under the FlareArray child is
 * shown. The first press also logs an analytics event.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LightHouseEffect : MonoBehaviour, IPointerDownHandler {
	
	Image[] flareArray;
	/// <summary>
	/// Set on the first press, so the event is logged once per component instance.
	/// </summary>
	bool analyticsCondition;
	void Awake () 
	{
		flareArray = transform.Find("FlareArray").GetComponentsInChildren<Image>();
	}

	void Start () 
	{
		// Only the first flare image starts visible; every later one is hidden.
		for (int i = 0; i < flareArray.Length; i++) 
		{
			if(i != 0)
			{
				flareArray[i].enabled = false;
			}
		}
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		// Needs at least two images under FlareArray, because index 1 is always touched.
		if (flareArray [0].enabled) 
		{
			flareArray [0].enabled = false;
			flareArray [1].enabled = true;
		} 
		else 
		{
			flareArray [0].enabled = true;
			flareArray [1].enabled = false;
		}
		if(!analyticsCondition)
		{
			GarnorexAnalytics.LogCustomEvent("Surprise", "LightHouse", 1);
			analyticsCondition = true;
		}
		
	}
}
