/*
 * Selecting a city sets the map region, previews the war and shows region info.
 */
using UnityEngine;

public class WarButton : MonoBehaviour
{

    public Map map;
    public War war;

    public int region;

    public void SelectCity()
    {
        map.regionNumber = region;
        war.Expect();
        map.SetActiveRegionInfo();
    }
}
