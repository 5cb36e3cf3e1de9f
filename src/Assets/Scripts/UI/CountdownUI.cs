/*
 * Shows a market opening or closing countdown. Setup picks the title and the starting number.
 * Update then counts the opening countdown down once per second of Time.time, and
 * UpdateCountdownDays writes each value and plays a warning sound from 3 down. ShowClosed freezes
 * the display on "CLOSED".
 */
using UnityEngine;
using UnityEngine.UI;

public class CountdownUI : UIBase
{
    private Text _countdown;
    private Text _title;
    private bool _startCountdownActive = false;
    private int _marketStartCountdown;
    private bool _marketClosed = false;
    /// <summary>
    /// The whole-second Time.time mark at which the next tick happens.
    /// </summary>
    private int _nextUpdate = 1;

    protected override void Start()
    {
        Console.LogMethod("CountdownUI Start");

        _countdown = transform.Find("countdown").GetComponent<Text>();
        _title = transform.Find("title").GetComponent<Text>();
        Hide(true);

    }

    private void Update()
    {
        if (gameObject.activeSelf == false || _startCountdownActive == false) { return; }

        // A tick at Time.time 7.3 sets the next mark to 8, so ticks land on whole seconds;
        // counting stops once the value reaches 0.
        if (Time.time >= _nextUpdate)
        {
            _nextUpdate = Mathf.FloorToInt(Time.time) + 1;
            _marketStartCountdown--;
            UpdateCountdownDays(_marketStartCountdown.ToString());
            if (_marketStartCountdown == 0)
            {
                _startCountdownActive = false;
            }
        }
    }

    public void Reset()
    {
        _startCountdownActive = false;
        _marketStartCountdown = 0;
        _marketClosed = false;
        _nextUpdate = 1;
        gameObject.SetActive(false);
    }

    public void Setup(string type)
    {
        string title = string.Empty;
        string countdown = string.Empty;
        switch (type)
        {
            case "open":
                title = "Market opening in";
                _startCountdownActive = true;
                // Counts from 5 when the intro was skipped and from 6 otherwise; any other type
                // string leaves both texts empty.
                if (AppDataHandler.introSkipped)
                {
                    _marketStartCountdown = 5;
                }
                else {
                    _marketStartCountdown = 6;
                }
                countdown = _marketStartCountdown.ToString();
                break;
            case "close":
                title = "Market closing in";
                _startCountdownActive = false;
                // The closing countdown is a fixed "10" that does not tick.
                countdown = "10";
                break;
        }

        _title.text = title;
        _countdown.text = countdown;
    }

    public void Show(bool instant = false, float delay = 0f)
    {
        gameObject.SetActive(true);

        iTween.Stop(gameObject, true);

        AnimationHandler.SetTextAlpha(_title, 0.6f);

        AnimationHandler.SetCanvasGroupAlpha(gameObject, 0f);
        AnimationHandler.FadeCanvasGroup(gameObject, 1f, 0.8f, delay);

        Shown();

    }

    /// <summary>
    /// Neither parameter is read; the panel is deactivated at once.
    /// </summary>
    public void Hide(bool instant = false, bool delay = false)
    {
        iTween.Stop(gameObject, true);
        Hidden();
    }





    public void UpdateCountdownDays(string time)
    {
        // Once ShowClosed has run, updates are ignored, so "CLOSED" never reaches int.Parse here.
        if (_marketClosed) { return; }

        // The sound plays only when the shown value changes and is 3 or less, so a run from 6
        // plays it for 3, 2, 1 and 0.
        if (_countdown.text != time)
        {
            int num = int.Parse(time);
            if (num <= 3)
            {
                AudioController.instance.PlayAudio(SoundAudio.ENDGAME_COUNTDOWN);
            }
        }

        _countdown.text = time;
    }

    public void ShowClosed()
    {
        _countdown.text = "CLOSED";
        _marketClosed = true;
        AnimationHandler.FadeText(_title, 0f, 0.25f, 0f);
    }

    private void Shown()
    {
    }

    private void Hidden()
    {
        gameObject.SetActive(false);
    }
}
