using UnityEngine;
using System.Collections;



public class AudioController : MonoBehaviour
{
	// static reference to singleton
	private static AudioController
		__instance;

	// declare constants
	private const float
		MAX_MUSIC_VOLUME = 1.0f,
		MAX_SOUND_VOLUME = 1.0f;

	// declare properties
	private bool
		__musicPlay,
		__soundPlay;

	private float
		__musicVolume,
		__soundVolume;

	// declare properties
	private AudioSource
		__musicAudioSource1,
		__musicAudioSource2,

        __soundAudioSource1,
        __soundAudioSource2,
        __soundAudioSource3,
        __soundAudioSource4,
        __soundAudioSource5,

        __uiAudioSource1,
        __uiAudioSource2;

	// init audio clips
	private Hashtable
		__musicAudioClips,
		__soundAudioClips,
        __uiAudioClips;

	// init current track
	private MusicAudioClip
		__previousMusicAudio,
		__currentMusicAudio;

	/// <summary>
	/// Awake()
	/// </summary>
	void Awake() {
		__musicPlay = true;
		__soundPlay = true;
		if(!Application.isEditor) {
			__musicPlay = true;
			__soundPlay = true;
		}

		__musicVolume = MAX_MUSIC_VOLUME;
		__soundVolume = MAX_SOUND_VOLUME;

		// add audio sources to game object
        __musicAudioSource1 = gameObject.AddComponent<AudioSource>();
        __musicAudioSource2 = gameObject.AddComponent<AudioSource>();

        __soundAudioSource1 = gameObject.AddComponent<AudioSource>();
        __soundAudioSource2 = gameObject.AddComponent<AudioSource>();
        __soundAudioSource3 = gameObject.AddComponent<AudioSource>();
        __soundAudioSource4 = gameObject.AddComponent<AudioSource>();
        __soundAudioSource5 = gameObject.AddComponent<AudioSource>();

        __uiAudioSource1 = gameObject.AddComponent<AudioSource>();
        __uiAudioSource2 = gameObject.AddComponent<AudioSource>();

		// set music audio clips
		SetUpMusicAudioClips();

		// set sound-fx audio clips
		SetUpSoundAudioClips();

		// set UI audio clips
		SetUpUIAudioClips();
	}

	/// <summary>
	/// Gets singleton instance
	/// </summary>
	public static AudioController instance {
		get {
			if(__instance == null) {
				__instance = FindObjectOfType(typeof(AudioController)) as AudioController;
			}
			return __instance;
		}
	}

	/// <summary>
	/// Plays audio clip reference
	/// </summary>
	/// <param name="nameRef">Name reference</param>
	public void PlayAudio(MusicAudio nameRef) {
		MusicAudioClip
			o = null;
		for(int
			i = 0;
			i < __musicAudioClips.Count;
			i++
		) {
			o = __musicAudioClips[i] as MusicAudioClip;
			if(o.name == nameRef) {
				break;
			}
			o = null;
		}
		if(o != null) {

			__previousMusicAudio = __currentMusicAudio;
			__currentMusicAudio = o;

			__currentMusicAudio.source.clip = __currentMusicAudio.clip;
			if(__currentMusicAudio.play) {
				__currentMusicAudio.source.volume = __currentMusicAudio.volume;
			} else {
				__currentMusicAudio.source.volume = 0;
			}


			if (__previousMusicAudio!=null && __previousMusicAudio.source != __currentMusicAudio.source && __previousMusicAudio.source.isPlaying)
			{
				float timeToFade  = 3.0f;
				float timeToDelay = timeToFade * 1;

				FadeOutMusic(timeToDelay);

				PlayMusic();

			}else{
				PlayMusic();
			}
		}
	}

	void PlayMusic()
	{
		__currentMusicAudio.source.Stop();
		__currentMusicAudio.source.Play();

		__currentMusicAudio.source.volume = 0;
        iTween.AudioTo(SceneLoader.instance.gameObject, iTween.Hash("audiosource", __currentMusicAudio.source,
                                                                    "volume", __currentMusicAudio.volume,
                                                                    "time", 3.0f,
                                                                    "easetype", "linear",
                                                                    "delay", .5f,
                                                                    "oncomplete", new System.Action<object>((object newVal)=>{return;})

          ));
	}



	/// <summary>
	/// Plays audio clip reference
	/// </summary>
	/// <param name="nameRef">Name reference</param>
	public void PlayAudio(SoundAudio nameRef) {
		SoundAudioClip
			o = null;
		for(int
			i = 0;
			i < __soundAudioClips.Count;
			i++
		) {
			o = __soundAudioClips[i] as SoundAudioClip;
			if(o.name == nameRef) {
				break;
			}
			o = null;
		}
		if(o != null) {
			o.source.clip = o.clip;
			if(o.play) {
				o.source.volume = o.volume;
			} else {
				o.source.volume = 0;
			}
			o.source.Play();
		}
	}

    public void PlayAudio(UIAudio nameRef) {
        UIAudioClip
            o = null;
        for (int
            i = 0;
            i < __uiAudioClips.Count;
            i++
        ) {
            o = __uiAudioClips[i] as UIAudioClip;
            if (o.name == nameRef) {
                break;
            }
            o = null;
        }
        if (o != null) {
            o.source.clip = o.clip;
            if (o.play) {
                o.source.volume = o.volume;
            } else {
                o.source.volume = 0;
            }
            o.source.Play();
        }
    }

    /// <summary>
    /// Stops audio clip reference
    /// </summary>
    /// <param name="nameRef">Name reference</param>
    public void StopAudio(MusicAudio nameRef) {
		MusicAudioClip
			o = null;
		for(int
			i = 0;
			i < __musicAudioClips.Count;
			i++
		) {
			o = __musicAudioClips[i] as MusicAudioClip;
			if(o.name == nameRef) {
				break;
			}
			o = null;
		}
		if(o != null) {
			o.source.Stop();
		}
	}

	public void FadeOutMusic(float fadeTime)
	{
        iTween.AudioTo(gameObject, iTween.Hash("audiosource", __previousMusicAudio.source,
                                               "volume", 0,
                                               "time", fadeTime,
                                               "easetype", "linear",
                                               "delay", 0.0f,
                                               "oncomplete", new System.Action<object>((object newVal)=>{MusicFadedOut(); return;})));
	}

	/// <summary>
	/// Sets up the music audio clips
	/// </summary>
	/// <returns>Returns the music audio clips hashtable</returns>
	Hashtable SetUpMusicAudioClips() {
		__musicAudioClips = new Hashtable();
		string
			s1 = "Audios/Music/";
		__musicAudioClips[__musicAudioClips.Count] = new MusicAudioClip(
			MusicAudio.MENU,
			s1 + "pad_menu",
			__musicAudioSource1,
			__musicPlay,
			__musicVolume * 1.0f,
			true
		);
		__musicAudioClips[__musicAudioClips.Count] = new MusicAudioClip(
			MusicAudio.GAME_LOOP,
			s1 + "pad_in_game_loop",
			__musicAudioSource2,
			__musicPlay,
			__musicVolume * 0.2f,
			true
		);
        __musicAudioClips[__musicAudioClips.Count] = new MusicAudioClip(
            MusicAudio.HIGH_VOLATILITY,
            s1 + "pad_high_volatility_loop",
            __musicAudioSource1,
            __musicPlay,
            __musicVolume * 0.35f,
            false
        );
        __musicAudioClips[__musicAudioClips.Count] = new MusicAudioClip(
            MusicAudio.RESULTS,
            s1 + "pad_results",
            __musicAudioSource1,
            __musicPlay,
            __musicVolume * 1.0f,
            false
        );
		__musicAudioClips[__musicAudioClips.Count] = new MusicAudioClip(
			MusicAudio.LEADERBOARD,
            s1 + "pad_leaderboard",
			__musicAudioSource1,
			__musicPlay,
            __musicVolume * 1.0f,
			false
		);

		return __musicAudioClips;
	}

	/// <summary>
	/// Sets up the sound-fx audio clips
	/// </summary>
	/// <returns>Returns the sound-fx audio clips hashtable</returns>
	Hashtable SetUpSoundAudioClips() {
		__soundAudioClips = new Hashtable();
		string
			s1 = "Audios/Sound/";
		__soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.BONUS_DOWN,
            s1 + SoundAudio.BONUS_DOWN.ToString().ToLower(),
			__soundAudioSource5,
			__soundPlay,
            __soundVolume * 0.4f,
            false
		);
		__soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.BONUS_FULL,
            s1 + SoundAudio.BONUS_FULL.ToString().ToLower(),
			__soundAudioSource5,
			__soundPlay,
            __soundVolume * 1.0f,
            false
		);
		__soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.BONUS_MODE,
            s1 + SoundAudio.BONUS_MODE.ToString().ToLower(),
			__soundAudioSource5,
			__soundPlay,
            __soundVolume * 1.0f,
            false
		);
		__soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.BONUS_UP,
            s1 + SoundAudio.BONUS_UP.ToString().ToLower(),
			__soundAudioSource5,
			__soundPlay,
            __soundVolume * 0.4f,
            false
		);
		__soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.CHALLENGE_CODE_RETURNED,
            s1 + SoundAudio.CHALLENGE_CODE_RETURNED.ToString().ToLower(),
			__soundAudioSource2,
			__soundPlay,
            __soundVolume * 1.0f,
            false
		);

		__soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.CHALLENGE_LOSS,
            s1 + SoundAudio.CHALLENGE_LOSS.ToString().ToLower(),
			__soundAudioSource5,
			__soundPlay,
            __soundVolume * 1.0f,
            false
		);
		__soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.CHALLENGE_START,
            s1 + SoundAudio.CHALLENGE_START.ToString().ToLower(),
			__soundAudioSource1,
			__soundPlay,
            __soundVolume * 1.0f,
            false
		);
		__soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.CHALLENGE_WIN,
            s1 + SoundAudio.CHALLENGE_WIN.ToString().ToLower(),
			__soundAudioSource5,
			__soundPlay,
            __soundVolume * 1.0f,
            false
		);
		__soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.ENDGAME_COUNTDOWN,
            s1 + SoundAudio.ENDGAME_COUNTDOWN.ToString().ToLower(),
			__soundAudioSource1,
			__soundPlay,
            __soundVolume * 1.0f,
            false
		);
		__soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.ENDGAME_WARNING,
            s1 + SoundAudio.ENDGAME_WARNING.ToString().ToLower(),
			__soundAudioSource3,
			__soundPlay,
            __soundVolume * 1.0f,
            false
		);
		__soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.EVENT_COMING_SOON,
            s1 + SoundAudio.EVENT_COMING_SOON.ToString().ToLower(),
			__soundAudioSource4,
			__soundPlay,
            __soundVolume * 1.0f,
            false
		);
        __soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.FLOW_EVENT_FLY_IN,
            s1 + SoundAudio.FLOW_EVENT_FLY_IN.ToString().ToLower(),
			__soundAudioSource2,
			__soundPlay,
            __soundVolume * 1.0f,
            false
		);
		__soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.FLOW_EVENT_FLY_OUT,
            s1 + SoundAudio.FLOW_EVENT_FLY_OUT.ToString().ToLower(),
			__soundAudioSource1,
			__soundPlay,
            __soundVolume * 1.0f,
            false
		);
		__soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.HIGH_VOLATILITY_PERIOD_WARNING_01,
            s1 + SoundAudio.HIGH_VOLATILITY_PERIOD_WARNING_01.ToString().ToLower(),
			__soundAudioSource1,
			__soundPlay,
            __soundVolume * 1.0f,
            false
		);
		__soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.HIGH_VOLATILITY_PERIOD_WARNING_02,
            s1 + SoundAudio.HIGH_VOLATILITY_PERIOD_WARNING_02.ToString().ToLower(),
			__soundAudioSource1,
			__soundPlay,
            __soundVolume * 1.0f,
            false
		);
		__soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.HIGH_VOLATILITY_PERIOD,
            s1 + SoundAudio.HIGH_VOLATILITY_PERIOD.ToString().ToLower(),
			__soundAudioSource1,
			__soundPlay,
            __soundVolume * 1.0f,
            false
		);
		__soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.INSIGHTS_VIEWED_COUNT_UP_END,
            s1 + SoundAudio.INSIGHTS_VIEWED_COUNT_UP_END.ToString().ToLower(),
			__soundAudioSource2,
			__soundPlay,
            __soundVolume * 1.0f,
            false
		);
		__soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.INSIGHTS_VIEWED_COUNT_UP,
            s1 + SoundAudio.INSIGHTS_VIEWED_COUNT_UP.ToString().ToLower(),
			__soundAudioSource3,
			__soundPlay,
            __soundVolume * 1.0f,
            false
		);
		__soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.MAP_SIDEBAR_ENTRY,
            s1 + SoundAudio.MAP_SIDEBAR_ENTRY.ToString().ToLower(),
			__soundAudioSource1,
			__soundPlay,
            __soundVolume * 1.0f,
            false
		);
		__soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.MAP_SONAR,
            s1 + SoundAudio.MAP_SONAR.ToString().ToLower(),
			__soundAudioSource2,
			__soundPlay,
            __soundVolume * 1.0f,
            false
		);
		__soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.MAP_TEXT_POPUP_01,
            s1 + SoundAudio.MAP_TEXT_POPUP_01.ToString().ToLower(),
			__soundAudioSource1,
			__soundPlay,
            __soundVolume * 1.0f,
            false
		);
		__soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.MAP_TEXT_POPUP_02,
            s1 + SoundAudio.MAP_TEXT_POPUP_02.ToString().ToLower(),
			__soundAudioSource1,
			__soundPlay,
            __soundVolume * 1.0f,
            false
		);
		__soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.MAP_TEXT_POPUP_03,
            s1 + SoundAudio.MAP_TEXT_POPUP_03.ToString().ToLower(),
			__soundAudioSource1,
			__soundPlay,
            __soundVolume * 1.0f,
            false
		);
		__soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.MAP_TRADE_BUTTON,
            s1 + SoundAudio.MAP_TRADE_BUTTON.ToString().ToLower(),
			__soundAudioSource1,
			__soundPlay,
            __soundVolume * 1.0f,
            false
		);
		__soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.MONEY_COUNT_DOWN,
            s1 + SoundAudio.MONEY_COUNT_DOWN.ToString().ToLower(),
			__soundAudioSource1,
			__soundPlay,
            __soundVolume * 1.0f,
            false
		);
		__soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.MONEY_COUNT_UP,
            s1 + SoundAudio.MONEY_COUNT_UP.ToString().ToLower(),
			__soundAudioSource5,
			__soundPlay,
            __soundVolume * 1.0f,
            false
		);
        __soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.NEGATIVE_MONEY_WARNING,
            s1 + SoundAudio.NEGATIVE_MONEY_WARNING.ToString().ToLower(),
			__soundAudioSource1,
			__soundPlay,
            __soundVolume * 1.0f,
            false
        );
        __soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.NEW_HIGHSCORE,
            s1 + SoundAudio.NEW_HIGHSCORE.ToString().ToLower(),
			__soundAudioSource3,
			__soundPlay,
            __soundVolume * 1.0f,
            false
        );
        __soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.REPLAY_BUTTON,
            s1 + SoundAudio.REPLAY_BUTTON.ToString().ToLower(),
			__soundAudioSource1,
			__soundPlay,
            __soundVolume * 1.0f,
            false
        );
        __soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
           SoundAudio.SELECT_VALUE_BUTTON,
           s1 + SoundAudio.SELECT_VALUE_BUTTON.ToString().ToLower(),
           __soundAudioSource1,
           __soundPlay,
           __soundVolume * 1.0f,
           false
       );
        __soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.SELL_LOSS_BIG,
            s1 + SoundAudio.SELL_LOSS_BIG.ToString().ToLower(),
			__soundAudioSource1,
			__soundPlay,
            __soundVolume * 1.0f,
            false
        );
        __soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.SELL_LOSS_BIGGEST,
            s1 + SoundAudio.SELL_LOSS_BIGGEST.ToString().ToLower(),
			__soundAudioSource1,
			__soundPlay,
            __soundVolume * 1.0f,
            false
        );
        __soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.SELL_LOSS_BUTTON,
            s1 + SoundAudio.SELL_LOSS_BUTTON.ToString().ToLower(),
			__soundAudioSource1,
			__soundPlay,
            __soundVolume * 1.0f,
            false
        );
        __soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.SELL_PROFIT_BIG,
            s1 + SoundAudio.SELL_PROFIT_BIG.ToString().ToLower(),
			__soundAudioSource1,
			__soundPlay,
            __soundVolume * 1.0f,
            false
        );
        __soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.SELL_PROFIT_BUTTON,
            s1 + SoundAudio.SELL_PROFIT_BUTTON.ToString().ToLower(),
			__soundAudioSource1,
			__soundPlay,
            __soundVolume * 1.0f,
            false
        );
        __soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.SKILLED_TRADE,
            s1 + SoundAudio.SKILLED_TRADE.ToString().ToLower(),
			__soundAudioSource1,
			__soundPlay,
            __soundVolume * 1.0f,
            false
        );
        __soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.TIME_EVENT_TRANSITION_IN,
            s1 + SoundAudio.TIME_EVENT_TRANSITION_IN.ToString().ToLower(),
			__soundAudioSource1,
			__soundPlay,
            __soundVolume * 1.0f,
            false
        );
        __soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.TIMELINE_CLEAR_POPUP,
            s1 + SoundAudio.TIMELINE_CLEAR_POPUP.ToString().ToLower(),
			__soundAudioSource1,
			__soundPlay,
            __soundVolume * 1.0f,
            false
        );
        __soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.TIMELINE_INSIGHT_ACTIVATED,
            s1 + SoundAudio.TIMELINE_INSIGHT_ACTIVATED.ToString().ToLower(),
			__soundAudioSource1,
			__soundPlay,
            __soundVolume * 0.6f,
            false
        );
        __soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.TIMELINE_INSIGHT_INFO_POPUP,
            s1 + SoundAudio.TIMELINE_INSIGHT_INFO_POPUP.ToString().ToLower(),
			__soundAudioSource1,
			__soundPlay,
            __soundVolume * 1.0f,
            false
        );
        __soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.TIMELINE_INSIGHT_POPUP_CONTINUE,
            s1 + SoundAudio.TIMELINE_INSIGHT_POPUP_CONTINUE.ToString().ToLower(),
			__soundAudioSource1,
			__soundPlay,
            __soundVolume * 1.0f,
            false
        );
        __soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.TIMELINE_NUMBER_POPUP_01,
            s1 + SoundAudio.TIMELINE_NUMBER_POPUP_01.ToString().ToLower(),
			__soundAudioSource4,
			__soundPlay,
            __soundVolume * 1.0f,
            false
        );
        __soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.TIMELINE_NUMBER_POPUP_02,
            s1 + SoundAudio.TIMELINE_NUMBER_POPUP_02.ToString().ToLower(),
			__soundAudioSource2,
			__soundPlay,
            __soundVolume * 1.0f,
            false
        );
        __soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.TIMELINE_SYMBOL_LARGE,
            s1 + SoundAudio.TIMELINE_SYMBOL_LARGE.ToString().ToLower(),
			__soundAudioSource1,
			__soundPlay,
            __soundVolume * 1.0f,
            false
        );
        __soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.TIMELINE_SYMBOL_SMALL,
			s1 + SoundAudio.TIMELINE_SYMBOL_SMALL.ToString().ToLower(),
			__soundAudioSource5,
			__soundPlay,
			__soundVolume * 1.0f,
			false
		);
		__soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.TRANSITION_RESULTS_PANEL_IN,
            s1 + SoundAudio.TRANSITION_RESULTS_PANEL_IN.ToString().ToLower(),
			__soundAudioSource1,
			__soundPlay,
			__soundVolume * 1.0f,
			false
		);

		return __soundAudioClips;
	}

    /// <summary>
    /// Sets up the UI audio clips
    /// </summary>
    /// <returns>Returns the UI audio clips hashtable</returns>
    Hashtable SetUpUIAudioClips()
    {
        __uiAudioClips = new Hashtable();
        string
            s1 = "Audios/UI/";
        __uiAudioClips[__uiAudioClips.Count] = new UIAudioClip(
            UIAudio.UI_CONTINUE_BUTTON,
            s1 + UIAudio.UI_CONTINUE_BUTTON.ToString().ToLower(),
            __uiAudioSource2,
            __soundPlay,
            __soundVolume * .1f,
            false
        );
        __uiAudioClips[__uiAudioClips.Count] = new UIAudioClip(
            UIAudio.UI_FALL_BUTTON,
            s1 + UIAudio.UI_FALL_BUTTON.ToString().ToLower(),
            __uiAudioSource1,
            __soundPlay,
            __soundVolume * .1f,
            false
        );
        __uiAudioClips[__uiAudioClips.Count] = new UIAudioClip(
            UIAudio.UI_RISE_BUTTON,
            s1 + UIAudio.UI_RISE_BUTTON.ToString().ToLower(),
            __uiAudioSource1,
            __soundPlay,
            __soundVolume * .1f,
            false
        );
        __uiAudioClips[__uiAudioClips.Count] = new UIAudioClip(
            UIAudio.UI_TIMELINE_SCROLL_TO_START,
            s1 + UIAudio.UI_TIMELINE_SCROLL_TO_START.ToString().ToLower(),
            __uiAudioSource1,
            __soundPlay,
            __soundVolume * .5f,
            false
        );
        __uiAudioClips[__uiAudioClips.Count] = new UIAudioClip(
            UIAudio.UI_TIMELINE_SCROLL,
            s1 + UIAudio.UI_TIMELINE_SCROLL.ToString().ToLower(),
            __uiAudioSource1,
            __soundPlay,
            __soundVolume * .5f,
            false
        );
        __uiAudioClips[__uiAudioClips.Count] = new UIAudioClip(
            UIAudio.UI_TRADE_VALUE_SELECT,
            s1 + UIAudio.UI_TRADE_VALUE_SELECT.ToString().ToLower(),
            __uiAudioSource1,
            __soundPlay,
            __soundVolume * .1f,
            false
        );

        return __uiAudioClips;
    }

	void MusicFadedOut()
	{
		__previousMusicAudio.source.Stop();
	}
}
