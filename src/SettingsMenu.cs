/*
 * Holds the audio, display and quality settings, applies them to the AudioMixer, Screen and
 * QualitySettings, and saves them as JSON in SettingsData.dat. Awake creates that file from the
 * inspector values if it is missing, loads and applies it, syncs the UI controls, then fills the
 * resolution dropdown. Each UI setter applies its change at once and marks it unsaved, which
 * enables Apply. ApplySetting saves and clears that mark, and quitting also saves.
 */
using System.IO;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class SettingsMenu : MonoBehaviour, ISettingSave
{
    //variable a sauvegarder
    public float masterVolume;
    public float vfxVolume;
    public float bgmVolume;
    public bool isFullscreen;

    public int resolutionWidth;
    public int resolutionHeight;

    public int graphicQuality;

    //GameObject pour le UI
    public AudioMixer audioMixer;
    public Dropdown resolutionDropdown;
    Resolution[] resolutions;

    public Button ApplyButton;
    public Slider MasterVolumeUI;
    public Slider VFXVolumeUI;
    public Slider BGMVolumeUI;
    public Toggle isFullscreenUI;
    public Dropdown graphicsUI;

    /// <summary>
    /// Set by every setter and cleared by ApplySetting; Update copies it onto the Apply button each
    /// frame.
    /// </summary>
    private bool notAppliedYet;


    private void Awake()
    {
        // Writing the inspector defaults first gives the load below a file to read on a first run.
        if (!File.Exists(Path.Combine(Application.persistentDataPath, "SettingsData.dat"))) SaveJsonData(this);
        LoadJsonData(this);
        // Start runs after Awake and clears notAppliedYet, so a setter triggered while the UI
        // controls are filled here does not leave Apply enabled.
        ApplyData();
        resolutions = Screen.resolutions;

        resolutionDropdown.ClearOptions();
        System.Collections.Generic.List<string> options = new System.Collections.Generic.List<string>();
        int currentResolutionIndex = 0;
        for (int i = 0; i < resolutions.Length; i++)
        {

            string option = resolutions[i].width + " x " + resolutions[i].height;
            options.Add(option);

            // Only width and height are compared, so when several refresh rates share the current
            // size, the last matching entry wins; for example, 1920 x 1080 listed at 60 Hz and
            // then 144 Hz selects the 144 Hz entry.
            if (resolutions[i].width == Screen.currentResolution.width  &&
                resolutions[i].height == Screen.currentResolution.height)
            {
                currentResolutionIndex = i;
            }
        }

        resolutionDropdown.AddOptions(options);
        // The dropdown shows the current screen resolution rather than the loaded resolutionWidth
        // and resolutionHeight.
        resolutionDropdown.value = currentResolutionIndex;
        resolutionDropdown.RefreshShownValue();

    }

    private void Start()
    {
        notAppliedYet = false;
    }

    private void Update()
    {
        ApplyButton.interactable = notAppliedYet;
    }

    public void SetQuality(int qualityIndex)
    {
        QualitySettings.SetQualityLevel(qualityIndex);
        graphicQuality = qualityIndex;
        notAppliedYet = true;
    }

    public void SetMasterVolume(float volume)
    {
        // The slider value reaches the exposed mixer parameter unchanged, so the slider's range
        // has to match that parameter's units.
        audioMixer.SetFloat("MasterVolume", volume);
        masterVolume = volume;
        notAppliedYet = true;
    }

    public void SetVFXVolume(float volume)
    {

        audioMixer.SetFloat("VFXVolume",volume);
        vfxVolume = volume;
        notAppliedYet = true;

    }

    public void SetBGMVolume(float volume)
    {
        audioMixer.SetFloat("BGMVolume", volume);
        bgmVolume = volume;
        notAppliedYet = true;
    }

    public void SetFullscreen(bool _isFullscreen)
    {
        Screen.fullScreen = _isFullscreen;
        isFullscreen = _isFullscreen;
        notAppliedYet = true;
    }

    public void SetResolution(int resolutionIndex)
    {
        Resolution _resolution = resolutions[resolutionIndex];
        // Keeps the current fullscreen state, so changing the size does not switch the window
        // mode.
        Screen.SetResolution(_resolution.width, _resolution.height, Screen.fullScreen);
        resolutionWidth = _resolution.width;
        resolutionHeight = _resolution.height;
        notAppliedYet = true;
    }

    public void ApplyData()
    {
        // Reapplies every stored value, then writes the values into the sliders, toggle and
        // quality dropdown so the UI matches what is in effect.
        Screen.SetResolution(resolutionWidth, resolutionHeight, isFullscreen);

        audioMixer.SetFloat("BGMVolume", bgmVolume);
        audioMixer.SetFloat("VFXVolume", vfxVolume);
        audioMixer.SetFloat("MasterVolume", masterVolume);
        
        QualitySettings.SetQualityLevel(graphicQuality);

        MasterVolumeUI.value = masterVolume;
        VFXVolumeUI.value = vfxVolume;
        BGMVolumeUI.value = bgmVolume;
        isFullscreenUI.isOn = isFullscreen;
        graphicsUI.value = graphicQuality;
    }

    public static void SaveJsonData(SettingsMenu settings)
    {
        optionSaveData sd = new optionSaveData();
        settings.PopulateSaveData(sd);

        if (FileManager.WriteToFile("SettingsData.dat", sd.ToJson()))
        {
            Debug.Log("Save successful");
        }
    }

    /// <summary>
    /// Copies every saved field. A field added to optionSaveData has to be added here and in
    /// LoadFromSaveData, or it will not survive a save and load.
    /// </summary>
    public void PopulateSaveData(optionSaveData data)
    {
        data.masterVolume = masterVolume;
        data.bgmVolume = bgmVolume;
        data.vfxVolume = vfxVolume;
        data.isFullscreen = isFullscreen;
        data.resolutionHeight = resolutionHeight;
        data.resolutionWidth = resolutionWidth;
        data.graphicQuality = graphicQuality;
    }

    private static void LoadJsonData(SettingsMenu settings)
    {
        if (FileManager.LoadFromFile("SettingsData.dat", out var json))
        {
            optionSaveData sd = new optionSaveData();
            sd.LoadFromJson(json);
            settings.LoadFromSaveData(sd);

            Debug.Log("Load complete");
        }
    }
    public void LoadFromSaveData(optionSaveData data) {

        masterVolume = data.masterVolume;
        bgmVolume = data.bgmVolume;
        vfxVolume = data.vfxVolume;
        isFullscreen = data.isFullscreen;
        resolutionHeight = data.resolutionHeight;
        resolutionWidth = data.resolutionWidth;
        graphicQuality = data.graphicQuality;
    }

    public void ApplySetting()
    {
        // Saving is all that Apply does, because each setter has already applied its value.
        SaveJsonData(this);
        notAppliedYet = false;
    }

    private void OnApplicationQuit()
    {
        SaveJsonData(this);
    }
    
}
