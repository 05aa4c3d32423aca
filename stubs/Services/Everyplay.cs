// Stand-in for the Everyplay gameplay-recording SDK: keeps the recording state (recording,
// paused, whether a recording was made, the thumbnail target texture) and counts the calls, for a
// host or test to read. Nothing is captured.
using UnityEngine;

public static class Everyplay
{
	static bool recording;

	/// <summary>True while a recording is paused.</summary>
	public static bool Paused { get; private set; }

	/// <summary>Number of recordings started.</summary>
	public static int RecordingsStarted { get; private set; }

	/// <summary>Number of recordings finished by StopRecording.</summary>
	public static int RecordingsStopped { get; private set; }

	/// <summary>Number of PlayLastRecording calls that had a finished recording to play.</summary>
	public static int Playbacks { get; private set; }

	/// <summary>The texture given to SetThumbnailTargetTexture, or null.</summary>
	public static Texture2D ThumbnailTargetTexture { get; private set; }

	public static bool IsRecording() => recording;

	public static void StartRecording()
	{
		if (recording)
			return;
		recording = true;
		Paused = false;
		RecordingsStarted++;
	}

	public static void StopRecording()
	{
		if (!recording)
			return;
		recording = false;
		Paused = false;
		RecordingsStopped++;
	}

	public static void PauseRecording()
	{
		if (recording)
			Paused = true;
	}

	public static void ResumeRecording()
	{
		if (recording)
			Paused = false;
	}

	public static void PlayLastRecording()
	{
		if (RecordingsStopped > 0)
			Playbacks++;
	}

	public static void SetThumbnailTargetTexture(Texture2D texture)
	{
		ThumbnailTargetTexture = texture;
	}

	internal static void ResetStandIn()
	{
		recording = false;
		Paused = false;
		RecordingsStarted = 0;
		RecordingsStopped = 0;
		Playbacks = 0;
		ThumbnailTargetTexture = null;
	}
}
