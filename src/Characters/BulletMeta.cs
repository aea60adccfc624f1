/*
 * Holds two inspector references for a bullet: a board transform and a collision effect object.
 */
using UnityEngine;

public class BulletMeta : MonoBehaviour
{
    public Transform targetBoard;
    public GameObject collisionFx;
}
