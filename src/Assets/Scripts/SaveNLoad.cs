/*
 * Stores and restores Settings.Instance.volume under the PlayerPrefs key "Volume", and has small
 * bool/int converters.
 */
using UnityEngine;

public class SaveNLoad{
	
	public static void SaveSettings()
    {
        PlayerPrefs.SetFloat("Volume", Settings.Instance.volume);
       
    }

    public static void LoadSettings()
    {
        // GetFloat returns 0 when the key was never saved, so the first run starts at zero volume.
        Settings.Instance.volume = PlayerPrefs.GetFloat("Volume");
    }

    /// <summary>
    /// Maps true to 1 and false to 0. Oob treats only 1 as true.
    /// </summary>
    static int Boo(bool boo)
    {
        if (boo == true)
            return 1;
        else
            return 0;
    }

    static bool Oob(int oob)
    {
        if (oob == 1)
            return true;
        else
            return false;
    }

}
