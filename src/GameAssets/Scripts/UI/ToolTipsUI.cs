/*
 * Drives a tutorial tooltip panel with three layouts (large, chunky, left) and a button. Start
 * finds the children, records the large layout's position, registers the button with the
 * TutorialPanelClick event name and hides the panel. Setup picks a layout for the breakpoint type,
 * rebinds the text and image fields to that layout's children and fills them in. Show fades those
 * bound elements in and brings the button back after a delay, while Hide deactivates the panel and
 * restores the defaults. Setup has to run before Show, since Show animates whatever Setup last
 * bound.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ToolTipsUI : UIBase
{
    // Types.
    private GameObject _button;
    private GameObject _large;
    private GameObject _chunky;
    private GameObject _small;
    private GameObject _left;
    private GameObject _showTarget;

    // Elements.
    private Image _bg;
    private Image _hand;
    private Image _upArrow;
    private Image _downArrow;
    private Image _leftArrow;
    private Text _largeTitle;
    private Text _largeTipTitle;
    private Text _largeTip;
    private Text _count;

    // States.
    private Vector3 _defaultPosition;
    private Vector3 _leftPosition;
    private TutorialBreakpointType _type;

    protected override void Start ()
    {
        _button = transform.Find("button").gameObject;
        _large = transform.Find("large").gameObject;
        _chunky = transform.Find("chunky").gameObject;
        _left = transform.Find("left").gameObject;

        _bg = _large.transform.Find("bg").GetComponent<Image>();
        _hand = _large.transform.Find("hand").GetComponent<Image>();
        _largeTitle = _large.transform.Find("title").GetComponent<Text>();
        _largeTipTitle = _large.transform.Find("tipTitle").GetComponent<Text>();
        _largeTip = _large.transform.Find("tip").GetComponent<Text>();
        _count = _large.transform.Find("count").GetComponent<Text>();

        _defaultPosition = _large.transform.position;
        _leftPosition = new Vector3(-500, _defaultPosition.y, _defaultPosition.z);

        Tools.AddClickListenerWithEvent(_button, "TutorialPanelClick");

        // Hiding at start also plays the REPLAY_BUTTON sound and runs Reset, which leaves the
        // button object active inside a deactivated panel.
        Hide();
    }

    public void Reset ()
    {
        _large.SetActive(false);
        _chunky.SetActive(false);
        _left.SetActive(false);
        _button.SetActive(true);
        _large.transform.position = _defaultPosition;
    }

    public void Setup (TooltipUIParams parameters)
    {
        _type = parameters.breakpointType;
        // The large layout is the default target. OPEN_POSITION switches to chunky and INSIGHT to
        // left, and both deactivate large so only one layout shows.
        _showTarget = _large;
        _left.SetActive(false);
        _large.SetActive(true);

        if (parameters.breakpointType == TutorialBreakpointType.OPEN_POSITION)
        {
            _showTarget = _chunky;
            _large.SetActive(false);
        }

        if (parameters.breakpointType == TutorialBreakpointType.INSIGHT)
        {
            _showTarget = _left;
            _large.SetActive(false);
        }

        _showTarget.SetActive(true);

        // Fields are rebound on every call, so each layout needs bg, hand, title, tipTitle, tip
        // and count children, and its bg needs arrowUp, arrowDown and arrowLeft. A missing child
        // makes Find return null and the chained call throw.
        _bg = _showTarget.transform.Find("bg").GetComponent<Image>();
        _hand = _showTarget.transform.Find("hand").GetComponent<Image>();
        _largeTitle = _showTarget.transform.Find("title").GetComponent<Text>();
        _largeTipTitle = _showTarget.transform.Find("tipTitle").GetComponent<Text>();
        _largeTip = _showTarget.transform.Find("tip").GetComponent<Text>();
        _count = _showTarget.transform.Find("count").GetComponent<Text>();
        _upArrow = _bg.transform.Find("arrowUp").GetComponent<Image>();
        _downArrow = _bg.transform.Find("arrowDown").GetComponent<Image>();
        _leftArrow = _bg.transform.Find("arrowLeft").GetComponent<Image>();

        // These are the defaults: tight line spacing and only the down arrow visible; the type
        // checks below override them.
        _largeTip.lineSpacing = 0.8f;
        _upArrow.gameObject.SetActive(false);
        _leftArrow.gameObject.SetActive(false);
        _downArrow.gameObject.SetActive(true);

        // These five types hide the button and widen the tip's line spacing to 1.04.
        if (parameters.breakpointType == TutorialBreakpointType.ClOSE_POSITION ||
            parameters.breakpointType == TutorialBreakpointType.OPEN_POSITION ||
            parameters.breakpointType == TutorialBreakpointType.INSIGHT ||
            parameters.breakpointType == TutorialBreakpointType.TRADE_VALUE ||
            parameters.breakpointType == TutorialBreakpointType.EXTRA_VALUE)
        {
            _button.SetActive(false);
            _largeTip.lineSpacing = 1.04f;
        }

        if (parameters.breakpointType == TutorialBreakpointType.HUD)
        {
            _upArrow.gameObject.SetActive(true);
            _downArrow.gameObject.SetActive(false);
        }

        if (parameters.breakpointType == TutorialBreakpointType.VOL_READOUT)
        {
            _upArrow.gameObject.SetActive(false);
            _downArrow.gameObject.SetActive(false);
            _leftArrow.gameObject.SetActive(true);
        }

        if (parameters.breakpointType == TutorialBreakpointType.INSIGHT)
        {
            _button.SetActive(false);
            Debug.Log("INSIGHT BREAKPOINT");
        }

        _largeTitle.text = parameters.title;
        _largeTip.text = parameters.copy;
        // Only EXTRA_VALUE hides the counter, but its text is set either way; tipCount 2 and
        // tipTotal 5 give "2 / 5".
        bool show = !(parameters.breakpointType == TutorialBreakpointType.EXTRA_VALUE);
        _count.gameObject.SetActive(show);
        _count.text = parameters.tipCount + " / " + parameters.tipTotal;
    }

    public void Show (bool instant = false, float delay = 0)
    {
        // Stopping the tweens on the panel and its children first keeps an earlier sequence from
        // finishing over this one.
        iTween.Stop(gameObject, true);
        gameObject.SetActive(true);
        // The button stays off during the intro; Shown turns it back on.
        _button.SetActive(false);

        // Everything starts invisible and the hand starts at zero scale. The background animates
        // at delay, the arrows fade over 0.3s from delay, the title starts at delay + 0.5, and the
        // other texts start at delay + 0.75.
        AnimationHandler.SetTextAlpha(_largeTitle, 0);
        AnimationHandler.SetTextAlpha(_largeTipTitle, 0);
        AnimationHandler.SetTextAlpha(_largeTip, 0);
        AnimationHandler.SetTextAlpha(_count, 0);
        AnimationHandler.SetXScale(_hand.transform, 0);
        AnimationHandler.SetYScale(_hand.transform, 0);

        AnimationHandler.PopupBGShowPreset(_bg, delay);
        AnimationHandler.SetImageAlpha(_upArrow, 0);
        AnimationHandler.SetImageAlpha(_downArrow, 0);
        AnimationHandler.SetImageAlpha(_leftArrow, 0);
        AnimationHandler.FadeImage(_downArrow, 1, 0.3f, delay);
        AnimationHandler.FadeImage(_upArrow, 1, 0.3f, delay);
        AnimationHandler.FadeImage(_leftArrow, 1, 0.3f, delay);
        AnimationHandler.MoveXFadeTextXPreset(_largeTitle, delay + 0.5f);
        AnimationHandler.FadeText(_largeTipTitle, 1, 0.5f, delay + 0.75f);
        AnimationHandler.FadeText(_largeTip, 1, 0.5f, delay + 0.75f);
        AnimationHandler.FadeText(_count, 1, 0.5f, delay + 0.75f);


        // Its oncomplete plays the transition-in sound when this delay-long tween ends.
        iTween.RotateTo(
            gameObject,
            iTween.Hash(
                "time", delay,
                "oncomplete", (System.Action<object>)((newMoveRate) => {
                    AudioController.instance.PlayAudio(SoundAudio.TIME_EVENT_TRANSITION_IN);
                })));

        // Invoke finds Shown by name, so renaming that method breaks this call. With delay 0.5,
        // Shown runs after 2.5 seconds.
        Invoke("Shown", delay + 2.0f);
    }

    public void Hide (bool instant = false, bool delay = false)
    {
        // Hidden deactivates the panel, and then Reset restores the layouts, the button and the
        // large layout's position.
        iTween.Stop(gameObject, true);
        AudioController.instance.PlayAudio(SoundAudio.REPLAY_BUTTON);
        Hidden();
        Reset();
    }

    private void Shown ()
    {
        // INSIGHT keeps the button hidden, as Setup left it.
        if (_type != TutorialBreakpointType.INSIGHT)
        {
            _button.SetActive(true);
        }

        // The hand grows from the zero scale Show gave it to full size over 0.5s.
        AnimationHandler.ScaleX(_hand.transform, 1.0f, 0.5f, 0.0f, iTween.EaseType.easeOutQuart);
        AnimationHandler.ScaleY(_hand.transform, 1.0f, 0.5f, 0.0f, iTween.EaseType.easeOutQuart);
    }

    private void Hidden ()
    {
        gameObject.SetActive(false);
    }
}
