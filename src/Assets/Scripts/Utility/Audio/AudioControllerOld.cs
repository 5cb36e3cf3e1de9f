/*
 * Keeps one shared audio component that plays named clips from per-category tables, with volume
 * tweens that fade music and menu audio. Awake sets the play flags and volumes, adds two
 * AudioSources, then builds six clip tables. Each table is a Hashtable keyed by consecutive
 * integers starting at 0. Each PlayAudio overload scans its table for the enum name, loads the
 * matching clip into its source and plays it. Fades go through iTween, and the fade-to-silence
 * paths stop the source in a completion callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AudioControllerOld : MonoBehaviour
{
   /// <summary>
   /// Cached result of the instance lookup.
   /// </summary>
   private static AudioControllerOld __instance;

   #region Constants

   /// <summary>
   /// Music is capped at a tenth of full volume while sounds may use the full range.
   /// </summary>
   private const float MAX_MUSIC_VOLUME = 0.1f;
   private const float MAX_SOUND_VOLUME = 1.0f;

   #endregion

   #region Private Variables

   /// <summary>
   /// Copied into clip entries when the tables are built, so later changes would not reach existing
   /// entries; the fade methods also check the music flag.
   /// </summary>
   private bool __musicPlay;
   private bool __soundPlay;

   private float __musicVolume;
   private float __soundVolume;

   private AudioSource __menuAudio;
   private AudioSource __musicAudio;

   /// <summary>
   /// Each table maps 0, 1, 2… to one clip entry, so Count is also the next free key.
   /// </summary>
   private Hashtable __menuAudioClips;
   private Hashtable __musicAudioClips;
   private Hashtable __townAudioClips;
   private Hashtable __factoryAudioClips;
   private Hashtable __characterAudioClips;
   private Hashtable __globeAudioClips;

   private List<Hashtable> __audioGroups;

   #endregion

   #region Mono Functions

   /// <summary>
   /// The flags and volumes must be set before the SetUp calls, because SetUpMenuAudioClips copies
   /// them into its entry; the menu clip therefore receives volume 0.1.
   /// </summary>
   void Awake()
   {
      Console.LogClass("AudioControllerOld");

      __musicPlay = true;
      __soundPlay = true;

      if(!Application.isEditor){
         __musicPlay = true;
         __soundPlay = true;
      }

      __musicVolume = AudioControllerOld.MAX_MUSIC_VOLUME;
      __soundVolume = AudioControllerOld.MAX_SOUND_VOLUME;

      // Two sources on this object: one for menu audio and one that the music fades act on.
      __menuAudio = gameObject.AddComponent<AudioSource>();
      __musicAudio = gameObject.AddComponent<AudioSource>();

      // Groups are added in menu, music, town, factory, character, globe order.
      __audioGroups = new List<Hashtable>();
      __audioGroups.Add( SetUpMenuAudioClips() );
      __audioGroups.Add( SetUpMusicAudioClips() );
      __audioGroups.Add( SetUpTownAudioClips() );
      __audioGroups.Add( SetUpFactoryAudioClips() );
      __audioGroups.Add( SetUpCharacterAudioClips() );
      __audioGroups.Add( SetUpGlobeAudioClips() );
   }

   #endregion

   #region Public Variables

   //INSTANCE
   //________________________________
   public static AudioControllerOld instance
   {
      // Searches the scene on first access and caches the result; if no such component exists, it
      // returns null and the search runs again on the next access.
      get{
         if(__instance == null)
            __instance = FindObjectOfType(typeof(AudioControllerOld)) as AudioControllerOld;

         return __instance;
      }
   }

   //MUSIC PLAY
   //________________________________
   public bool playMusic
   {
      get{ return __musicPlay; }
   }

   //SOUND PLAY
   //________________________________
   public bool playSound
   {
      get{ return __soundPlay; }
   }
   #endregion


   #region Public Functions

   #region Play

   /// <summary>
   /// Keys are read as 0..Count-1. Clip is reset to null after every miss, so it stays null when no
   /// entry matches, and an empty table plays nothing.
   /// </summary>
   public void PlayAudio(MenuAudio nameRef)
   {
      Console.LogMethod("PlayAudio", nameRef);

      MenuAudioClip clip = null;

      for(int i = 0; i < __menuAudioClips.Count; i++){

         clip = __menuAudioClips[i] as MenuAudioClip;

         if(clip.name == nameRef)
            break;
         clip = null;
      }

      if(clip != null){

         clip.source.clip = clip.clip;

         // A disabled entry still plays, but at volume 0.
         if(clip.play){
            clip.source.volume = clip.volume;
         }else{
            clip.source.volume = 0.0f;
         }

         clip.source.Play();

      }
   }

   /// <summary>
   /// Any menu audio still playing fades out over half a second while the music starts.
   /// </summary>
   public void PlayAudio(MusicAudio nameRef)
   {
      Console.LogMethod("PlayAudio", nameRef);

      if(__menuAudio.isPlaying)
         FadeOutMenu();

      MusicAudioClip clip = null;

      // Only this part is shown in Awake; SetUpMusicAudioClips adds no entries, so this loop does
      // not run and nothing plays.
      for(int i = 0; i < __musicAudioClips.Count; i++){

         clip = __musicAudioClips[i] as MusicAudioClip;

         if(clip.name == nameRef)
            break;
         clip = null;
      }

      if(clip != null){

         clip.source.clip = clip.clip;

         if(clip.play){
            clip.source.volume = clip.volume;
         }else{
            clip.source.volume = 0.0f;
         }

         clip.source.Play();

      }
   }

   public void PlayAudio(TownAudio nameRef)
   {
      Console.LogMethod("PlayAudio", nameRef);

      TownAudioClip clip = null;

      for(int i = 0; i < __townAudioClips.Count; i++){

         clip = __townAudioClips[i] as TownAudioClip;

         if(clip.name == nameRef)
            break;
         clip = null;
      }

      if(clip != null){

         clip.source.clip = clip.clip;

         if(clip.play){
            clip.source.volume = clip.volume;
         }else{
            clip.source.volume = 0.0f;
         }

         clip.source.Play();

      }
   }

   public void PlayAudio(FactoryAudio nameRef)
   {
      Console.LogMethod("PlayAudio", nameRef);

      FactoryAudioClip clip = null;

      for(int i = 0; i < __factoryAudioClips.Count; i++){

         clip = __factoryAudioClips[i] as FactoryAudioClip;

         if(clip.name == nameRef)
            break;
         clip = null;
      }

      if(clip != null){

         clip.source.clip = clip.clip;

         if(clip.play){
            clip.source.volume = clip.volume;
         }else{
            clip.source.volume = 0.0f;
         }

         clip.source.Play();

      }
   }

   public void PlayAudio(CharacterAudio nameRef)
   {
      Console.LogMethod("PlayAudio", nameRef);

      CharacterAudioClip clip = null;

      for(int i = 0; i < __characterAudioClips.Count; i++){

         clip = __characterAudioClips[i] as CharacterAudioClip;

         if(clip.name == nameRef)
            break;
         clip = null;
      }

      if(clip != null){

         clip.source.clip = clip.clip;

         if(clip.play){
            clip.source.volume = clip.volume;
         }else{
            clip.source.volume = 0.0f;
         }

         // PlayOneShot layers the clip over whatever the source is already playing, so repeated
         // character sounds overlap instead of restarting.
         clip.source.PlayOneShot( clip.source.clip, clip.source.volume);

      }
   }

   public void PlayAudio(GlobeAudio nameRef)
   {
      Console.LogMethod("PlayAudio", nameRef);

      GlobeAudioClip clip = null;

      for(int i = 0; i < __globeAudioClips.Count; i++){

         clip = __globeAudioClips[i] as GlobeAudioClip;

         if(clip.name == nameRef)
            break;
         clip = null;
      }

      if(clip != null){

         clip.source.clip = clip.clip;

         if(clip.play){
            clip.source.volume = clip.volume;
         }else{
            clip.source.volume = 0.0f;
         }

         clip.source.Play();

      }
   }

   #endregion

   #region Stop

   /// <summary>
   /// Stops at once with no fade, using the same index scan as PlayAudio.
   /// </summary>
   public void StopAudio(MusicAudio nameRef)
   {
      Console.LogMethod("StopAudio", nameRef);

      MusicAudioClip sound = null;

      for(int i = 0; i < __musicAudioClips.Count; i++){

         sound = __musicAudioClips[i] as MusicAudioClip;

         if(sound.name == nameRef)
            break;
         sound = null;
      }

      if(sound != null){

         Console.LogMethod("Sound ID", sound.name);

         sound.source.Stop();
      }
   }

   /// <summary>
   /// Tweens the music source to 0 over 0.5 seconds, then stops it through MusicFadedOut. Nothing
   /// happens when music play is off.
   /// </summary>
   public void FadeOutMusic()
   {
      if(__musicPlay){
         iTween.AudioTo( gameObject,
                         iTween.Hash("audiosource", __musicAudio,
                                    "volume", 0,
                                    "time", 0.5f,
                                    "delay", 0.0f,
                                    "oncomplete", (System.Action<object>)((newVal) => {
                                       MusicFadedOut();
                                    }))
         );

      }
   }

   /// <summary>
   /// Lowers music to 60% of the current music volume without stopping it: 0.1 × 0.6 = 0.06. It
   /// runs only when music play is on.
   /// </summary>
   public void FadeDownMusic()
   {
      if(__musicPlay){
         iTween.AudioTo( gameObject,
                         iTween.Hash("audiosource", __musicAudio,
                                    "volume", __musicVolume*0.6f,
                                    "time", 0.5f,
                                    "delay", 0.0f)
         );
      }
   }

   #endregion

   #endregion


   #region Private Functions

   /// <summary>
   /// Holds the one table with an entry: the birds ambience on the menu source, using the music
   /// flag and music volume rather than the sound ones.
   /// </summary>
   private Hashtable SetUpMenuAudioClips()
   {
      __menuAudioClips = new Hashtable();

      __menuAudioClips[__menuAudioClips.Count] = new MenuAudioClip(MenuAudio.BIRDS, "Audio/Town/Environment/town_ambience_fields",
         __menuAudio, __musicPlay, __musicVolume, true

         );

      return __menuAudioClips;
   }

   /// <summary>
   /// Left empty here, so music, town, factory, character and globe requests find no match.
   /// </summary>
   private Hashtable SetUpMusicAudioClips()
   {
      __musicAudioClips = new Hashtable();

      return __musicAudioClips;
   }

   private Hashtable SetUpTownAudioClips()
   {
      __townAudioClips = new Hashtable();

      return __townAudioClips;
   }

   private Hashtable SetUpFactoryAudioClips()
   {
      __factoryAudioClips = new Hashtable();

      return __factoryAudioClips;
   }

   private Hashtable SetUpCharacterAudioClips()
   {
      __characterAudioClips = new Hashtable();

      return __characterAudioClips;
   }

   private Hashtable SetUpGlobeAudioClips()
   {
      __globeAudioClips = new Hashtable();

      return __globeAudioClips;
   }

   /// <summary>
   /// Called when the fade-out tween finishes; it stops the music source instead of leaving it
   /// playing at volume 0.
   /// </summary>
   private void MusicFadedOut()
   {
      __musicAudio.Stop();
   }

   /// <summary>
   /// Same half-second fade to silence as FadeOutMusic, but applied to the menu source and with no
   /// play-flag check.
   /// </summary>
   private void FadeOutMenu()
   {
      iTween.AudioTo( gameObject,
                      iTween.Hash("audiosource", __menuAudio,
                                 "volume", 0,
                                 "time", 0.5f,
                                 "delay", 0.0f,
                                 "oncomplete", (System.Action<object>)((newVal) => {
                                    MenuFadedOut();
                                 }))
      );
   }

   /// <summary>
   /// Stops the menu source once its fade has reached 0.
   /// </summary>
   private void MenuFadedOut()
   {
      __menuAudio.Stop();
   }

   #endregion

}
