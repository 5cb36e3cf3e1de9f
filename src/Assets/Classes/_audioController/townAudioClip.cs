/*
 * Clip record named by a TownAudio value; the constructor stores the name, then passes path,
 * source, flags and volume to Init.
 */
using UnityEngine;

public sealed class TownAudioClip : AudioClipBase {
	// declare properties
    TownAudio
		__name;

    public TownAudioClip(
        TownAudio name,
		string filePath,
		AudioSource source,
		bool play,
		float volume,
		bool loop = false
	) {
		__name = name;
		Init(filePath, source, play, volume, loop);
	}

    public TownAudio name {
		get { return __name; }
    }
}
