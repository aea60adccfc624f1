/*
 * Attaches a weapon model to one of several mount transforms and zeroes its local transform there.
 * The mount starts as defaultMount. A type-specific mount replaces it when one is assigned for the
 * weapon's type. An entry in specialMounts whose name matches the prefab name overrides both.
 */
using System.Collections.Generic;
using UnityEngine;

public class GunMount : MonoBehaviour
{
    [System.Serializable]
    public class SpecialiseMount
    {
        public string weaponPrefabName;
        public Transform mount;
    }

    [HeaderAttribute("<Required>")]
    
    public Transform defaultMount;

    [HeaderAttribute("<Optional>")]

    public Transform rifleMount;
    public Transform pistolMount;
    public Transform miniGunMount;

    public List<SpecialiseMount> specialMounts;

    public void Mount(WeaponModel weaponModel, string weaponPrefabName)
    {
        Transform weaponMount = this.defaultMount;
        switch (weaponModel.weaponType)
        {
            case WeaponModel.WEAPON_TYPE.MINIGUN:
                if (this.miniGunMount != null)
                {
                    weaponMount = this.miniGunMount;
                }
                break;

            case WeaponModel.WEAPON_TYPE.PISTOL:
                if (this.pistolMount != null)
                {
                    weaponMount = this.pistolMount;
                }
                break;

            case WeaponModel.WEAPON_TYPE.RIFLE:
                if (this.rifleMount != null)
                {
                    weaponMount = this.rifleMount;
                }
                break;
        }

        // Special mounts take priority over type mounts. Only the first entry with a matching name
        // is used.
        foreach (SpecialiseMount specialMount in this.specialMounts)
        {
            if (specialMount.weaponPrefabName == weaponPrefabName)
            {
                weaponMount = specialMount.mount;
                break;
            }
        }


        Transform weaponTransform = weaponModel.transform;

        // The weapon's local position, rotation and scale are reset so it sits exactly on the
        // chosen mount.
        weaponTransform.SetParent(weaponMount);
        weaponTransform.localPosition = Vector3.zero;
        weaponTransform.localRotation = Quaternion.identity;
        weaponTransform.localScale = Vector3.one;
    }
}
