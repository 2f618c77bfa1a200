/*
 * Inspector data naming the food types a placement spot accepts and the sprite index it shows.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

public class LocationHolder : MonoBehaviour {

	public List<FoodTypeData> acceptedTypeDatas;
	[Range(-1, 5), Tooltip("-1 means readyToServeSprite")]
	public int spriteIndex = -1;

	
}
