/*
 * Fills a macro story slide with copy, a stat icon, a stat label and a product title block.
 * SetContent converts the bullet's stat type into a product icon type and shows the title block at
 * once.
 */
using UnityEngine;
using UnityEngine.UI;

public class MacroSlideUI : MonoBehaviour {

	private Text _copy;
	private Text _statNumber;
	private Text _statLabel;
	private Image _statImage;
	private ProductTitleBlockUI _productTitleBlockUI;

	private void Awake () {
		_copy = transform.Find("StoryPoint").GetComponent<Text>();
		_statImage = transform.Find("StatIcon").GetComponent<Image>();
		_statLabel = transform.Find("StatLabel").GetComponent<Text>();
		_productTitleBlockUI = transform.Find("ProductTitleBlock").GetComponent<ProductTitleBlockUI>();
	}

	public void SetContent (MacroFlowBulletPoint slideData) {
		_copy.text = slideData.copy;
		// Unlike FlowSlideUI, this assigns the sprite even when no sprite matches the name.
		_statImage.sprite = IconHandler.GetSpriteViaString(slideData.image);
		_productTitleBlockUI.SetIcon(ConvertIconEnum(slideData.statType));
		_productTitleBlockUI.SetTitle(slideData.statProduct.ToUpper());
		// Passes instant as true, so the block's image appears with zero tween time while its
		// title still fades in 0.2 s later.
		_productTitleBlockUI.Show(0,true);

		_statLabel.text = slideData.statLabel;
	}

	private ProductIconType ConvertIconEnum (MacroBulletStatType type) {
		// Maps each stat type to the icon type with the same name; unknown values fall back to
		// DEMAND.
		switch (type) {
			case MacroBulletStatType.DEMAND:
				return ProductIconType.DEMAND;
			case MacroBulletStatType.SUPPLY:
				return ProductIconType.SUPPLY;
			case MacroBulletStatType.FLOW:
				return ProductIconType.FLOW;
			case MacroBulletStatType.VOLITILTY:
				return ProductIconType.VOLITILTY;
			default:
				return ProductIconType.DEMAND;
		}
	}
}
