/*
 * Each frame keeps a UI rect inside its parent's rect, per enabled axis, inset by the padding.
 */
using UnityEngine;

public class ClampToParentEdges : MonoBehaviour
{
	private RectTransform rect;
	private RectTransform parentrect;

	public float padX = 0;
	public float padY = 0;

	public bool clampx = true;
	public bool clampy = true;

	// Use this for initialization
	void Start ()
	{
		rect = GetComponent<RectTransform>();
		parentrect = transform.parent.GetComponent<RectTransform>();
	}

	
	// Update is called once per frame
	void Update ()
	{
		Vector3 newpos = rect.localPosition;
		// Allowed positions: e.g. parent min x -100 and own min x -10 give -90, parent max 100 and
		// own max 10 give 90, so padX 5 clamps x to [-85, 85].
		Vector3 minbound = parentrect.rect.min - rect.rect.min;
		Vector3 maxbound = parentrect.rect.max - rect.rect.max;

	
		if(clampx)
			newpos.x = Mathf.Clamp (rect.localPosition.x, minbound.x + padX, maxbound.x - padX);
		if(clampy)
			newpos.y = Mathf.Clamp (rect.localPosition.y, minbound.y + padY, maxbound.y - padY);

		rect.localPosition = newpos;

	}
}
