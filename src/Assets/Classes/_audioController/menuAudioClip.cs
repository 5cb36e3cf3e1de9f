/*
 * Clip record named by a MenuAudio value; the constructor stores the name, then passes path,
 * source, flags and volume to Init.
 */
using UnityEngine;

public sealed class MenuAudioClip : AudioClipBase {
	// declare properties
    MenuAudio
		__name;

	public MenuAudioClip(
        MenuAudio name,
		string filePath,
		AudioSource source,
		bool play,
		float volume,
		bool loop = false
	) {
		__name = name;
		Init(filePath, source, play, volume, loop);
	}

    public MenuAudio name {
		get { return __name; }
    }
}
