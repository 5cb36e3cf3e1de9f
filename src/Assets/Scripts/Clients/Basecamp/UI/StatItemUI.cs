/*
 * Plain holder for one stat entry's container, title blocks and text fields.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class StatItemUI {

	// GameObjects
	public GameObject container;
	public InsightTitleBlockUI insight;
    public ProductTitleBlockUI productTitle;
	public Text statNumber;
	public Text statLabel;
	public Text extraText;

}
