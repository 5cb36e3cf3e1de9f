/*
 * Clip record named by a GlobeAudio value; the constructor stores the name, then passes path,
 * source, flags and volume to Init.
 */
using UnityEngine;

public sealed class GlobeAudioClip : AudioClipBase {
	// declare properties
    GlobeAudio
		__name;

    public GlobeAudioClip(
        GlobeAudio name,
		string filePath,
		AudioSource source,
		bool play,
		float volume,
		bool loop = false
	) {
		__name = name;
		Init(filePath, source, play, volume, loop);
	}

    public GlobeAudio name {
		get { return __name; }
    }
}
