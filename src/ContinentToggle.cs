/*
 * When the toggle is on, copies this component's continent number into the map and calls
 * SelectContinent; switching it off does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContinentToggle : MonoBehaviour {

    public Toggle continentToggle;
    public Map map;
    public int continent;

    public void ClickContinentToggle()
    {
        if (continentToggle.isOn == true)
        {
            map.continent = continent;
            map.SelectContinent();
        }
    }
}
