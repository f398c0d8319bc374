/*
 * Drives the options menu: resolution, VSync, fullscreen, language and three volume sliders. Start
 * fills the dropdowns and sliders from PlayerPrefs and applies each value, waiting for
 * localization to initialize before listing locales. The public setters, wired to UI events, apply
 * a change at once and save it under the same PlayerPrefs keys Start reads. The music, SFX and
 * master volumes are kept in fields so any change can recompute both mixer levels together.
 */
using UnityEngine;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;
using UnityEngine.Audio;
using TMPro;
using System.Collections;
using System.Collections.Generic;
using Unity.VisualScripting;

public class Settings : MonoBehaviour
{
    [Header("Audio Mixers")]
    [SerializeField] public AudioMixer musicMixer;
    [SerializeField] public AudioMixer sfxMixer;

    [Header("UI Elements - Audio")]
    [SerializeField] public Slider musicSlider;
    [SerializeField] public Slider sfxSlider;
    [SerializeField] public Slider masterSlider;

    [Header("UI Elements - Graphics")]
    [SerializeField] public TMP_Dropdown resolutionDropdown;
    [SerializeField] public Toggle vSyncToggle;
    [SerializeField] private TMP_Dropdown LocalizationDropdown;
    [SerializeField] private Toggle FullScreenToggle;

    Resolution[] resolutions;

    private float musicValue = 1f;
    private float sfxValue = 1f;
    private float masterValue = 1f;

    public void ChangeLocalization(int LocaleID)
    {
        LocalizationSettings.SelectedLocale = LocalizationSettings.AvailableLocales.Locales[LocaleID];
        PlayerPrefs.SetInt("Locale", LocaleID);
    }

    public void OnLocalizationDropdownValueChange()
    {
        ChangeLocalization(LocalizationDropdown.value);
    }
    public void OnFullScreenToggle()
    {
        Screen.fullScreen = FullScreenToggle.isOn;
    }

    IEnumerator Start()
    {
        // --- Разрешения ---
        resolutions = Screen.resolutions;
        // The dropdown index is a position in this reversed array, and SetResolution and the saved
        // ResolutionIndex rely on the same order.
        System.Array.Reverse(resolutions);
        resolutionDropdown.ClearOptions();
        List<string> options = new List<string>();
        int currentResolutionIndex = 0;

        for (int i = 0; i < resolutions.Length; i++)
        {
            string option = resolutions[i].width + " x " + resolutions[i].height + " @ " + (resolutions[i].refreshRate) + "Hz";
            options.Add(option);

            // Only an exact width, height and refresh rate match selects the current mode;
            // otherwise index 0 stays.
            if (resolutions[i].width == Screen.currentResolution.width &&
                resolutions[i].height == Screen.currentResolution.height &&
                resolutions[i].refreshRate == Screen.currentResolution.refreshRate)
            {
                currentResolutionIndex = i;
            }
        }

        resolutionDropdown.AddOptions(options);
        // A saved index wins over the detected current mode.
        resolutionDropdown.value = PlayerPrefs.GetInt("ResolutionIndex", currentResolutionIndex);
        resolutionDropdown.RefreshShownValue();
        // Applies the chosen mode right away, which also stores its index.
        SetResolution(resolutionDropdown.value);

        // --- VSync ---
        bool vSync = PlayerPrefs.GetInt("VSync", 1) == 1;
        vSyncToggle.isOn = vSync;
        QualitySettings.vSyncCount = vSync ? 1 : 0;

        // --- Громкости ---
        musicValue = PlayerPrefs.GetFloat("MusicVol", 1f);
        sfxValue = PlayerPrefs.GetFloat("SFXVol", 1f);
        masterValue = PlayerPrefs.GetFloat("MasterVol", 1f);

        musicSlider.value = musicValue;
        sfxSlider.value = sfxValue;
        masterSlider.value = masterValue;

        // Done before the localization wait, so audio levels apply without depending on locale
        // loading.
        ApplyVolumes(); // Применяем в AudioMixer

        // --- Локализация ---
        yield return LocalizationSettings.InitializationOperation;
        List<TMP_Dropdown.OptionData> localeOptions = new List<TMP_Dropdown.OptionData>();
        for (int j = 0; j < LocalizationSettings.AvailableLocales.Locales.Count; j++)
        {
            var loc = LocalizationSettings.AvailableLocales.Locales[j];
            // Option order matches AvailableLocales, so a dropdown value can be used directly as
            // LocaleID.
            localeOptions.Add(new TMP_Dropdown.OptionData(loc.name));
        }
        LocalizationDropdown.options = localeOptions;

        if (PlayerPrefs.HasKey("Locale"))
        {
            // Setting the value fires the dropdown's change event only when it differs from the
            // current one, so the saved index is also applied directly.
            LocalizationDropdown.value = PlayerPrefs.GetInt("Locale");
            ChangeLocalization(LocalizationDropdown.value);
        }
    }

    // --- Методы сохранения и применения ---
    public void SetResolution(int resolutionIndex)
    {
        Resolution res = resolutions[resolutionIndex];
        // Keeps the current fullscreen mode; only size and refresh rate change.
        Screen.SetResolution(res.width, res.height, Screen.fullScreenMode, res.refreshRate);
        PlayerPrefs.SetInt("ResolutionIndex", resolutionIndex);
    }

    public void SetVSync(bool enabled)
    {
        QualitySettings.vSyncCount = enabled ? 1 : 0;
        PlayerPrefs.SetInt("VSync", enabled ? 1 : 0);
    }

    public void SetMusicVolume(float value)
    {
        musicValue = value;
        PlayerPrefs.SetFloat("MusicVol", value);
        ApplyVolumes();
    }

    public void SetSFXVolume(float value)
    {
        sfxValue = value;
        PlayerPrefs.SetFloat("SFXVol", value);
        ApplyVolumes();
    }

    public void SetMasterVolume(float value)
    {
        masterValue = value;
        PlayerPrefs.SetFloat("MasterVol", value);
        ApplyVolumes();
    }

    // --- Применение громкостей в AudioMixer ---
    private void ApplyVolumes()
    {
        // Итоговая громкость = локальная * общая
        float musicFinal = musicValue * masterValue;
        float sfxFinal = sfxValue * masterValue;

        // The strings are exposed mixer parameter names and must match the mixer assets exactly.
        musicMixer.SetFloat("Music Volume", Mathf.Log10(Mathf.Clamp(musicFinal, 0.0001f, 1f)) * 20);
        sfxMixer.SetFloat("SFXVolume", Mathf.Log10(Mathf.Clamp(sfxFinal, 0.0001f, 1f)) * 20);
    }
}
