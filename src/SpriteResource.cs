using UnityEngine;

public class SpriteResource : MonoBehaviour
{
    public static SpriteResource Instance;

    void Awake()
    {
        Instance = this;
    }

    public Sprite GetSprite(string key)
    {
        return null;
    }
}
