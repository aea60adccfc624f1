using UnityEngine;

/// <summary>
/// Attach to a UI button; its click event must be wired to ClickSettings.
/// </summary>
public class BtnOpenSettings : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    public void ClickSettings()
    {
        // Needs a SettingsManager instance to exist, else this throws.
        SettingsManager.Instance.ShowPanel();
    }
}
