/*
 * Shows a new-item icon when gold covers the cheapest next upgrade. CheckMinCost scans 13 item
 * upgrades and 2 barracks upgrades, keeping the lowest next-level cost in minCost and the number
 * of maxed ones in j; CheckNewIcon runs it once after 2 seconds, then compares main.gold with that
 * stored minCost every 2 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NewIconHandle : MonoBehaviour {
	public Main main;

	public Toggle upgradeToggle;
	public Toggle productToggle;

	public Image newIconImage;

	public ItemUpgrade[] itemUpgrade = new ItemUpgrade[13];

	public ItemUpgradeBarracks[] iub = new ItemUpgradeBarracks[2];

	public double itemCost;
	public double minCost;
	private int j = 0;

	public void StartNewIcon() {
		StartCoroutine(CheckNewIcon());
	}

	// 아이템 업그레이드 창이 꺼지면 모든 실행 중지
	public void UpgradeToggle() {
		// Turning the upgrade toggle off clears every upgrade's check reference, timer state and
		// coroutine marker, and hides both of its purchased buttons.
		if (upgradeToggle.isOn == false) {
			// 13 개
			for (int i=0; i<13; ++i) {
				itemUpgrade[i].check = null;

				itemUpgrade[i].timeFlag = 0;
				itemUpgrade[i].timer = 0;
				itemUpgrade[i].checkCoroutine = 0;

				itemUpgrade[i].purchasedButton10.gameObject.SetActive(false);
				itemUpgrade[i].purchasedButton20.gameObject.SetActive(false);
			}

			// 2 개
			for (int i=0; i<2; ++i) {
				iub[i].check = null;

				iub[i].timeFlag = 0;
				iub[i].timer = 0;
				iub[i].checkCoroutine = 0;

				iub[i].purchasedButton10.gameObject.SetActive(false);
				iub[i].purchasedButton20.gameObject.SetActive(false);
			}	
		}
	}

	public void CheckMinCost() {
		j = 0;
		minCost = 0;

		// 1) 아이템 업그레이드

		int count;

		for (int i=0; i<13; ++i) {
			count = itemUpgrade[i].count;

			if (count < itemUpgrade[i].maxCount) {
				itemCost = itemUpgrade[i].cost[count];

				// A minCost of 0 means no cost is taken yet, so the first unmaxed item seeds it;
				// e.g. costs 50 then 30 give 50, then 30.
				if (minCost == 0) {
					minCost = itemCost;
				}

				if (itemCost < minCost) {
					minCost = itemCost;
				}	
			} else {
				++j;
			}	
		}

		// 2) 생산설비 업그레이드

		for (int i=0; i<2; ++i) {
			count = iub[i].count;

			if (count < 100) {
				itemCost = iub[i].cost[count];

				if (minCost == 0) {
					minCost = itemCost;
				}

				if (itemCost < minCost) {
					minCost = itemCost;
				}	
			} else {
				++j;
			}
		}
	}

	private IEnumerator CheckNewIcon() {
		yield return new WaitForSeconds (2f);

		CheckMinCost();

		while (true) {
			// j reaching 15 means every upgrade is maxed, which hides the icon even though minCost
			// is then 0.
			if (main.gold >= minCost) {
			// 15 = 13 + 2
				if (j < 15)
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
