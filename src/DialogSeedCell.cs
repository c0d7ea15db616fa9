/*
 * Fills one seed cell from a SeedModel: a background chosen by language, a localized button label,
 * the flower image and the seed count.
 */
using UnityEngine;

public class DialogSeedCell : MonoBehaviour {

	UISprite seedCellBackground;
	UISprite seedCellImage;
	UILabel seedCellLabel;
	public UIButton seedCellButton;
	
	public void InitView(SeedModel data) {
		GameManager gm = GameManager.Instance;
		
		// Relies on child order: the first UISprite found is the background and the second is the
		// flower image.
		seedCellBackground = GetComponentsInChildren<UISprite>()[0];
		seedCellImage = GetComponentsInChildren<UISprite>()[1];
		seedCellLabel = GetComponentInChildren<UILabel>();
		seedCellButton = GetComponentInChildren<UIButton>();

        if (Localization.language == "English") {
            seedCellBackground.spriteName = "medicine-cell";
        } else {
            seedCellBackground.spriteName = "medicine-cell-zh";
        }

        seedCellButton.GetComponentInChildren<UILabel>().text = Localization.Get("ButtonUse");

        // Uses entry 6 of the sprite-name list for this flower type and subtype.
        seedCellImage.spriteName = gm.arrayFrameFlower[data.flowerType][data.flowerSubType][6];
		
		seedCellLabel.text = data.seedCount.ToString();
	}
}
