/*
 * Loads an AudioClip from Resources by path, configures the given AudioSource with playOnAwake and
 * doppler off and the loop flag, and stores a play flag and volume. The three sealed subclasses
 * differ only in the enum type of their name, and each constructor calls Init.
 */
using UnityEngine;

public class AudioClipBase {
    private AudioClip __clip;
    private AudioSource __source;
    private bool __play;
    private float __volume;

	public AudioClipBase() {
	}

    /// <summary>
    /// Resources.Load returns null for a missing path, and the as cast gives null for a non-clip
    /// asset. The source must not be null. The clip is not assigned to the source, and play and
    /// volume are only stored for callers to read.
    /// </summary>
    public void Init(string filePath, AudioSource source, bool play, float volume, bool loop) {
        __clip = Resources.Load(filePath) as AudioClip;
        __source = source;
        __source.playOnAwake = false;
        __source.dopplerLevel = 0;
        __source.loop = loop;
        __play = play;
        __volume = volume;
    }

    //GETTERS/SETTERS
    public AudioClip clip {
        get {
            return __clip;
        }
    }

    public AudioSource source {
        get {
            return __source;
        }
    }

    public bool play {
        get {
            return __play;
        }
    }

    public float volume {
        get {
            return __volume;
        }
    }
}

public sealed class MusicAudioClip : AudioClipBase {
    private MusicAudio __name;

    /// <summary>
    /// loop defaults to false, so clips loop only when asked.
    /// </summary>
    public MusicAudioClip(MusicAudio name, string filePath, AudioSource source, bool play, float volume, bool loop = false) {
        __name = name;
        Init(filePath, source, play, volume, loop);
    }

    //GETTERS/SETTERS
    public MusicAudio name {
        get {
            return __name;
        }
    }
}

public sealed class SoundAudioClip : AudioClipBase {
    private SoundAudio __name;

    public SoundAudioClip(SoundAudio name, string filePath, AudioSource source, bool play, float volume, bool loop = false) {
        __name = name;
        Init(filePath, source, play, volume, loop);
    }

    //GETTERS/SETTERS
    public SoundAudio name {
        get {
            return __name;
        }
    }
}

public sealed class UIAudioClip : AudioClipBase {
    private UIAudio __name;

    public UIAudioClip(UIAudio name, string filePath, AudioSource source, bool play, float volume, bool loop = false) {
        __name = name;
        Init(filePath, source, play, volume, loop);
    }

    //GETTERS/SETTERS
    public UIAudio name {
        get {
            return __name;
        }
    }
}
