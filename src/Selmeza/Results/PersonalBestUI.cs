/*
 * Shows one personal-best badge, made of an icon and a label. Setup sets the text and picks the
 * sprite by type. SetIntialState zeroes both alphas, then Show scale-fades the icon and fades the
 * label in 0.2 seconds later. Hide fades both out over 0.3 seconds.
 */
using UnityEngine;
        
using UnityEngine.UI;
public class PersonalBestUI : UIBase
{
    private Text _label;
    private Image _icon;

    private void Awake()
    {
        // Cached in Awake, so calling Setup or Show before Awake would hit null fields.
        _icon = transform.Find("Icon").GetComponent<Image>();
        _label = transform.Find("Label").GetComponent<Text>();
    }

    public void Setup(PersonalBestType type, string label)
    {
        _label.text = label;

        // Any other type leaves the previous sprite unchanged.
        switch (type)
        {
            case PersonalBestType.HIGH_SCORE:
                _icon.sprite = IconHandler.GetSpriteViaString("highScore");
                break;
            case PersonalBestType.HIGH_LEADERBOARD:
                _icon.sprite = IconHandler.GetSpriteViaString("highLeaderboard");
                break;
        }
    }

	public void Hide(float delay = 0)
	{
        AnimationHandler.FadeImage(_icon, 0f, 0.3f, delay);
        AnimationHandler.FadeText(_label, 0f, 0.3f, delay);
	}

    public void SetIntialState()
    {
        AnimationHandler.SetImageAlpha(_icon, 0);
        AnimationHandler.SetTextAlpha(_label, 0);
    }

    public void Show(float delay = 0)
    {
        AnimationHandler.ScaleFadeImage(_icon, 0.5f, delay);
        AnimationHandler.FadeText(_label, 1f, 0.5f, delay + 0.2f);        
    }
}
