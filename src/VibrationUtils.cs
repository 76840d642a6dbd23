/*
 * Haptic helpers; each method triggers the device's default vibration through Handheld.Vibrate.
 */
using UnityEngine;

public class VibrationUtils : ScriptableSingleton<VibrationUtils>
{
    public void Impact()
    {
        Handheld.Vibrate();
    }

    public void HeavyImpact(long milliseconds)
    {
        Handheld.Vibrate();
    }

    public void LongHeavyImpact()
    {
        Handheld.Vibrate();
    }
}
