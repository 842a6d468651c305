/*
 * Shows a new-item icon when gold covers the cheapest pending purchase among barrack items,
 * factory items and infrastructure. CheckMinCost fills minCost and counts finished parts in y;
 * CheckNewIcon runs it once after 2 seconds, then rechecks gold every 2 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NewIconHandle2 : MonoBehaviour {
	public Main main;
	public Build build;

	public Image newIconImage;

	public Toggle buildToggle;
	public Toggle productToggle;

	public BarrackItem[] bi = new BarrackItem[3];
	public FactoryItem[] fi = new FactoryItem[3];
	public Infrastructure[] infra = new Infrastructure[4];

	public double itemCost;
	public double minCost;
	int y;

	public void StartNewIcon() {
		StartCoroutine(CheckNewIcon());
	}

	public void CheckMinCost() {
		y = 0;
		minCost = 0;
		int count = bi[0].count;

		// 최초 구매 이후부터
		if ( count != 0 ) {
			// 1) 생산 시설

			// i) 장구류 배달 서비스
			for (int i=0; i<3; ++i) {
				count = bi[i].count;

				if (count != bi[i].maxCount) {
					itemCost = bi[i].cost[count];

					if (itemCost < minCost || minCost == 0) {
						minCost = itemCost;
					}
				} else {
					++y;
				} 
			}

			// ii) 무기 배달 서비스
			for (int i=0; i<3; ++i) {
				count = fi[i].count;

				// A factory item is pending only while its count is 0.
				if (count == 0) {
					itemCost = fi[i].cost[count];

					if (itemCost < minCost || minCost == 0) {
						minCost = itemCost;
					}
				} else {
					++y;
				}
			}

			// 2) 건설
			if (build.infrastructure[0].activeSelf) {
				for (int i=0; i<4; ++i) {
					infra[i].CheckMinCost();

					// Once minCost is set, zero minimums from an Infrastructure are skipped.
					if (minCost == 0) {
						minCost = infra[i].minCost;
					} else if (infra[i].minCost < minCost && infra[i].minCost != 0) {
						minCost = infra[i].minCost;
					}
				}
			} else {
				++y;
			}

		}
	}

	private IEnumerator CheckNewIcon() {
		yield return new WaitForSeconds (2f);

		CheckMinCost();

		while (true) {
			// 비용 계산
			if (main.gold >= minCost) {
				// y tops out at 7: 3 barrack items, 3 factory items and 1 for the infrastructure
				// block.
				if (y < 7)
					newIconImage.gameObject.SetActive(true);
				else
					newIconImage.gameObject.SetActive(false);
			} else {
				newIconImage.gameObject.SetActive(false);
			}

			yield return new WaitForSeconds (2f);
		}
	}
}
