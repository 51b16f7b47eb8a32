/*
 * Options window that maps the music and sound sliders to SoundManager volumes and shows the
 * application version. Slider positions are scaled in both directions between each slider's
 * maxValue and the VolumeOptionsData maximum. Listeners are attached when the window opens and
 * removed when it closes, and closing also saves data through the global controller.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public sealed class OptionsWindowUI : WindowUI
{
    [SerializeField]
    private Slider _musicSlider;
    [SerializeField]
    private Slider _soundSlider;
    [SerializeField]
    private TMP_Text versionText;
    private const string nodeVersion = "options/game_version";

    private VolumeOptionsData volumeOptions;

    private float _musicSliderMaxValue = 1.0f;
    private float _soundSliderMaxValue = 1.0f;

    public override void OpenWindow()
    {
        base.OpenWindow();

        // The maximum is cached so the change handlers can scale values back. For example, with a
        // slider max of 10 and a volume at half of MAX_MUSIC_VOLUME, the slider sits at 5.
        _musicSliderMaxValue = _musicSlider.maxValue;
        // The value is set before the listener is added, so this setup step does not call
        // MusicVolumeChange.
        _musicSlider.value = (SoundManager.instance.musicVolume / VolumeOptionsData.MAX_MUSIC_VOLUME * _musicSliderMaxValue);
        _musicSlider.onValueChanged.AddListener(MusicVolumeChange);

        _soundSliderMaxValue = _soundSlider.maxValue;
        _soundSlider.value = (SoundManager.instance.soundVolume / VolumeOptionsData.MAX_SOUND_VOLUME * _soundSliderMaxValue);
        _soundSlider.onValueChanged.AddListener(SoundVolumeChange);

        versionText.text = string.Format(XmlManager.GetText(nodeVersion), Application.version);
    }

    public override void CloseWindow()
    {
        _musicSlider.onValueChanged.RemoveListener(MusicVolumeChange);
        _soundSlider.onValueChanged.RemoveListener(SoundVolumeChange);

        GlobalGameController.instance.SaveData();

        base.CloseWindow();
    }

    public void MusicVolumeChange(float value)
    {
        // This reverses the scaling used on open. Position 5 of 10 becomes half of
        // MAX_MUSIC_VOLUME.
        var volume = value / _musicSliderMaxValue * VolumeOptionsData.MAX_MUSIC_VOLUME;
        SoundManager.instance.SetMusicVolume(volume);
    }

    public void SoundVolumeChange(float value)
    {
        var volume = value / _soundSliderMaxValue * VolumeOptionsData.MAX_SOUND_VOLUME;
        SoundManager.instance.SetSoundVolume(volume);
        
        var ggc = GlobalGameController.instance;
        // Plays a click sound on each change of the sound slider.
        ggc.ClickSound();
    }

    public void OnClickResetButton()
    {
        UIWindowsManager.OpenWindow<ResetProgressWindowUI>();
    }
}
