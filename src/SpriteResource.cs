using UnityEngine;

public class SpriteResource : MonoBehaviour
{
    public static SpriteResource Instance;
    public Sprite[] sprites;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// The sprite named by the item key, null when none is.
    /// </summary>
    public Sprite GetSprite(string key)
    {
        return System.Array.Find(sprites, s => s.name == key);
    }
}
