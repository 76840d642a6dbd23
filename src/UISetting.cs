/*
 * Settings panel. Vibration and sound are toggles stored in PlayerPrefs as 1 or 0, with 1 (on) as
 * the default, and each shows an on or off image. A restore button sends a restore-purchases
 * event.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using renrivel;

public class UISetting : UI_SettingBase {

    void Start()
    {
        UpdatePanel();
        AddButtonOnClick(Btn_Close, CloseSelf);
        AddButtonOnClick(Btn_Soubd, OnClickSound);
        AddButtonOnClick(Btn_Iap, OnClickRestore);
        AddButtonOnClick(Btn_vibe, OnClickVibe);
    }

    void UpdatePanel()
    {
        // A missing key counts as on, so new players start with vibration and sound enabled.
        bool set = PlayerPrefs.GetInt("GameVibe", 1) == 1;
        Show(Img_vibe_on, set);
        Show(Img_vibe_off, !set);
        set = PlayerPrefs.GetInt("GameSound", 1) == 1;
        Show(Img_sound_on, set);
        Show(Img_sound_off, !set);
    }
    void OnClickVibe()
    {
        
        // Reads the stored value rather than the images, so the toggle stays right even if the
        // panel was not refreshed.
        bool switcher = PlayerPrefs.GetInt("GameVibe", 1) == 1;
        switcher = !switcher;
        PlayerPrefs.SetInt("GameVibe", switcher ? 1 : 0);
        Show(Img_vibe_on, switcher);
        Show(Img_vibe_off, !switcher);
    }

    void OnClickSound()
    {
        bool switcher = PlayerPrefs.GetInt("GameSound", 1) == 1;
        switcher = !switcher;
        PlayerPrefs.SetInt("GameSound", switcher ? 1 : 0);
        Show(Img_sound_on, switcher);
        Show(Img_sound_off, !switcher);
    }
    void OnClickRestore()
    {
        GameEngine.GetSingleton().SendEvent(new IEvent(CmdEvent.RestorePurchases, null));
    }
    // Update is called once per frame
	void Update () {
		
	}
}
