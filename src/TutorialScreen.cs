/*
 * Holds a tutorial screen's display, clickable region and blocking region objects.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TutorialScreen : MonoBehaviour
{

    public GameObject display;

    public GameObject clickableRegion;

    public GameObject blockRegion;
}
