/*
 * Opens the hero store's purchase popup for heroCode, with costType 3 for a hero that already has
 * a level and 0 otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class OwnHero : MonoBehaviour {
	public HeroStore heroStore;

	public Button ownHeroButton;

	public int heroCode;

	public void ClickOnButton() {			
		if (heroStore.hero[heroCode].heroLevel > 0) {
			heroStore.costType = 3;
		} else {
			heroStore.costType = 0;
		}

		heroStore.heroCode = heroCode;
		heroStore.OpenPurcahsePopUp();
	}
}
