// Stand-in for the sound manager add-on (SoundManager): no audio device here, so it keeps what
// plays: the current music connection, the effects started with their volume, and the two volumes.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum SoundDuckingSetting { DoNotDuck, OnlyDuckMusic, DuckAll }

public static class SoundManager
{
    public static float VolumeSFX = 1, VolumeMusic = 1;
    public static string CurrentMusic;
    /// <summary>Names of the effects started since the last StopSFX, in order.</summary>
    public static readonly List<string> PlayingSFX = new List<string>();

    public static AudioClip Load(string name) => new AudioClip { name = name };
    public static void PlaySFX(string clipName, bool looping = false, float delay = 0f, float volume = float.MaxValue, float pitch = float.MaxValue,
        Vector3 location = default(Vector3), Action<AudioClip> runOnEndFunction = null, SoundDuckingSetting duckingSetting = SoundDuckingSetting.DoNotDuck,
        float duckVolume = 0f, float duckPitch = 1f) => PlayingSFX.Add(clipName);
    public static void PlaySFX(AudioClip clip, bool looping = false, float delay = 0f, float volume = float.MaxValue, float pitch = float.MaxValue,
        Vector3 location = default(Vector3), Action<AudioClip> runOnEndFunction = null, SoundDuckingSetting duckingSetting = SoundDuckingSetting.DoNotDuck,
        float duckVolume = 0f, float duckPitch = 1f) => PlayingSFX.Add(clip.name);
    public static void PlayCappedSFX(string clipName, string cappedID, float volume = float.MaxValue, float pitch = float.MaxValue, Vector3 location = default(Vector3)) => PlayCapped(clipName, cappedID);
    public static void PlayCappedSFX(AudioClip clip, string cappedID, float volume = float.MaxValue, float pitch = float.MaxValue, Vector3 location = default(Vector3)) => PlayCapped(clip.name, cappedID);
    static readonly Dictionary<string, int> cappedAt = new Dictionary<string, int>();
    /// <summary>An effect under a cap plays at most once a frame.</summary>
    static void PlayCapped(string name, string cappedID)
    {
        if (cappedAt.TryGetValue(cappedID, out int frame) && frame == Time.frameCount) return;
        cappedAt[cappedID] = Time.frameCount;
        PlayingSFX.Add(name);
    }
    public static void PlayConnection(string connectionName) => CurrentMusic = connectionName;
    public static void StopMusic() => CurrentMusic = null;
    public static void StopSFX() => PlayingSFX.Clear();
    public static void SetVolumeSFX(float volume) => VolumeSFX = Mathf.Clamp01(volume);
    public static void SetVolumeMusic(float volume) => VolumeMusic = Mathf.Clamp01(volume);
}
