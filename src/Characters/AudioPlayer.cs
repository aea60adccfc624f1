using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player that audioPlayerPrefab carries: plays the clip of that name from Resources through
/// an AudioSource; sounds played and forgotten share the sources that have gone quiet.
/// </summary>
public class AudioPlayer : MonoBehaviour, IAudioPlayer {
    class AudioData : IAudioData {
        readonly AudioSource source;
        public AudioData(AudioSource source) { this.source = source; }
        public bool IsPlaying() { return source && source.isPlaying; }
        public void StopPlaying() { if (source) source.Stop(); }
        public void SetLoop(bool loop) { if (source) source.loop = loop; }
    }

    readonly List<AudioSource> forgottenSources = new List<AudioSource>();

    public void PlaySoundAndForget(string soundName) {
        AudioSource source = forgottenSources.Find(s => s && !s.isPlaying);
        if (source == null) {
            source = NewSource();
            forgottenSources.Add(source);
        }
        Play(source, soundName);
    }

    public IAudioData PlaySound(string soundName) {
        AudioSource source = NewSource();
        Play(source, soundName);
        return new AudioData(source);
    }

    AudioSource NewSource() {
        return new GameObject("Audio").AddComponent<AudioSource>();
    }

    void Play(AudioSource source, string soundName) {
        source.gameObject.name = "Audio " + soundName;
        source.clip = Resources.Load<AudioClip>(soundName);
        source.loop = false;
        source.Play();
    }
}
