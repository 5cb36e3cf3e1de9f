/*
 * Shows a notification popup built from a NotificationUIConfig. It has a title block, body copy,
 * up to two call-to-action blocks that open URLs, and close and continue buttons that both dismiss
 * it. Setup writes the texts and turns each CTA block on or off. Setup must come before Show,
 * because the main panel animation checks which CTA blocks are active. Show fades in the backdrop,
 * popup backing and close button, then a timer tween calls BaseShown, which fades in the title,
 * copy, CTAs and continue button.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class NotificationUIConfig {

    public string title;
    public string subtitle;
    public string copy;

    public NotificationUICTAConfig cta1;

    public NotificationUICTAConfig cta2;

}

public class NotificationUICTAConfig {
    
    public bool show;
    public string url;
    public string title;
    public string copy;
    /// <summary>
    /// _SetupCTA appends " &gt;" to this, so the default link reads "Download &gt;".
    /// </summary>
    public string linkLabel = "Download";

}

public class NotificationUI : UIBase {

    Image _bg;
    Image _popupBG;

    TitleBlockUI _titleBlockUI;

    Text _copy;

    GameObject _closeButton;

    ButtonUI _continueButton;

    GameObject _cta1;
    GameObject _cta2;

    /// <summary>
    /// Holds one URL per CTA slot, indexed by slot number minus one. Both entries must exist before
    /// _SetupCTA writes into them.
    /// </summary>
    List<string> _ctaURLs = new List<string> { "", "" };

    /// <summary>
    /// Cleared at the start of Show and set once BaseShown runs, so it marks whether the main panel
    /// animation has begun.
    /// </summary>
    bool _baseShowing;


    protected override void Start() {
        Console.LogMethod("NotificationUI Start");
        
        _bg = transform.Find("bg").GetComponent<Image>();
        _popupBG = transform.Find("popupBG").GetComponent<Image>();

        _titleBlockUI = transform.Find("TitleBlock").GetComponent<TitleBlockUI>();
        _copy = transform.Find("copy").GetComponent<Text>();
        _closeButton = transform.Find("closeButton").gameObject;
        _cta1 = transform.Find("cta_1").gameObject;
        _cta2 = transform.Find("cta_2").gameObject;
        _continueButton = transform.Find("UIButton").GetComponent<ButtonUI>();

        AddEvents();

        Hide(false);
    }

    public void Setup(NotificationUIConfig config) {
        _titleBlockUI.SetTitle(config.title);
        _titleBlockUI.SetSubTitle(config.subtitle);
        _copy.text = config.copy;
        // Both CTA configs must be non-null, since _SetupCTA reads show from each.
        _SetupCTA(_cta1, config.cta1, 1);
        _SetupCTA(_cta2, config.cta2, 2);
    }
    
    public void Show(bool instant = false, float delay = 0f) {
        gameObject.SetActive(true);
        iTween.Stop(gameObject, true);

        float multi = 0.65f;
        

        _baseShowing = false;

        AnimationHandler.SetImageAlpha(_bg, 0f);
        AnimationHandler.SetImageAlpha(_popupBG, 0f);
        AnimationHandler.SetCanvasGroupAlpha(_cta1, 0f);
        AnimationHandler.SetCanvasGroupAlpha(_cta2, 0f);
        AnimationHandler.SetTextAlpha(_copy, 0f);

        _titleBlockUI.SetIntialState();
        _continueButton.SetIntialState();
        // The backdrop fades only to 0.3 alpha, not fully opaque, starting at the caller's delay.
        AnimationHandler.FadeImage(_bg, 0.3f, 0.4f*multi, delay);
        AnimationHandler.PopupBGShowPreset(_popupBG, delay+0.2f*multi);



        ShowButton(_closeButton, delay+0.6f*multi);

        iTween.ScaleBy(gameObject, iTween.Hash("time", delay, "oncomplete", new System.Action<object>((object newMoveRate) => { AudioController.instance.PlayAudio(SoundAudio.TRANSITION_RESULTS_PANEL_IN); })));
        // A FadeTo from 1 to 1 changes nothing and serves as a timer. With delay 0 it completes
        // after 0.5*0.65+0.65=0.975 s, and its callback then starts the main panel.
        iTween.FadeTo(gameObject, iTween.Hash("from", 1f, "to", 1f, "time", 1f*multi, "delay", delay+0.5f*multi, "oncomplete", new System.Action<object>((object newMoveRate) => {
            BaseShown();
        })));

        Shown();
    }

    public void Reset() {
        gameObject.SetActive(false);
    }

    public void BaseShown() {
        _baseShowing = true;
        ShowMainPanel(0f);
    }
    
    public void Hide(bool instant = false, bool delay = false) {

        iTween.Stop(gameObject, true);

        Reset();
        Hidden();
    }


    void _SetupCTA(GameObject target, NotificationUICTAConfig config, int num) {
            target.SetActive(config.show);
            if (config.show) {
                // num is 1 or 2, so slot 1 writes index 0. A CTA with show false leaves its slot's
                // URL as it was.
                _ctaURLs[num-1] = config.url;
                target.transform.Find("title").GetComponent<Text>().text = config.title;
                target.transform.Find("copy").GetComponent<Text>().text = config.copy;
                target.transform.Find("link").transform.Find("Label").GetComponent<Text>().text = config.linkLabel + " >";
            }
        
    }

    void _OnCta1Click(BaseEventData e) {
        Application.OpenURL (_ctaURLs[0]);
    }

    void _OnCta2Click(BaseEventData e) {
        Application.OpenURL (_ctaURLs[1]);
    }


    void ShowMainPanel(float delay = 0f) {
        _titleBlockUI.Show(delay);
        AnimationHandler.FadeText(_copy, 1f, 0.3f, delay+0.5f);

        // Each active CTA pushes later items back 0.15 s. With both shown, the CTAs start at 0.5
        // and 0.65 s and the continue button at 0.7 s. With neither shown, the button starts at
        // 0.4 s.
        if (_cta1.activeSelf) {
            AnimationHandler.FadeCanvasGroup(_cta1, 1f, 0.3f, delay+0.5f);
            delay += 0.15f;
        }

        if (_cta2.activeSelf) {
            AnimationHandler.FadeCanvasGroup(_cta2, 1f, 0.3f, delay+0.5f);
            delay += 0.15f;
        }

        _continueButton.Show(delay+0.4f);
    }

    void Shown() {

    }

    void Hidden() {
        gameObject.SetActive(false);
    }

    void AddEvents() {
        Tools.AddClickListener(_closeButton, Close);
        Tools.AddClickListener(_continueButton.gameObject, Close);
        // Each CTA reacts to clicks only on the HitArea under its link child, not on the whole
        // block.
        Tools.AddClickListener(_cta1.transform.Find("link").transform.Find("HitArea").gameObject, _OnCta1Click);
        Tools.AddClickListener(_cta2.transform.Find("link").transform.Find("HitArea").gameObject, _OnCta2Click);
    }

    /// <summary>
    /// Shared by the close and continue buttons. Hide deactivates the popup at once, with no exit
    /// animation.
    /// </summary>
    void Close(BaseEventData e) {
        Hide(false, false);
        AudioController.instance.PlayAudio(UIAudio.UI_TRADE_VALUE_SELECT);
    }

    /// <summary>
    /// Snaps the button to zero scale, then grows it back to 1 over 0.4 s after delay. A timer
    /// tween on the root plays a sound when that delay elapses.
    /// </summary>
    void ShowButton(GameObject button, float delay) {
        AnimationHandler.SetXScale(button.transform, 0f);
        AnimationHandler.SetYScale(button.transform, 0f);
        AnimationHandler.ScaleX(button.transform, 1f, 0.4f, delay, iTween.EaseType.easeOutQuart);
        AnimationHandler.ScaleY(button.transform, 1f, 0.4f, delay, iTween.EaseType.easeOutQuart);

        iTween.ScaleBy(gameObject, iTween.Hash("time", delay, "oncomplete", new System.Action<object>((object newMoveRate) => { AudioController.instance.PlayAudio(SoundAudio.INSIGHTS_VIEWED_COUNT_UP_END); })));
    }

    void HideButton(GameObject button) {
        AnimationHandler.SetXScale(button.transform, 0f);
        AnimationHandler.SetYScale(button.transform, 0f);
    }
}
