/// <summary>
/// Serializable volume settings with defaults and upper limits; SoundManager clamps to the limits
/// and falls back to the defaults.
/// </summary>
[System.Serializable]
public class VolumeOptionsData
{

    public const float DEFAULT_SOUND_VOLUME = 0.5f;

    public const float DEFAULT_MUSIC_VOLUME = 0.35f;

    public const float MAX_SOUND_VOLUME = 1.0f;

    public const float MAX_MUSIC_VOLUME = 0.7f;


    public float soundVolume = DEFAULT_SOUND_VOLUME;

    public float musicVolume = DEFAULT_MUSIC_VOLUME;
}
