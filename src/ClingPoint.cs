using UnityEngine;

public class ClingPoint : MonoBehaviour
{

	[HideInInspector]
	public GameObject user;
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
        // Frees the point once its user's object is deactivated.
        if (user && !user.activeSelf)
        {
            user = null;
        }
	}
}
