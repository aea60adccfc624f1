/*
 * Exposes the model's Animator, which EnemyController caches after loading the model.
 */
using UnityEngine;

public class EnemyModel : MonoBehaviour
{
    public Animator animator;
}
