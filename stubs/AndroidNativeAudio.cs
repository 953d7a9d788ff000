// Stand-in for the native audio plug-in's static class (makePool, load, play, releasePool). The phone's sound
// pool is not here: it hands out a sound id for each file it loads, refuses to play an id it never loaded
// (answering 0), and keeps what it was asked to play, file and volume.
using System.Collections.Generic;

public static class AndroidNativeAudio {
	public static List<string> loaded = new List<string>();
	public static List<(string file, float volume)> played = new List<(string file, float volume)>();

	public static void makePool(int maxStreams) {
		loaded.Clear();
	}

	public static int load(string audioFile) {
		loaded.Add(audioFile);
		return loaded.Count;
	}

	/// <summary>Answers a stream id, or 0 for a sound id that was never loaded.</summary>
	public static int play(int fileID, float leftVolume, float rightVolume, int priority, int loop, float rate) {
		if (fileID < 1 || fileID > loaded.Count) return 0;
		played.Add((loaded[fileID - 1], leftVolume));
		return played.Count;
	}

	public static void releasePool() {
		loaded.Clear();
	}
}
