/*
 * Clip record named by a CharacterAudio value; the constructor stores the name, then passes path,
 * source, flags and volume to Init.
 */
using UnityEngine;

public sealed class CharacterAudioClip : AudioClipBase {
	// declare properties
    CharacterAudio
		__name;

    public CharacterAudioClip(
        CharacterAudio name,
		string filePath,
		AudioSource source,
		bool play,
		float volume,
		bool loop = false
	) {
		__name = name;
		Init(filePath, source, play, volume, loop);
	}

    public CharacterAudio name {
		get { return __name; }
    }
}
