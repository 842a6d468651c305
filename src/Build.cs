/*
 * Sizes a build panel to fit its contents. The two click handlers show or hide the building grid
 * and the infrastructure grid and move the container's lower edge by that grid's height.
 * AddInfrastructure fills up to four infrastructure slots from the map's regions and grows the
 * container by one item height per shown slot. All three share the container RectTransform, the
 * two open flags and the slot count x, and AddInfrastructure needs x to still hold the previous
 * count when it starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class Build : MonoBehaviour {
    public Map map;
    public Infrastructure[] inf = new Infrastructure[4];

    public GameObject buildingGrid;
    public GameObject infraGrid;
    public GameObject[] infrastructure = new GameObject[4];
    public Toggle infraToggle;

    public int itemCount;

    /// <summary>
    /// Both flags start true, so the first click on either handler closes its grid.
    /// </summary>
    private bool buildingGridOpen = true, infraGridOpen = true;

    /// <summary>
    /// Holds the number of slots shown by the last AddInfrastructure call; with 0, the first call's
    /// undo step changes nothing.
    /// </summary>
    public int x;

    private RectTransform containerRectTrans;
    private RectTransform gridRectTrans;
    private RectTransform gridRectTrans2;

    private RectTransform itemRectTrans;

    void Start() {
        AddInfrastructure();
    }

    public void ClickForStretch() {     // 건설 소/대 기준 for grid 펼치기
        gridRectTrans = buildingGrid.GetComponent<RectTransform>();
        containerRectTrans = this.gameObject.GetComponent<RectTransform>();
        buildingGridOpen = !buildingGridOpen;
        buildingGrid.gameObject.SetActive(buildingGridOpen);

        // Lowering offsetMin.y moves the container's bottom edge down and adds room. When the
        // other grid is closed, the shift is 200 less: a 500-high grid moves the edge down by 300
        // instead of 500.
        if (buildingGridOpen) {
            if (!infraGridOpen) {
                containerRectTrans.offsetMax = new Vector2(containerRectTrans.offsetMax.x, containerRectTrans.offsetMax.y);
                containerRectTrans.offsetMin = new Vector2(containerRectTrans.offsetMin.x, containerRectTrans.offsetMin.y - gridRectTrans.rect.height + 200f);
                return;
            }
            containerRectTrans.offsetMax = new Vector2(containerRectTrans.offsetMax.x, containerRectTrans.offsetMax.y);
            containerRectTrans.offsetMin = new Vector2(containerRectTrans.offsetMin.x, containerRectTrans.offsetMin.y - gridRectTrans.rect.height);
        } else {
            if (!infraGridOpen) {
                containerRectTrans.offsetMax = new Vector2(containerRectTrans.offsetMax.x, containerRectTrans.offsetMax.y);
                containerRectTrans.offsetMin = new Vector2(containerRectTrans.offsetMin.x, containerRectTrans.offsetMin.y + gridRectTrans.rect.height - 200f);
                return;
            }
            containerRectTrans.offsetMax = new Vector2(containerRectTrans.offsetMax.x, containerRectTrans.offsetMax.y);
            containerRectTrans.offsetMin = new Vector2(containerRectTrans.offsetMin.x, containerRectTrans.offsetMin.y + gridRectTrans.rect.height);
        }
    }
    /// <summary>
    /// Works like ClickForStretch for the infrastructure grid: it toggles infraGridOpen and reads
    /// buildingGridOpen to decide whether the 200 adjustment applies.
    /// </summary>
    public void ClickForStretch2() {    // 인프라 기준 for grid 펼치기
        gridRectTrans2 = infraGrid.GetComponent<RectTransform>();
        containerRectTrans = this.gameObject.GetComponent<RectTransform>();
        infraGridOpen = !infraGridOpen;
        infraGrid.gameObject.SetActive(infraGridOpen);

        if (infraGridOpen) {
            if (!buildingGridOpen) {
                containerRectTrans.offsetMax = new Vector2(containerRectTrans.offsetMax.x, containerRectTrans.offsetMax.y);
                containerRectTrans.offsetMin = new Vector2(containerRectTrans.offsetMin.x, containerRectTrans.offsetMin.y - gridRectTrans2.rect.height + 200f);
                return;
            }
            containerRectTrans.offsetMax = new Vector2(containerRectTrans.offsetMax.x, containerRectTrans.offsetMax.y);
            containerRectTrans.offsetMin = new Vector2(containerRectTrans.offsetMin.x, containerRectTrans.offsetMin.y - gridRectTrans2.rect.height);
        } else {
            if (!buildingGridOpen) {
                containerRectTrans.offsetMax = new Vector2(containerRectTrans.offsetMax.x, containerRectTrans.offsetMax.y);
                containerRectTrans.offsetMin = new Vector2(containerRectTrans.offsetMin.x, containerRectTrans.offsetMin.y + gridRectTrans2.rect.height - 200f);
                return;
            }
            containerRectTrans.offsetMax = new Vector2(containerRectTrans.offsetMax.x, containerRectTrans.offsetMax.y);
            containerRectTrans.offsetMin = new Vector2(containerRectTrans.offsetMin.x, containerRectTrans.offsetMin.y + gridRectTrans2.rect.height);
        }
    }

    public void AddInfrastructure() {
        containerRectTrans = this.gameObject.GetComponent<RectTransform>();
        itemRectTrans = infrastructure[0].GetComponent<RectTransform>();
        float itemHeight = itemRectTrans.rect.height;
        // Undoes the previous growth before x is reset: if 3 slots of height 100 were shown,
        // offsetMin.y rises by 300 here.
        containerRectTrans.offsetMin = new Vector2(containerRectTrans.offsetMin.x, containerRectTrans.offsetMin.y + itemHeight * x);
        x = 0;

        // Scans the 216 regions in order and stops once four slots are filled.
        for (int i = 0; i < 216 && x < 4; i++) {
            if (map.region[i].independence == true) {
                // The map keeps four infrastructure flags per region, at i*4 to i*4+3, so region 5
                // uses entries 20 to 23. A region qualifies if it is independent and at least one
                // of its flags is false.
                if (map.infrastructure[i * 4 + 0] == false || map.infrastructure[i * 4 + 1] == false || map.infrastructure[i * 4 + 2] == false || map.infrastructure[i * 4 + 3] == false) {
                    inf[x].region = i;
                    inf[x].UpdateItem();
                    infrastructure[x].gameObject.SetActive(true);
                    x++;
                }
            }
        }
        // Hides the slots past the found count so entries from an earlier call don't stay visible.
        if (x < 4) {
            for (int j = x; j < 4; j++) {
                infrastructure[j].gameObject.SetActive(false);
            }
        }
        // Grows by the new count: 2 slots of height 100 lower offsetMin.y by 200, a net change of
        // +100 after the earlier undo of 300.
        itemHeight *= x;
        containerRectTrans.offsetMin = new Vector2(containerRectTrans.offsetMin.x, containerRectTrans.offsetMin.y - itemHeight);
    }
}
