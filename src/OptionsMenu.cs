/*
 * Loads graphics and gameplay settings from PlayerPrefs into the options controls on Awake and
 * writes each later change back. Toggle handlers flip the stored value instead of reading the
 * toggle. Setting isOn in code fires the toggle's change event, so the startup flag is raised
 * around those writes. Without it, a loaded or forced value would invert the saved one.
 */
using UnityEngine.UI;
using System.Linq;
using UnityEngine;
using TMPro;

public class OptionsMenu : MonoBehaviour
{
    public TMP_Dropdown resolutionDropdown;

    public TMP_Dropdown quallityDropdown;

    public Toggle vsync;

    private Resolution[] resolutions;

    public Toggle toggle;

    public Toggle EdgeScroll;

    public Toggle AutoSave;

    public Toggle SSAOToggle;

    public Toggle ShadowsToggle;

    public GameObject quallityHider;

    public GameObject blocker;

    public InputField inputField;

    public int saveFrequency;

    private bool startup;

    private void Awake()
    {
        this.resolutionDropdown.ClearOptions();
        // Only width and height are copied, so Distinct merges modes that differ just by refresh
        // rate into one entry.
        this.resolutions = (from resolution in Screen.resolutions
        select new Resolution
        {
            width = resolution.width,
            height = resolution.height
        }).Distinct<Resolution>().ToArray<Resolution>();
        this.inputField.text = PlayerPrefs.GetInt("SaveFrequency", 10).ToString();
        System.Collections.Generic.List<string> options = new System.Collections.Generic.List<string>();
        int currentResolutionIndex = 0;
        for (int i = 0; i < this.resolutions.Length; i++)
        {
            options.Add(this.resolutions[i].width.ToString() + " x " + this.resolutions[i].height.ToString());
            // If several entries match the current screen size, the last one is kept. With no
            // match, the index stays 0.
            if (Screen.currentResolution.width == this.resolutions[i].width && Screen.currentResolution.height == this.resolutions[i].height)
            {
                currentResolutionIndex = i;
            }
        }
        this.resolutionDropdown.AddOptions(options);
        // A saved index takes priority; the detected current resolution is only the default.
        this.resolutionDropdown.value = PlayerPrefs.GetInt("Resolution", currentResolutionIndex);
        QualitySettings.SetQualityLevel(PlayerPrefs.GetInt("Quallity", 1));
        QualitySettings.vSyncCount = PlayerPrefs.GetInt("Vsync", 1);
        // Reading "Quallity" again with a default of 2 makes this the applied level. A fresh
        // install therefore ends at level 2, not the 1 used just above.
        int savedQuallity = PlayerPrefs.GetInt("Quallity", 2);
        this.quallityDropdown.value = savedQuallity;
        QualitySettings.SetQualityLevel(savedQuallity);
        this.startup = true;
        this.vsync.isOn = PlayerPrefs.GetInt("Vsync", 1) == 1;
        this.EdgeScroll.isOn = PlayerPrefs.GetInt("EdgeScrolling", 1) == 1;
        this.AutoSave.isOn = PlayerPrefs.GetInt("AutoSave", 1) == 1;
        this.toggle.isOn = (PlayerPrefs.GetInt("FullScreen", 1) == 1);
        Screen.fullScreen = (PlayerPrefs.GetInt("FullScreen", 1) == 1);
        this.SSAOToggle.isOn = (PlayerPrefs.GetInt("SSAO", 1) == 1);
        this.ShadowsToggle.isOn = (PlayerPrefs.GetInt("Shadows", 1) == 1);
        // Turning shadows on means hard shadows only; soft shadows are never chosen here.
        QualitySettings.shadows = ((PlayerPrefs.GetInt("Shadows", 1) == 1) ? ShadowQuality.HardOnly : ShadowQuality.Disable);
        this.startup = false;
    }

    private void Update()
    {
        this.blocker.SetActive(!this.AutoSave.isOn);
    }

    public void SetAutoSaveFrequency()
    {
        // Empty text leaves the stored frequency alone. Non-numeric text makes int.Parse throw
        // before anything is saved.
        if (this.inputField.text != "")
        {
            this.saveFrequency = int.Parse(this.inputField.text);
            PlayerPrefs.SetInt("SaveFrequency", this.saveFrequency);
        }
    }

    private void Start()
    {
    }

    public void EdgeScrolling()
    {
        if (this.startup)
        {
            return;
        }
        // The stored flag is inverted, so this call must come once per real toggle change.
        if (PlayerPrefs.GetInt("EdgeScrolling", 1) == 1)
        {
            PlayerPrefs.SetInt("EdgeScrolling", 0);
        }
        else
        {
            PlayerPrefs.SetInt("EdgeScrolling", 1);
        }
        PlayerPrefs.Save();
    }

    public void AutoSaveToggle()
    {
        if (this.startup)
        {
            return;
        }
        if (PlayerPrefs.GetInt("AutoSave", 1) == 1)
        {
            PlayerPrefs.SetInt("AutoSave", 0);
        }
        else
        {
            PlayerPrefs.SetInt("AutoSave", 1);
        }
        PlayerPrefs.Save();
    }

    public void ChangeResolution(int level)
    {
        // level indexes the deduplicated resolution array built in Awake, so the dropdown options
        // must keep that order. The fullscreen toggle picks the window mode.
        Screen.SetResolution(this.resolutions[level].width, this.resolutions[level].height, this.toggle.isOn);
        PlayerPrefs.SetInt("Resolution", this.resolutionDropdown.value);
    }

    public void ChangeQuallity(int level)
    {
        PlayerPrefs.SetInt("Quallity", level);
        QualitySettings.SetQualityLevel(level);
        PlayerPrefs.Save();
        // Level 0 forces SSAO and shadows off and shows quallityHider. Levels 1 and 2 force both
        // on. Any other level keeps the current settings and only hides quallityHider.
        if (level == 0)
        {
            PlayerPrefs.SetInt("SSAO", 0);
            PlayerPrefs.SetInt("Shadows", 0);
            QualitySettings.shadows = ShadowQuality.Disable;
            this.quallityHider.SetActive(true);
            // The flag stops the toggle handlers from flipping the values just written.
            this.startup = true;
            this.SSAOToggle.isOn = false;
            this.ShadowsToggle.isOn = false;
            this.startup = false;
            return;
        }
        else if (level == 2 || level == 1)
        {
            PlayerPrefs.SetInt("SSAO", 1);
            PlayerPrefs.SetInt("Shadows", 1);
            QualitySettings.shadows = ShadowQuality.HardOnly;
            this.startup = true;
            this.SSAOToggle.isOn = true;
            this.ShadowsToggle.isOn = true;
            this.startup = false;
        }
        this.quallityHider.SetActive(false);
    }

    public void Vsync()
    {
        if (this.startup)
        {
            return;
        }
        // A vSyncCount of 1 waits for every vertical blank; 0 turns vsync off.
        QualitySettings.vSyncCount = (this.vsync.isOn ? 1 : 0);
        PlayerPrefs.SetInt("Vsync", QualitySettings.vSyncCount);
        PlayerPrefs.Save();
    }

    public void SSAO()
    {
        if (this.startup)
        {
            return;
        }
        if (PlayerPrefs.GetInt("SSAO", 1) == 1)
        {
            PlayerPrefs.SetInt("SSAO", 0);
        }
        else
        {
            PlayerPrefs.SetInt("SSAO", 1);
        }
        PlayerPrefs.Save();
    }

    public void Shadows()
    {
        if (this.startup)
        {
            return;
        }
        // Flips the stored value and applies it at once, using hard shadows when on.
        int newVal = (PlayerPrefs.GetInt("Shadows", 1) == 1) ? 0 : 1;
        PlayerPrefs.SetInt("Shadows", newVal);
        QualitySettings.shadows = ((newVal == 1) ? ShadowQuality.HardOnly : ShadowQuality.Disable);
        PlayerPrefs.Save();
    }

    public void FullScreen()
    {
        if (this.startup)
        {
            return;
        }
        // Same flip as Shadows, applied to the fullscreen state.
        int newVal = (PlayerPrefs.GetInt("FullScreen", 1) == 1) ? 0 : 1;
        PlayerPrefs.SetInt("FullScreen", newVal);
        Screen.fullScreen = (newVal == 1);
        PlayerPrefs.Save();
    }
}
