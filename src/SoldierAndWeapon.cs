/*
 * Shows the numbers for 21 soldier slots and lets two grid panels be folded, resizing this panel
 * to fit. Start writes every pop and power value into its Text. DisplaySoldier refreshes one slot
 * and has to run again whenever either array changes. The two click handlers mirror each other.
 * Each one flips its own grid's flag, shows or hides that grid, and moves this panel's bottom edge
 * by that grid's height. The other grid's flag decides whether 200 is also taken off that move.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SoldierAndWeapon : MonoBehaviour
{
    /// <summary>
    /// These are parallel arrays indexed by slot 0 to 20. Each index also needs a Text at the same
    /// index in the arrays below, or DisplaySoldier throws.
    /// </summary>
    public int[] soldierPop = new int[21];
    public int[] soldierPow = new int[21];

    public Text[] soldierPopText = new Text[21];
    public Text[] soldierPowText = new Text[21];

    public int soldier;

    public GameObject soldierGrid;
    public GameObject weaponGrid;
    /// <summary>
    /// Both flags start true, so both grids are taken as visible at load. Each click flips its flag
    /// before it moves anything.
    /// </summary>
    private bool soldierGridOpen = true;
    private bool weaponGridOpen = true;

    private void Start()
    {
        for(int i = 0; i < 21; i++)
        {
            DisplaySoldier(i);
        }
    }

    public void ClickForStretch()
    {
        RectTransform mGridSize = soldierGrid.GetComponent<RectTransform>();
        RectTransform mRectTr = this.gameObject.GetComponent<RectTransform>();

        soldierGridOpen = (soldierGridOpen == true) ? false : true;
        soldierGrid.gameObject.SetActive(soldierGridOpen);

        // Opening lowers offsetMin.y by the grid's height, which grows the panel downward. When
        // the other grid is closed the move is 200 smaller. For example, a 600-tall grid lowers
        // the edge by 400.
        if (soldierGridOpen == true) // 열기
        {
            if (weaponGridOpen == false)
            {
                mRectTr.offsetMax = new Vector2(mRectTr.offsetMax.x, mRectTr.offsetMax.y);
                mRectTr.offsetMin = new Vector2(mRectTr.offsetMin.x, mRectTr.offsetMin.y - mGridSize.rect.height + 200f);
            }
            else
            {
                mRectTr.offsetMax = new Vector2(mRectTr.offsetMax.x, mRectTr.offsetMax.y);
                mRectTr.offsetMin = new Vector2(mRectTr.offsetMin.x, mRectTr.offsetMin.y - mGridSize.rect.height);
            }            
        }
        else // 닫기
        {
            // Closing adds back the same amount that the matching open branch took. So open
            // followed by close returns offsetMin.y to where it started, provided the other grid's
            // flag did not change in between.
            if (weaponGridOpen == false)
            {
                mRectTr.offsetMax = new Vector2(mRectTr.offsetMax.x, mRectTr.offsetMax.y);
                mRectTr.offsetMin = new Vector2(mRectTr.offsetMin.x, mRectTr.offsetMin.y + mGridSize.rect.height - 200f);
            }
            else
            {
                mRectTr.offsetMax = new Vector2(mRectTr.offsetMax.x, mRectTr.offsetMax.y);
                mRectTr.offsetMin = new Vector2(mRectTr.offsetMin.x, mRectTr.offsetMin.y + mGridSize.rect.height);

            }
        }        
    }

    /// <summary>
    /// Works like ClickForStretch with the two grids' roles swapped. The weapon grid's height sets
    /// the move, and soldierGridOpen chooses the 200 adjustment.
    /// </summary>
    public void ClickForStretch2()
    {
        RectTransform mGridSize = weaponGrid.GetComponent<RectTransform>();
        RectTransform mRectTr = this.gameObject.GetComponent<RectTransform>();

        weaponGridOpen = (weaponGridOpen == true) ? false : true;
        weaponGrid.gameObject.SetActive(weaponGridOpen);

        if (weaponGridOpen == true) // 열기
        {
            if (soldierGridOpen == false)
            {
                mRectTr.offsetMax = new Vector2(mRectTr.offsetMax.x, mRectTr.offsetMax.y);
                mRectTr.offsetMin = new Vector2(mRectTr.offsetMin.x, mRectTr.offsetMin.y - mGridSize.rect.height + 200f);
            }
            else
            {
                mRectTr.offsetMax = new Vector2(mRectTr.offsetMax.x, mRectTr.offsetMax.y);
                mRectTr.offsetMin = new Vector2(mRectTr.offsetMin.x, mRectTr.offsetMin.y - mGridSize.rect.height);
            }
        }
        else // 닫기
        {
            if (soldierGridOpen == false)
            {
                mRectTr.offsetMax = new Vector2(mRectTr.offsetMax.x, mRectTr.offsetMax.y);
                mRectTr.offsetMin = new Vector2(mRectTr.offsetMin.x, mRectTr.offsetMin.y + mGridSize.rect.height - 200f);
            }
            else
            {
                mRectTr.offsetMax = new Vector2(mRectTr.offsetMax.x, mRectTr.offsetMax.y);
                mRectTr.offsetMin = new Vector2(mRectTr.offsetMin.x, mRectTr.offsetMin.y + mGridSize.rect.height);

            }
        }
    }    

    /// <summary>
    /// There is no bounds check, so i must be a valid index into all four arrays.
    /// </summary>
    public void DisplaySoldier(int i)
    {
        soldierPowText[i].text = soldierPow[i].ToString();
        soldierPopText[i].text = soldierPop[i].ToString();
    }    
}
