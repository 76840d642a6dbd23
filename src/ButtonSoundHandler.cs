/*
 * Wires Unity UI buttons to click sounds: Start goes over the inspector-filled list and adds an
 * onClick listener to each non-null button that plays its sound key through the UISoundHandler
 * singleton.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class MapButtonNameToSoundKey
{
    public Button button;
    public string soundKey;
}
public class ButtonSoundHandler : MonoBehaviour 
{
    public MapButtonNameToSoundKey[] OnClickHandleList;
    public const string COMMON_BUTTON_CLICK_SOUND_KEY = "UIAudios/BtnSnd";

    public void Start()
    {
        RegisterClickSounds();
    }
    
    public void RegisterClickSounds()
    {
        foreach (MapButtonNameToSoundKey data in OnClickHandleList)
        {
            if (data.button != null)
            {
                // An empty key falls back to the shared click sound; each call adds new listeners,
                // so calling it twice plays each sound twice.
                string key = data.soundKey.Equals(string.Empty) ? COMMON_BUTTON_CLICK_SOUND_KEY : data.soundKey;
                
                data.button.onClick.AddListener(() =>
                    {
                        MonoBehaviourSingleton<UISoundHandler>.GetSingleton().playSound(key);
                    }
                );
            }
        }
    }
}
