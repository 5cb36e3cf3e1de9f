/*
 * Wraps one leaderboard row GameObject and drives how it looks. The constructor finds the row's
 * child text and image components by name and parses its three colours. Setup fills the texts from
 * a ResultsLeaderboardRow, picks the red or normal palette, and marks the row active. Show fades
 * and slides in only active rows, and flickers the player's row. Reset clears the active flag so
 * later Show calls skip the row.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Leaderboard row, created and managed by the LeaderboardTableUI display object.
/// </summary>
public class LeaderboardRowUI
{
    public GameObject gameobject;

	public Text rank;
	public Text name;
	public Text score;
    public Image bg;
    public Image breakLine;
    public Color red;
    public Color grey;
    public Color lightGrey;

    /// <summary>
    /// Setup sets this true and Reset sets it false; while it is false, Show returns at once and
    /// the row stays hidden.
    /// </summary>
    public bool _isActive;
    public bool _isPlayerRow;
	
	/// <summary>
	/// Constructor -- creates the leaderboard row and stores references to child
    /// game objects.
	/// </summary>
	/// <param name="gameobjectRef">Ref to the game object this class represents.</param>
	public LeaderboardRowUI(GameObject gameobjectRef)
	{
        // store the refs to other UI elements
		gameobject = gameobjectRef;
		
		// Transform.Find searches the direct children by exact name; if a child is missing it
		// returns null, and GetComponent then throws.
		rank = gameobjectRef.transform.Find("rank").GetComponent<Text>();
		name = gameobjectRef.transform.Find("name").GetComponent<Text>();
		score = gameobjectRef.transform.Find("score").GetComponent<Text>();
        bg = gameobjectRef.transform.Find("bg").GetComponent<Image>();
        breakLine = gameobjectRef.transform.Find("break").GetComponent<Image>();

        // set colour formation
        ColorUtility.TryParseHtmlString(Config.SELMEZA_RED_HEX, out red);
        ColorUtility.TryParseHtmlString("#999999", out grey);
        ColorUtility.TryParseHtmlString("#f0f0f0", out lightGrey);
	}

    public void Setup(ResultsLeaderboardRow rowData, bool greyBG = false, bool isSameRank = false)
    {
        _isActive = true;

        // A tied row shows "=" instead of its number, so ranks 4 and 4 display as "4" then "=".
        rank.text = isSameRank ? "=" : rowData.rank.ToString();
        name.text = rowData.name;
        // "#,0" groups thousands and drops decimals, so 1234567 becomes "$1,234,567" with the
        // current culture's separator.
        score.text = "$" + rowData.score.ToString("#,0");

        // Cached so that Show knows whether to run the flicker and sound.
        _isPlayerRow = rowData.is_player_row;
        if (rowData.is_player_row)
        {
            SetAsFocused();
        }
        else
        {
            SetAsNormal();
        }

        breakLine.gameObject.SetActive(rowData.is_break_row);

        // LeaderboardTableUI flips greyBG on each filled row, which gives alternating light grey
        // and white stripes.
        Color col = greyBG ? lightGrey : Color.white;
        bg.color = col;
    }

    public void Show(float delay = 0)
    {
        if (!_isActive) return;

        // setup start transforms for animation
        gameobject.SetActive(true);
        // Alpha is forced to 0 first, so the fade always starts from invisible, even on a repeat
        // Show.
        AnimationHandler.SetCanvasGroupAlpha(gameobject, 0);
        AnimationHandler.FadeCanvasGroup(gameobject, 1, 0.4f, delay);
        AnimationHandler.MoveFromX(gameobject.transform, -10, 0.4f, delay);

        // animate in active row
        if (_isPlayerRow)
        {
            AnimationHandler.FlickerFadeText(rank, 0.3f, 1f, 0.08f, 6, delay);
            AnimationHandler.FlickerFadeText(name, 0.3f, 1f, 0.08f, 6, delay);
            AnimationHandler.FlickerFadeText(score, 0.3f, 1f, 0.08f, 6, delay);
            // The tween's oncomplete plays the sound once `delay` seconds have passed, in step
            // with the start of the flicker.
            iTween.ScaleBy(gameobject, iTween.Hash("time", delay, "oncomplete", (Action<object>)((newMoveRate) =>
            {
                AudioController.instance.PlayAudio(SoundAudio.TIMELINE_SYMBOL_SMALL);
            })));
        }
    }

    public void Hide(float delay = 0)
    {
        // Deactivation happens before the active check, so Hide removes the row whether or not it
        // is active.
        gameobject.SetActive(false);

        if (!_isActive) return;
    }

    /// <summary>
    /// Only the flag is cleared; texts and colours keep their old values until the next Setup.
    /// </summary>
    public void Reset() { _isActive = false; }

	private void SetAsNormal()
	{
		rank.color = grey;
		name.color = Color.black;
		score.color = Color.black;
	}
	private void SetAsFocused()
	{
		rank.color = red;
		name.color = red;
		score.color = red;
	}
}
