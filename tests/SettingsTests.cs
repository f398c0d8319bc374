/*
 * Builds the settings menu over three screen resolutions and two locales. The tests check what its
 * startup does with saved PlayerPrefs or with none, and that each setter applies a change and
 * stores it. Build wires the sliders, dropdowns and toggles to the setters, then runs two frames
 * for startup; Db reads a mixer parameter back.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;
using Xunit;

public class SettingsTests : GameTest
{
    private readonly AudioMixer music = new AudioMixer(), sfx = new AudioMixer();

    // The settings menu, its controls wired to the setters as in the scene.
    private Settings Build()
    {
        // These are the screen modes the tests pick from, and the dropdown lists them largest
        // first.
        Screen.resolutions = new[] { new Resolution(1280, 720, 60), new Resolution(1920, 1080, 60), new Resolution(2560, 1440, 60) };
        LocalizationSettings.AvailableLocales.AddLocale(Locale.CreateLocale("en"));
        LocalizationSettings.AvailableLocales.AddLocale(Locale.CreateLocale("ru"));
        Settings s = null;
        EngineLoop.Deferred(() =>
        {
            s = Add<Settings>("Settings");
            s.musicMixer = music;
            s.sfxMixer = sfx;
            s.musicSlider = Add<Slider>("Music");
            s.sfxSlider = Add<Slider>("SFX");
            s.masterSlider = Add<Slider>("Master");
            // The master slider has no listener, so the tests call SetMasterVolume directly.
            s.musicSlider.onValueChanged.AddListener(s.SetMusicVolume);
            s.resolutionDropdown = Add<TMP_Dropdown>("Resolution");
            s.resolutionDropdown.onValueChanged.AddListener(s.SetResolution);
            s.vSyncToggle = Add<Toggle>("VSync");
            s.vSyncToggle.onValueChanged.AddListener(s.SetVSync);
            var locale = Add<TMP_Dropdown>("Locale");
            Set(s, "LocalizationDropdown", locale);
            locale.onValueChanged.AddListener(_ => s.OnLocalizationDropdownValueChange());
            Set(s, "FullScreenToggle", Add<Toggle>("FullScreen"));
        });
        EngineLoop.RunFrames(2);
        return s;
    }

    /// <summary>
    /// Returns NaN when the parameter is missing, so a volume that was never set cannot pass for 0
    /// dB.
    /// </summary>
    private float Db(AudioMixer mixer, string name) => mixer.GetFloat(name, out float v) ? v : float.NaN;

    [Fact]
    public void StartRestoresTheSavedSettingsAndTheSettersChangeAndKeepThem()
    {
        // ResolutionIndex counts in dropdown order, so 2 is the last entry, 1280 x 720.
        PlayerPrefs.SetInt("ResolutionIndex", 2);
        PlayerPrefs.SetInt("VSync", 0);
        PlayerPrefs.SetFloat("MusicVol", 0.5f);
        PlayerPrefs.SetFloat("SFXVol", 0.25f);
        PlayerPrefs.SetFloat("MasterVol", 0.5f);
        PlayerPrefs.SetInt("Locale", 0);
        // The saved locale 0 must override this startup choice.
        LocalizationSettings.SelectedLocale = Locale.CreateLocale("ru"); // the startup locale
        Settings s = Build();

        Assert.Equal("2560 x 1440 @ 60Hz", s.resolutionDropdown.options[0].text);
        Assert.Equal(1280, Screen.currentResolution.width);
        Assert.Equal(0, QualitySettings.vSyncCount);
        Assert.False(s.vSyncToggle.isOn);
        Assert.Equal(0.5f, s.musicSlider.value);
        // -12.04 matches 20·log10(0.5 · 0.5), the music value times master; -18.06 matches
        // 20·log10(0.25 · 0.5) for the effects mixer.
        Assert.Equal(-12.04f, Db(music, "Music Volume"), 2);
        Assert.Equal(-18.06f, Db(sfx, "SFXVolume"), 2);
        Assert.Equal("en", LocalizationSettings.SelectedLocale.name);

        s.resolutionDropdown.value = 0;
        s.vSyncToggle.isOn = true;
        s.musicSlider.value = 1f;
        s.SetMasterVolume(0f);
        s.ChangeLocalization(1);
        // Full screen is expected to flip to off.
        s.OnFullScreenToggle();

        Assert.Equal(2560, Screen.currentResolution.width);
        Assert.Equal(1, QualitySettings.vSyncCount);
        // With master at 0, both mixers sit at -80 even though music is at 1.
        Assert.Equal(-80f, Db(music, "Music Volume"), 2);
        Assert.Equal(-80f, Db(sfx, "SFXVolume"), 2);
        Assert.Equal("ru", LocalizationSettings.SelectedLocale.name);
        Assert.False(Screen.fullScreen);
        Assert.Equal(new object[] { 0, 1, 1f, 0f, 1 }, new object[] { PlayerPrefs.GetInt("ResolutionIndex"),
            PlayerPrefs.GetInt("VSync"), PlayerPrefs.GetFloat("MusicVol"), PlayerPrefs.GetFloat("MasterVol"), PlayerPrefs.GetInt("Locale") });
    }

    [Fact]
    public void WithNothingSavedTheCurrentModeVSyncAndFullVolumeAreUsed()
    {
        Settings s = Build();

        // With no saved index, the middle entry, 1920 x 1080, is selected and stored.
        Assert.Equal(1, s.resolutionDropdown.value);
        Assert.Equal(1920, Screen.currentResolution.width);
        Assert.Equal(1, PlayerPrefs.GetInt("ResolutionIndex"));
        Assert.True(s.vSyncToggle.isOn);
        Assert.Equal(0f, Db(music, "Music Volume"));
        Assert.Equal(0f, Db(sfx, "SFXVolume"));
        Assert.Equal("en", LocalizationSettings.SelectedLocale.name);
    }
}
