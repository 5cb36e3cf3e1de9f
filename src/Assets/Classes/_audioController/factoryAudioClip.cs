/*
 * Clip record named by a FactoryAudio value; the constructor stores the name, then passes path,
 * source, flags and volume to Init.
 */
using UnityEngine;

public sealed class FactoryAudioClip : AudioClipBase {
	// declare properties
    FactoryAudio
		__name;

    public FactoryAudioClip(
        FactoryAudio name,
		string filePath,
		AudioSource source,
		bool play,
		float volume,
		bool loop = false
	) {
		__name = name;
		Init(filePath, source, play, volume, loop);
	}

    public FactoryAudio name {
		get { return __name; }
    }
}
