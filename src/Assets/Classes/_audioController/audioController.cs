/*
 * Plays the game's music, sound effects and UI sounds from fixed tables of clip records, each
 * bound to one of nine AudioSource components added to this GameObject. Awake creates the sources
 * first and then builds three Hashtables keyed by the integers 0 to n-1 in insertion order, so
 * each PlayAudio overload finds a record by scanning those indices and comparing enum names. Sound
 * and UI playback assigns the clip to its source and restarts it. Music playback tracks the
 * current and previous records, fading the previous source out over three seconds with iTween
 * while the new track fades in from silence.
 */
using UnityEngine;
using System.Collections;



/// <summary>
/// Records that share an AudioSource cannot sound together: playing one reassigns that source's
/// clip and restarts it, which cuts off the other.
/// </summary>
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

	/// <summary>
	/// Base volumes captured into each record at setup; a record's stored volume is this value
	/// times its own factor, e.g. 1.0 * 0.2 = 0.2 for GAME_LOOP.
	/// </summary>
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
		// Both flags end up true whether or not the game runs in the editor; every record copies
		// one of them at setup, so they must be set before the SetUp calls below.
		__musicPlay = true;
		__soundPlay = true;
		if(!Application.isEditor) {
			__musicPlay = true;
			__soundPlay = true;
		}

		// Volumes must also be set before setup, since each record keeps a product computed once
		// rather than reading these fields later.
		__musicVolume = MAX_MUSIC_VOLUME;
		__soundVolume = MAX_SOUND_VOLUME;

		// add audio sources to game object
        __musicAudioSource1 = gameObject.AddComponent<AudioSource>();
        // All nine sources are created before the SetUp calls, because each record keeps a
        // reference to the source it is given; two music sources let one track fade out while
        // another fades in.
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
		// Lazy lookup on first access, cached afterwards; returns null if no AudioController
		// exists in the loaded scenes. Awake does not assign __instance.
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
		// Linear scan over keys 0..Count-1, matching how the SetUp methods insert; o is reset to
		// null after each miss so an unknown name leaves it null and nothing plays.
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

			// Previous is recorded before current changes so the fade-out below and MusicFadedOut
			// can still reach the old source.
			__previousMusicAudio = __currentMusicAudio;
			__currentMusicAudio = o;

			// The clip is assigned to the record's shared source on every call; PlayMusic then
			// restarts that source from the beginning.
			__currentMusicAudio.source.clip = __currentMusicAudio.clip;
			if(__currentMusicAudio.play) {
				__currentMusicAudio.source.volume = __currentMusicAudio.volume;
			} else {
				__currentMusicAudio.source.volume = 0;
			}


			// Crossfade only when the old track is still playing on the other source. Example:
			// MENU (source 1) to GAME_LOOP (source 2) fades source 1 out while source 2 fades in;
			// MENU to RESULTS share source 1, so PlayMusic's Stop cuts MENU at once and RESULTS
			// fades in alone.
			if (__previousMusicAudio!=null && __previousMusicAudio.source != __currentMusicAudio.source && __previousMusicAudio.source.isPlaying)
			{
				float timeToFade  = 3.0f;
				// The 3-second value is passed as the fade-out duration, matching the 3-second
				// fade-in in PlayMusic.
				float timeToDelay = timeToFade * 1;

				FadeOutMusic(timeToDelay);

				// Fade-in starts alongside the fade-out: the old source falls from 0 to 3 s while
				// the new one rises from 0.5 to 3.5 s.
				PlayMusic();

			}else{
				PlayMusic();
			}
		}
	}

	/// <summary>
	/// Restarts the current source from the beginning, even when the same clip was already playing,
	/// then ramps it from 0 to the record's volume with a 0.5 s delay and a linear 3 s tween. The
	/// tween runs on the SceneLoader singleton's GameObject and its completion callback does
	/// nothing.
	/// </summary>
	void PlayMusic()
	{
		__currentMusicAudio.source.Stop();
		__currentMusicAudio.source.Play();

		// Volume is zeroed after Play so the tween starts from silence; during the 0.5 s delay the
		// track plays silently.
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
		// Same lookup as the music overload. Sound effects have no fade and no previous/current
		// tracking: the source gets the clip and is restarted, and a record whose play flag is
		// false plays at volume 0.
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
			// The clip is reassigned on every call because several records share each source.
			o.source.clip = o.clip;
			if(o.play) {
				o.source.volume = o.volume;
			} else {
				o.source.volume = 0;
			}
			o.source.Play();
		}
	}

    /// <summary>
    /// Same as the sound overload but over the UI table; UI records take the sound play flag and
    /// sound volume.
    /// </summary>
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
		// Stops the record's source rather than the clip, so whatever that source currently holds
		// stops, including another music record sharing it. An unknown name does nothing.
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

	/// <summary>
	/// Tweens the previous record's source to volume 0 linearly over fadeTime with no delay, then
	/// MusicFadedOut stops it. Requires __previousMusicAudio to be set, as PlayAudio ensures before
	/// calling.
	/// </summary>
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
		// Keys are the current Count, so entries get 0, 1, 2 and so on in order; the lookup loops
		// depend on this.
		__musicAudioClips = new Hashtable();
		string
			folder = "Audios/Music/";
		// Record arguments: name, resource path, source, play flag, volume (base times a factor)
		// and loop. MENU and GAME_LOOP loop; the other music records play once.
		__musicAudioClips[__musicAudioClips.Count] = new MusicAudioClip(
			MusicAudio.MENU,
			folder + "pad_menu",
			__musicAudioSource1,
			__musicPlay,
			__musicVolume * 1.0f,
			true
		);
		// GAME_LOOP is the only music record on the second source, so crossfades happen only when
		// switching to or from it.
		__musicAudioClips[__musicAudioClips.Count] = new MusicAudioClip(
			MusicAudio.GAME_LOOP,
			folder + "pad_in_game_loop",
			__musicAudioSource2,
			__musicPlay,
			__musicVolume * 0.2f,
			true
		);
        // HIGH_VOLATILITY shares source 1 with MENU, RESULTS and LEADERBOARD, so switching among
        // these restarts that one source without a crossfade.
        __musicAudioClips[__musicAudioClips.Count] = new MusicAudioClip(
            MusicAudio.HIGH_VOLATILITY,
            folder + "pad_high_volatility_loop",
            __musicAudioSource1,
            __musicPlay,
            __musicVolume * 0.35f,
            false
        );
        __musicAudioClips[__musicAudioClips.Count] = new MusicAudioClip(
            MusicAudio.RESULTS,
            folder + "pad_results",
            __musicAudioSource1,
            __musicPlay,
            __musicVolume * 1.0f,
            false
        );
		__musicAudioClips[__musicAudioClips.Count] = new MusicAudioClip(
			MusicAudio.LEADERBOARD,
            folder + "pad_leaderboard",
			__musicAudioSource1,
			__musicPlay,
            __musicVolume * 1.0f,
			false
		);

		// Awake ignores this return value and relies on the field assignment.
		return __musicAudioClips;
	}

	/// <summary>
	/// Sets up the sound-fx audio clips
	/// </summary>
	/// <returns>Returns the sound-fx audio clips hashtable</returns>
	Hashtable SetUpSoundAudioClips() {
		// Sound paths are the folder plus the lower-cased enum name, e.g. BONUS_DOWN gives
		// Audios/Sound/bonus_down. Entries are spread over five sources, and those on the same
		// source interrupt each other.
		__soundAudioClips = new Hashtable();
		string
			folder = "Audios/Sound/";
		// BONUS_DOWN and BONUS_UP play at 0.4 of the base sound volume; the other effects use 1.0
		// except one at 0.6.
		__soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.BONUS_DOWN,
            folder + SoundAudio.BONUS_DOWN.ToString().ToLower(),
			__soundAudioSource5,
			__soundPlay,
            __soundVolume * 0.4f,
            false
		);
		__soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.BONUS_FULL,
            folder + SoundAudio.BONUS_FULL.ToString().ToLower(),
			__soundAudioSource5,
			__soundPlay,
            __soundVolume * 1.0f,
            false
		);
		__soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.BONUS_MODE,
            folder + SoundAudio.BONUS_MODE.ToString().ToLower(),
			__soundAudioSource5,
			__soundPlay,
            __soundVolume * 1.0f,
            false
		);
		__soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.BONUS_UP,
            folder + SoundAudio.BONUS_UP.ToString().ToLower(),
			__soundAudioSource5,
			__soundPlay,
            __soundVolume * 0.4f,
            false
		);
		__soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.CHALLENGE_CODE_RETURNED,
            folder + SoundAudio.CHALLENGE_CODE_RETURNED.ToString().ToLower(),
			__soundAudioSource2,
			__soundPlay,
            __soundVolume * 1.0f,
            false
		);

		__soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.CHALLENGE_LOSS,
            folder + SoundAudio.CHALLENGE_LOSS.ToString().ToLower(),
			__soundAudioSource5,
			__soundPlay,
            __soundVolume * 1.0f,
            false
		);
		__soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.CHALLENGE_START,
            folder + SoundAudio.CHALLENGE_START.ToString().ToLower(),
			__soundAudioSource1,
			__soundPlay,
            __soundVolume * 1.0f,
            false
		);
		__soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.CHALLENGE_WIN,
            folder + SoundAudio.CHALLENGE_WIN.ToString().ToLower(),
			__soundAudioSource5,
			__soundPlay,
            __soundVolume * 1.0f,
            false
		);
		__soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.ENDGAME_COUNTDOWN,
            folder + SoundAudio.ENDGAME_COUNTDOWN.ToString().ToLower(),
			__soundAudioSource1,
			__soundPlay,
            __soundVolume * 1.0f,
            false
		);
		__soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.ENDGAME_WARNING,
            folder + SoundAudio.ENDGAME_WARNING.ToString().ToLower(),
			__soundAudioSource3,
			__soundPlay,
            __soundVolume * 1.0f,
            false
		);
		__soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.EVENT_COMING_SOON,
            folder + SoundAudio.EVENT_COMING_SOON.ToString().ToLower(),
			__soundAudioSource4,
			__soundPlay,
            __soundVolume * 1.0f,
            false
		);
        __soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.FLOW_EVENT_FLY_IN,
            folder + SoundAudio.FLOW_EVENT_FLY_IN.ToString().ToLower(),
			__soundAudioSource2,
			__soundPlay,
            __soundVolume * 1.0f,
            false
		);
		__soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.FLOW_EVENT_FLY_OUT,
            folder + SoundAudio.FLOW_EVENT_FLY_OUT.ToString().ToLower(),
			__soundAudioSource1,
			__soundPlay,
            __soundVolume * 1.0f,
            false
		);
		__soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.HIGH_VOLATILITY_PERIOD_WARNING_01,
            folder + SoundAudio.HIGH_VOLATILITY_PERIOD_WARNING_01.ToString().ToLower(),
			__soundAudioSource1,
			__soundPlay,
            __soundVolume * 1.0f,
            false
		);
		__soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.HIGH_VOLATILITY_PERIOD_WARNING_02,
            folder + SoundAudio.HIGH_VOLATILITY_PERIOD_WARNING_02.ToString().ToLower(),
			__soundAudioSource1,
			__soundPlay,
            __soundVolume * 1.0f,
            false
		);
		__soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.HIGH_VOLATILITY_PERIOD,
            folder + SoundAudio.HIGH_VOLATILITY_PERIOD.ToString().ToLower(),
			__soundAudioSource1,
			__soundPlay,
            __soundVolume * 1.0f,
            false
		);
		__soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.INSIGHTS_VIEWED_COUNT_UP_END,
            folder + SoundAudio.INSIGHTS_VIEWED_COUNT_UP_END.ToString().ToLower(),
			__soundAudioSource2,
			__soundPlay,
            __soundVolume * 1.0f,
            false
		);
		__soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.INSIGHTS_VIEWED_COUNT_UP,
            folder + SoundAudio.INSIGHTS_VIEWED_COUNT_UP.ToString().ToLower(),
			__soundAudioSource3,
			__soundPlay,
            __soundVolume * 1.0f,
            false
		);
		__soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.MAP_SIDEBAR_ENTRY,
            folder + SoundAudio.MAP_SIDEBAR_ENTRY.ToString().ToLower(),
			__soundAudioSource1,
			__soundPlay,
            __soundVolume * 1.0f,
            false
		);
		__soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.MAP_SONAR,
            folder + SoundAudio.MAP_SONAR.ToString().ToLower(),
			__soundAudioSource2,
			__soundPlay,
            __soundVolume * 1.0f,
            false
		);
		__soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.MAP_TEXT_POPUP_01,
            folder + SoundAudio.MAP_TEXT_POPUP_01.ToString().ToLower(),
			__soundAudioSource1,
			__soundPlay,
            __soundVolume * 1.0f,
            false
		);
		__soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.MAP_TEXT_POPUP_02,
            folder + SoundAudio.MAP_TEXT_POPUP_02.ToString().ToLower(),
			__soundAudioSource1,
			__soundPlay,
            __soundVolume * 1.0f,
            false
		);
		__soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.MAP_TEXT_POPUP_03,
            folder + SoundAudio.MAP_TEXT_POPUP_03.ToString().ToLower(),
			__soundAudioSource1,
			__soundPlay,
            __soundVolume * 1.0f,
            false
		);
		__soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.MAP_TRADE_BUTTON,
            folder + SoundAudio.MAP_TRADE_BUTTON.ToString().ToLower(),
			__soundAudioSource1,
			__soundPlay,
            __soundVolume * 1.0f,
            false
		);
		__soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.MONEY_COUNT_DOWN,
            folder + SoundAudio.MONEY_COUNT_DOWN.ToString().ToLower(),
			__soundAudioSource1,
			__soundPlay,
            __soundVolume * 1.0f,
            false
		);
		__soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.MONEY_COUNT_UP,
            folder + SoundAudio.MONEY_COUNT_UP.ToString().ToLower(),
			__soundAudioSource5,
			__soundPlay,
            __soundVolume * 1.0f,
            false
		);
        __soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.NEGATIVE_MONEY_WARNING,
            folder + SoundAudio.NEGATIVE_MONEY_WARNING.ToString().ToLower(),
			__soundAudioSource1,
			__soundPlay,
            __soundVolume * 1.0f,
            false
        );
        __soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.NEW_HIGHSCORE,
            folder + SoundAudio.NEW_HIGHSCORE.ToString().ToLower(),
			__soundAudioSource3,
			__soundPlay,
            __soundVolume * 1.0f,
            false
        );
        __soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.REPLAY_BUTTON,
            folder + SoundAudio.REPLAY_BUTTON.ToString().ToLower(),
			__soundAudioSource1,
			__soundPlay,
            __soundVolume * 1.0f,
            false
        );
        __soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
           SoundAudio.SELECT_VALUE_BUTTON,
           folder + SoundAudio.SELECT_VALUE_BUTTON.ToString().ToLower(),
           __soundAudioSource1,
           __soundPlay,
           __soundVolume * 1.0f,
           false
       );
        __soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.SELL_LOSS_BIG,
            folder + SoundAudio.SELL_LOSS_BIG.ToString().ToLower(),
			__soundAudioSource1,
			__soundPlay,
            __soundVolume * 1.0f,
            false
        );
        __soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.SELL_LOSS_BIGGEST,
            folder + SoundAudio.SELL_LOSS_BIGGEST.ToString().ToLower(),
			__soundAudioSource1,
			__soundPlay,
            __soundVolume * 1.0f,
            false
        );
        __soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.SELL_LOSS_BUTTON,
            folder + SoundAudio.SELL_LOSS_BUTTON.ToString().ToLower(),
			__soundAudioSource1,
			__soundPlay,
            __soundVolume * 1.0f,
            false
        );
        __soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.SELL_PROFIT_BIG,
            folder + SoundAudio.SELL_PROFIT_BIG.ToString().ToLower(),
			__soundAudioSource1,
			__soundPlay,
            __soundVolume * 1.0f,
            false
        );
        __soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.SELL_PROFIT_BUTTON,
            folder + SoundAudio.SELL_PROFIT_BUTTON.ToString().ToLower(),
			__soundAudioSource1,
			__soundPlay,
            __soundVolume * 1.0f,
            false
        );
        __soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.SKILLED_TRADE,
            folder + SoundAudio.SKILLED_TRADE.ToString().ToLower(),
			__soundAudioSource1,
			__soundPlay,
            __soundVolume * 1.0f,
            false
        );
        __soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.TIME_EVENT_TRANSITION_IN,
            folder + SoundAudio.TIME_EVENT_TRANSITION_IN.ToString().ToLower(),
			__soundAudioSource1,
			__soundPlay,
            __soundVolume * 1.0f,
            false
        );
        __soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.TIMELINE_CLEAR_POPUP,
            folder + SoundAudio.TIMELINE_CLEAR_POPUP.ToString().ToLower(),
			__soundAudioSource1,
			__soundPlay,
            __soundVolume * 1.0f,
            false
        );
        // TIMELINE_INSIGHT_ACTIVATED is the one effect at 0.6 of base volume.
        __soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.TIMELINE_INSIGHT_ACTIVATED,
            folder + SoundAudio.TIMELINE_INSIGHT_ACTIVATED.ToString().ToLower(),
			__soundAudioSource1,
			__soundPlay,
            __soundVolume * 0.6f,
            false
        );
        __soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.TIMELINE_INSIGHT_INFO_POPUP,
            folder + SoundAudio.TIMELINE_INSIGHT_INFO_POPUP.ToString().ToLower(),
			__soundAudioSource1,
			__soundPlay,
            __soundVolume * 1.0f,
            false
        );
        __soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.TIMELINE_INSIGHT_POPUP_CONTINUE,
            folder + SoundAudio.TIMELINE_INSIGHT_POPUP_CONTINUE.ToString().ToLower(),
			__soundAudioSource1,
			__soundPlay,
            __soundVolume * 1.0f,
            false
        );
        __soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.TIMELINE_NUMBER_POPUP_01,
            folder + SoundAudio.TIMELINE_NUMBER_POPUP_01.ToString().ToLower(),
			__soundAudioSource4,
			__soundPlay,
            __soundVolume * 1.0f,
            false
        );
        __soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.TIMELINE_NUMBER_POPUP_02,
            folder + SoundAudio.TIMELINE_NUMBER_POPUP_02.ToString().ToLower(),
			__soundAudioSource2,
			__soundPlay,
            __soundVolume * 1.0f,
            false
        );
        __soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.TIMELINE_SYMBOL_LARGE,
            folder + SoundAudio.TIMELINE_SYMBOL_LARGE.ToString().ToLower(),
			__soundAudioSource1,
			__soundPlay,
            __soundVolume * 1.0f,
            false
        );
        __soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.TIMELINE_SYMBOL_SMALL,
			folder + SoundAudio.TIMELINE_SYMBOL_SMALL.ToString().ToLower(),
			__soundAudioSource5,
			__soundPlay,
			__soundVolume * 1.0f,
			false
		);
		__soundAudioClips[__soundAudioClips.Count] = new SoundAudioClip(
			SoundAudio.TRANSITION_RESULTS_PANEL_IN,
            folder + SoundAudio.TRANSITION_RESULTS_PANEL_IN.ToString().ToLower(),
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
        // UI records use the sound play flag and sound volume, not separate UI settings; paths
        // follow the same lower-cased enum pattern under Audios/UI/.
        __uiAudioClips = new Hashtable();
        string
            folder = "Audios/UI/";
        // Only UI_CONTINUE_BUTTON uses the second UI source, so it does not cut off the other UI
        // sounds, which all share the first. Its volume is 1.0 * .1 = 0.1.
        __uiAudioClips[__uiAudioClips.Count] = new UIAudioClip(
            UIAudio.UI_CONTINUE_BUTTON,
            folder + UIAudio.UI_CONTINUE_BUTTON.ToString().ToLower(),
            __uiAudioSource2,
            __soundPlay,
            __soundVolume * .1f,
            false
        );
        __uiAudioClips[__uiAudioClips.Count] = new UIAudioClip(
            UIAudio.UI_FALL_BUTTON,
            folder + UIAudio.UI_FALL_BUTTON.ToString().ToLower(),
            __uiAudioSource1,
            __soundPlay,
            __soundVolume * .1f,
            false
        );
        __uiAudioClips[__uiAudioClips.Count] = new UIAudioClip(
            UIAudio.UI_RISE_BUTTON,
            folder + UIAudio.UI_RISE_BUTTON.ToString().ToLower(),
            __uiAudioSource1,
            __soundPlay,
            __soundVolume * .1f,
            false
        );
        // The two timeline scroll sounds use .5 of base volume; the button and select sounds use
        // .1.
        __uiAudioClips[__uiAudioClips.Count] = new UIAudioClip(
            UIAudio.UI_TIMELINE_SCROLL_TO_START,
            folder + UIAudio.UI_TIMELINE_SCROLL_TO_START.ToString().ToLower(),
            __uiAudioSource1,
            __soundPlay,
            __soundVolume * .5f,
            false
        );
        __uiAudioClips[__uiAudioClips.Count] = new UIAudioClip(
            UIAudio.UI_TIMELINE_SCROLL,
            folder + UIAudio.UI_TIMELINE_SCROLL.ToString().ToLower(),
            __uiAudioSource1,
            __soundPlay,
            __soundVolume * .5f,
            false
        );
        __uiAudioClips[__uiAudioClips.Count] = new UIAudioClip(
            UIAudio.UI_TRADE_VALUE_SELECT,
            folder + UIAudio.UI_TRADE_VALUE_SELECT.ToString().ToLower(),
            __uiAudioSource1,
            __soundPlay,
            __soundVolume * .1f,
            false
        );

        return __uiAudioClips;
    }

	/// <summary>
	/// Fade-out completion callback; it reads __previousMusicAudio when the tween ends, so it stops
	/// whichever record is previous at that moment, which a PlayAudio call during the fade will
	/// have changed.
	/// </summary>
	void MusicFadedOut()
	{
		__previousMusicAudio.source.Stop();
	}
}
