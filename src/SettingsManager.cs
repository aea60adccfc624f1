/*
 * Shows the settings panel; other code reaches it through the static Instance set in Awake.
 */
using UnityEngine;

public class SettingsManager : MonoBehaviour
{
    public static SettingsManager Instance;
    public GameObject settingsPanel;

    void Awake()
    {
        Instance = this;
    }

    public void ShowPanel()
    {
        settingsPanel.SetActive(true);
    }
}
