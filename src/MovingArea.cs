/*
 * Shows up to three marching soldiers picked from saw.soldierPop, highest index first.
 * SelectSoldier sets up slot x through SoldierSetting, activates it, starts its SoldierMoving
 * script and advances x; DeleteSoldier hides all three and resets x to 0.
 */
using UnityEngine;

public class MovingArea : MonoBehaviour {
	public SoldierAndWeapon saw;
	public WarScene warScene;

	public RuntimeAnimatorController[] ani = new RuntimeAnimatorController[5];

	public Vector2[] gradeCoordinate = new Vector2[5];

	public GameObject[] area = new GameObject[2];

	public GameObject[] soldier = new GameObject[3];

	public SpriteRenderer[] grade = new SpriteRenderer[3];

	public float[] movingAreaX = new float[2];
	public float[] movingAreaY = new float[2];

	public int x = 0;

	private Animator soldierAnimator;

	// Use this for initialization
	void Start () {
		// movingArea 변수 셋팅

		for (int i=0; i<2; ++i) {
			// x
			movingAreaX[i] = area[i].transform.position.x;

			// y
			movingAreaY[i] = area[i].transform.position.y;
		}

	}

	public void DeleteSoldier() {
		for (int i=0; i<3; ++i) {
			soldier[i].gameObject.SetActive(false);
		}

		x = 0;
	}

	public void SelectSoldier() {

		// The loop stops once x reaches 3, so calling this again without DeleteSoldier selects
		// nothing.
		for (int i=19; i>=0 && x != 3; --i) {
			if (saw.soldierPop[i] > 0 && i != 14 && i != 18) {
				// 레벨이 높은거 부터 재생
				if (i < 4)
					SoldierSetting(0, i);
				else if (i >= 4 && i < 8) {	// 4, 5, 6, 7
					SoldierSetting(1, i);
					// Setting i to the group's lowest index makes --i skip the rest of the group,
					// so indices 4 to 7 give at most one soldier, while each index below 4 can
					// give one.
					i = 4;
				} else if (i >= 8 && i < 11) {	// 8, 9, 10
					SoldierSetting(2, i);
					i = 8;
				} else if (i >= 11 && i < 14) {	// 11, 12, 13
					SoldierSetting(3, i);
					i = 11;
				} else {	// 14, 17, 16, 15
					// Lowers the sprite index by one, except 19, which becomes 17; e.g. a count at
					// 17 uses warScene.grade[16] with ani[4].
					switch(i){
						case 19:
							i = 17;
							break;
						case 17:
							i = 16;

							break;
						case 16:
							i = 15;
							break;
						case 15:
							i = 14;
							break;
					}
					SoldierSetting(4, i);
					i = 14;
				}

				soldier[x].gameObject.SetActive(true);
				SoldierMoving script = soldier[x].GetComponent<SoldierMoving>();
				script.StartMoving();

				++x;
			}
		}
	}

	public void SoldierSetting(int n, int gr) {

		soldierAnimator = soldier[x].GetComponent<Animator>();

		soldierAnimator.runtimeAnimatorController = ani[n];

		grade[x].sprite = warScene.grade[gr];

		// 계급 위치 
		grade[x].transform.localPosition = gradeCoordinate[n];

	}
}
