using UnityEngine;

public class AdManager : MonoBehaviour
{
    public static bool isAdsEnabled = true;

    void Start()
    {
        // The cheat console's adsoff and adson persist their choice here.
        isAdsEnabled = PlayerPrefs.GetInt("adsdisabled", 0) == 0;
    }
}
