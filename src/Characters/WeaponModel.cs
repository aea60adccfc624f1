using UnityEngine;

/// <summary>
/// Holds the parts of a loaded weapon that HeroController and GunMount use.
/// </summary>
public class WeaponModel : MonoBehaviour {
    public enum WEAPON_TYPE {
        DEFAULT,
        PISTOL,
        RIFLE,
        MINIGUN
    }

    public WEAPON_TYPE weaponType;
    public Transform bulletSpawnPoint;
    public ParticleSystem muzzleFlash;
    public Transform aimTransform;
    public MovingParts movingParts;
    public bool fixRecoil;
}
