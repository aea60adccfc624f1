/// <summary>
/// Plays sounds by name, either fire-and-forget or returning a handle that can check, loop or stop
/// playback.
/// </summary>
public interface IAudioPlayer {
    void PlaySoundAndForget(string soundName);
    IAudioData PlaySound(string soundName);
}

public interface IAudioData {
    bool IsPlaying();
    void StopPlaying();
    void SetLoop(bool loop);
}
