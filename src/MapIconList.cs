/*
 * Inspector-assigned list of map icon sprites, with no behaviour of its own.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapIconList : MonoBehaviour {

    public List<Sprite> mapIcons;
}
