/*
 * Runs an intro panel of four tappable insight icons with titles and labels. Start finds the
 * children, records their starting positions, registers each icon with the IntroInsightPress event
 * and its stat type, and deactivates the panel. Reset puts back positions, text alpha and zero
 * icon scale, and reloads the texts from settings. Show animates titles, icons and labels in on
 * staggered delays, adds oscillation to the icons and later posts ToolsShown. Hide shrinks and
 * slides the icons out and deactivates the panel after a one-second tween, so Reset is what
 * returns everything to its start state before the next Show.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ToolsUI : UIBase
{
    // Text.
    private Text _titleBold;
    private Text _titleLight;
    private Text _subTitle;
    private Text _copy;

    // Icons.
    private GameObject _supplyIcon;
    private GameObject _demandIcon;
    private GameObject _flowsIcon;
    private GameObject _priceForecastingIcon;

    // Tip copy.
    private Text _supplyCopy;
    private Text _demandCopy;
    private Text _flowsCopy;
    private Text _priceForecastingCopy;

    // Deafults.
    private Vector3 _titleBoldPosition;
    private Vector3 _titleLightPosition;
    private Vector3 _subTitlePosition;
    private Vector3 _copyPosition;
    private Vector3 _supplyIconPosition;
    private Vector3 _demandIconPosition;
    private Vector3 _flowsIconPosition;
    private Vector3 _priceForecastingIconPosition;
    private Vector3 _supplyCopyPosition;
    private Vector3 _demandCopyPosition;
    private Vector3 _flowsCopyPosition;
    private Vector3 _priceForecastingCopyPosition;

    protected override void Start ()
    {
        // Text.
        _titleBold = transform.Find("titleBold").GetComponent<Text>();
        _titleLight = transform.Find("titleLight").GetComponent<Text>();
        _subTitle = transform.Find("subTitle").GetComponent<Text>();
        _copy = transform.Find("copy").GetComponent<Text>();

        // Icons.
        _supplyIcon = transform.Find("icon-supply").gameObject;
        _demandIcon = transform.Find("icon-demand").gameObject;
        _flowsIcon = transform.Find("icon-flow").gameObject;
        _priceForecastingIcon = transform.Find("icon-forecasting").gameObject;

        // Texts.
        _supplyCopy = transform.Find("supplyCopy").GetComponent<Text>();
        _demandCopy = transform.Find("demandCopy").GetComponent<Text>();
        _flowsCopy = transform.Find("flowsCopy").GetComponent<Text>();
        _priceForecastingCopy = transform.Find("priceForecastingCopy").GetComponent<Text>();

        // Positions are captured right after the lookups and before any animation, so they are the
        // authored layout positions that RepositionAllElements later restores.
        SetStartPositions();

        // Click signals.
        Tools.AddClickListenerWithEvent(_supplyIcon, "IntroInsightPress", MacroBulletStatType.SUPPLY);
        Tools.AddClickListenerWithEvent(_demandIcon, "IntroInsightPress", MacroBulletStatType.DEMAND);
        Tools.AddClickListenerWithEvent(_flowsIcon, "IntroInsightPress", MacroBulletStatType.FLOW);
        Tools.AddClickListenerWithEvent(_priceForecastingIcon, "IntroInsightPress", MacroBulletStatType.VOLITILTY);

        // The panel starts inactive; Show activates it.
        gameObject.SetActive(false);
    }

    private void TestClick (BaseEventData e)
    {
        Debug.Log("TEst CLICKCKCKKSKK");
    }

    public void Reset ()
    {
        gameObject.SetActive(false);
        // Icons are left at zero scale so ShowIcon can grow them from nothing.
        SetIconStartState(_supplyIcon);
        SetIconStartState(_demandIcon);
        SetIconStartState(_priceForecastingIcon);
        SetIconStartState(_flowsIcon);
        ShowAllElements();
        // This undoes the -80 horizontal shift that HideIcon leaves on each icon, along with any
        // movement of the texts.
        RepositionAllElements();

        // The texts are reloaded from settings keys on every Reset, which also replaces any copy
        // set through SwitchCopy.
        _subTitle.text = GameController.instance.settingsManager.GetValue<string>("INTRO_2_TITLE");
        _copy.text = GameController.instance.settingsManager.GetValue<string>("INTRO_2_COPY");
        _supplyCopy.text = GameController.instance.settingsManager.GetValue<string>("INTRO_SUPPLY_LABEL");
        _demandCopy.text = GameController.instance.settingsManager.GetValue<string>("INTRO_DEMAND_LABEL");
        _flowsCopy.text = GameController.instance.settingsManager.GetValue<string>("INTRO_FLOW_LABEL");
        _priceForecastingCopy.text = GameController.instance.settingsManager.GetValue<string>("INTRO_VOL_LABEL");
    }

    private void ShowAllElements ()
    {
        // All eight texts go back to full alpha here, before Show animates them in again.
        AnimationHandler.SetTextAlpha(_titleBold, 1);
        AnimationHandler.SetTextAlpha(_titleLight, 1);
        AnimationHandler.SetTextAlpha(_subTitle, 1);
        AnimationHandler.SetTextAlpha(_copy, 1);
        AnimationHandler.SetTextAlpha(_supplyCopy, 1);
        AnimationHandler.SetTextAlpha(_demandCopy, 1);
        AnimationHandler.SetTextAlpha(_flowsCopy, 1);
        AnimationHandler.SetTextAlpha(_priceForecastingCopy, 1);
    }

    private void SetStartPositions ()
    {
        _titleBoldPosition = _titleBold.transform.position;
        _titleLightPosition = _titleLight.transform.position;
        _subTitlePosition = _subTitle.transform.position;
        _copyPosition = _copy.transform.position;
        _supplyIconPosition = _supplyIcon.transform.position;
        _demandIconPosition = _demandIcon.transform.position;
        _flowsIconPosition = _flowsIcon.transform.position;
        _priceForecastingIconPosition = _priceForecastingIcon.transform.position;
        _supplyCopyPosition = _supplyCopy.transform.position;
        _demandCopyPosition = _demandCopy.transform.position;
        _flowsCopyPosition = _flowsCopy.transform.position;
        _priceForecastingCopyPosition = _priceForecastingCopy.transform.position;
    }

    private void RepositionAllElements ()
    {
        _titleBold.transform.position = _titleBoldPosition;
        _titleLight.transform.position = _titleLightPosition;
        _subTitle.transform.position = _subTitlePosition;
        _copy.transform.position = _copyPosition;
        _supplyIcon.transform.position = _supplyIconPosition;
        _demandIcon.transform.position = _demandIconPosition;
        _flowsIcon.transform.position = _flowsIconPosition;
        _priceForecastingIcon.transform.position = _priceForecastingIconPosition;
        _supplyCopy.transform.position = _supplyCopyPosition;
        _demandCopy.transform.position = _demandCopyPosition;
        _flowsCopy.transform.position = _flowsCopyPosition;
        _priceForecastingCopy.transform.position = _priceForecastingCopyPosition;
    }

    public void Show (bool instant = false, float delay = 0)
    {
        // Activation comes first because the icon swap and the tweens below act on this object and
        // its children.
        gameObject.SetActive(true);
        CheckCommodityIcons();
        iTween.Stop(gameObject, true);
        // Turns UI interaction on and resets the UI-hit flag in InputHandler each time the panel
        // opens.
        InputHandler.SetAllowUIInteraction(true);
        InputHandler.SetUIHit(false);

        AnimationHandler.IntroAnimateTextOn(_titleBold, delay, 100);
        AnimationHandler.IntroAnimateTextOn(_titleLight, delay, 100);
        AnimationHandler.IntroAnimateTextOn(_subTitle, delay, 50);
        AnimationHandler.IntroAnimateTextOn(_copy, delay, 30);

        // Icons are staggered 0.1s apart in the order flows, forecasting, supply, demand, and each
        // label follows its icon by 0.2s. With delay 0, demand starts at 0.3 and its label at 0.5.
        ShowIcon(_flowsIcon, delay);
        ShowIcon(_priceForecastingIcon, delay + 0.1f);
        ShowIcon(_supplyIcon, delay + 0.2f);
        ShowIcon(_demandIcon, delay + 0.3f);

        AnimationHandler.IntroAnimateTextOn(_flowsCopy, delay + 0.2f, 50);
        AnimationHandler.IntroAnimateTextOn(_priceForecastingCopy, delay + 0.3f, 50);
        AnimationHandler.IntroAnimateTextOn(_supplyCopy, delay + 0.4f, 50);
        AnimationHandler.IntroAnimateTextOn(_demandCopy, delay + 0.5f, 50);

        // The oncomplete adds oscillation at delay + 0.9. By then the last icon, started at delay
        // + 0.3 with a 0.5s tween, has finished at delay + 0.8.
        iTween.RotateTo(
            gameObject,
            iTween.Hash(
                "time", delay + 0.90f,
                "oncomplete", (System.Action<object>)((newMoveRate) =>
                {
                    AddOscillation();
                })));


        // Fading from 1 to 1 leaves the alpha unchanged; this tween waits delay + 1 and runs 1s
        // before posting ToolsShown, so ToolsShown is posted 2 seconds in at delay 0.
        iTween.FadeTo(
            gameObject,
            iTween.Hash(
                "from", 1.0f,
                "to", 1.0f,
                "time", 1f,
                "delay", delay + 1,
                "oncomplete", (System.Action<object>)((newMoveRate) =>
                {
                    EventHandler.PostNotification("ToolsShown", null, true);
                })));
    

        // Plays the sidebar entry sound when this delay-long tween completes.
        iTween.RotateTo(
            gameObject,
            iTween.Hash(
                "time", delay,
                "oncomplete", (System.Action<object>)((newMoveRate) => {
                    AudioController.instance.PlayAudio(SoundAudio.MAP_SIDEBAR_ENTRY);
                })));

        Shown();
    }

    public void Hide (bool instant = false, float delay = 0)
    {
        // Stopping tweens here also drops any callback still pending from Show, such as the
        // oscillation or the ToolsShown post, when Hide comes first.
        iTween.Stop(gameObject, true);
        // The oscillation components are removed before the icons start their exit tweens.
        RemoveOscillation();
        AnimationHandler.IntroAnimateTextOff(_titleBold, delay);
        AnimationHandler.IntroAnimateTextOff(_titleLight, delay);
        AnimationHandler.IntroAnimateTextOff(_subTitle, delay);
        AnimationHandler.IntroAnimateTextOff(_copy, delay);
        AnimationHandler.IntroAnimateTextOff(_flowsCopy, delay);
        AnimationHandler.IntroAnimateTextOff(_priceForecastingCopy, delay);
        AnimationHandler.IntroAnimateTextOff(_supplyCopy, delay);
        AnimationHandler.IntroAnimateTextOff(_demandCopy, delay);
        // Icons shrink to zero while moving 80 units left over 0.7s, and Reset later undoes that
        // shift.
        HideIcon(_flowsIcon, delay);
        HideIcon(_priceForecastingIcon, delay);
        HideIcon(_supplyIcon, delay);
        HideIcon(_demandIcon, delay);

        // Hidden runs when this one-second tween completes. With delay 0, the 0.7s icon tweens
        // finish before the panel deactivates.
        iTween.FadeTo(
            gameObject,
            iTween.Hash(
                "time", 1f, "oncomplete", (System.Action<object>)((newMoveRate) => { Hidden(); })));
    }

    /// <summary>
    /// Swaps the body copy and fades it in from zero over 0.5s with no delay.
    /// </summary>
    public void SwitchCopy (string copy)
    {
        _copy.text = copy;
        AnimationHandler.SetTextAlpha(_copy, 0);
        AnimationHandler.FadeText(_copy, 1, 0.5f, 0);
    }

    /// <summary>
    /// Skips Hide's animations and callbacks: tweens stop and the panel deactivates immediately.
    /// </summary>
    public void HideForSkipIntro ()
    {
        iTween.Stop(gameObject, true);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Both oil and LNG variants are switched off first, then the four matching the active
    /// commodity are switched on. Any type other than OIL shows the LNG icons.
    /// </summary>
    private void CheckCommodityIcons ()
    {
        var priceOil = _priceForecastingIcon.transform.Find("icon-oil").gameObject;
        var priceGas = _priceForecastingIcon.transform.Find("icon-lng").gameObject;

        var flowOil = _flowsIcon.transform.Find("icon-oil").gameObject;
        var flowGas = _flowsIcon.transform.Find("icon-lng").gameObject;

        var supplyOil = _supplyIcon.transform.Find("icon-oil").gameObject;
        var supplyGas = _supplyIcon.transform.Find("icon-lng").gameObject;

        var demandOil = _demandIcon.transform.Find("icon-oil").gameObject;
        var demandGas = _demandIcon.transform.Find("icon-lng").gameObject;

        priceOil.SetActive(false);
        priceGas.SetActive(false);
        flowOil.SetActive(false);
        flowGas.SetActive(false);
        supplyOil.SetActive(false);
        supplyGas.SetActive(false);
        demandOil.SetActive(false);
        demandGas.SetActive(false);

        if (GameController.instance.activeCommodity.data.type == CommodityType.OIL)
        {
            priceOil.SetActive(true);
            flowOil.SetActive(true);
            supplyOil.SetActive(true);
            demandOil.SetActive(true);
        }
        else
        {
            priceGas.SetActive(true);
            flowGas.SetActive(true);
            supplyGas.SetActive(true);
            demandGas.SetActive(true);
        }

    }

    private void Shown ()
    {
    }

    private void Hidden ()
    {
        gameObject.SetActive(false);
    }

    private void SetIconStartState (GameObject icon)
    {
        AnimationHandler.SetXScale(icon.transform, 0.0f);
        AnimationHandler.SetYScale(icon.transform, 0.0f);
    }

    /// <summary>
    /// Grows the icon to full scale over 0.5s with an ease-out, alongside a MoveFromX by 80 over
    /// the same time, so a reveal ends at delay + 0.5.
    /// </summary>
    private void ShowIcon (GameObject icon, float delay = 0.0f)
    {
        AnimationHandler.ScaleX(icon.transform, 1.0f, 0.5f, delay, iTween.EaseType.easeOutQuart);
        AnimationHandler.ScaleY(icon.transform, 1.0f, 0.5f, delay, iTween.EaseType.easeOutQuart);
        AnimationHandler.MoveFromX(icon.transform, 80f, 0.5f, delay, iTween.EaseType.easeOutQuart);
    }

    private void HideIcon (GameObject icon, float delay = 0.0f)
    {
        AnimationHandler.ScaleX(icon.transform, 0.0f, 0.7f, delay, iTween.EaseType.easeOutQuart);
        AnimationHandler.ScaleY(icon.transform, 0.0f, 0.7f, delay, iTween.EaseType.easeOutQuart);
        AnimationHandler.MoveX(icon.transform, -80f, 0.7f, delay, iTween.EaseType.easeOutQuart);
    }

    /// <summary>
    /// Supply and flows get +10 horizontal strength, demand and forecasting get -10, and none of
    /// them moves vertically.
    /// </summary>
    private void AddOscillation ()
    {
        OscillateBehavior supply = _supplyIcon.AddComponent<OscillateBehavior>();
        supply.floatStrengthX = 10;
        supply.floatStrengthY = 0;

        OscillateBehavior demand = _demandIcon.AddComponent<OscillateBehavior>();
        demand.floatStrengthX = -10;
        demand.floatStrengthY = 0;

        OscillateBehavior flow = _flowsIcon.AddComponent<OscillateBehavior>();
        flow.floatStrengthX = 10;
        flow.floatStrengthY = 0;

        OscillateBehavior forecast = _priceForecastingIcon.AddComponent<OscillateBehavior>();
        forecast.floatStrengthX = -10;
        forecast.floatStrengthY = 0;
    }

    private void RemoveOscillation ()
    {
        // Only the supply icon is checked, because AddOscillation adds the component to all four
        // icons together.
        if (_supplyIcon.GetComponent<OscillateBehavior>() != null)
        {
            Destroy(_supplyIcon.GetComponent<OscillateBehavior>());
            Destroy(_demandIcon.GetComponent<OscillateBehavior>());
            Destroy(_flowsIcon.GetComponent<OscillateBehavior>());
            Destroy(_priceForecastingIcon.GetComponent<OscillateBehavior>());
        }
    }
}
