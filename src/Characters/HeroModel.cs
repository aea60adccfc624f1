/*
 * Exposes a hero prefab's animator, renderer, aim IK, axis and gun mount.
 */
using UnityEngine;
using RootMotion.FinalIK;

public class HeroModel : MonoBehaviour {
    public Animator animator;
    public SkinnedMeshRenderer skinnedMeshRenderer;
    public AimIK aimIK;
    public Vector3 defaultAimIkAxis;
    public GunMount gunMount;

}
