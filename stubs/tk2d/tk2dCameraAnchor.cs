// Stand-in for 2D Toolkit's tk2dCameraAnchor: keeps its object at a point of a camera's view (a corner, an edge's middle
// or the centre), at the depth it has in front of the camera.
using UnityEngine;

public class tk2dCameraAnchor : MonoBehaviour
{
	public Camera AnchorCamera;
	public tk2dBaseSprite.Anchor AnchorPoint = tk2dBaseSprite.Anchor.MiddleCenter;

	void Start()
	{
		Place();
	}

	void LateUpdate()
	{
		Place();
	}

	void Place()
	{
		if (AnchorCamera == null)
			return;
		int point = (int)AnchorPoint;
		float vx = (point % 3) * 0.5f;
		float vy = (point / 3) * 0.5f;
		Transform cam = AnchorCamera.transform;
		Vector3 forward = cam.rotation * Vector3.forward;
		float depth = Vector3.Dot(transform.position - cam.position, forward);
		Vector3 p = AnchorCamera.ViewportToWorldPoint(new Vector3(vx, vy, depth));
		p = p + forward * (depth - Vector3.Dot(p - cam.position, forward));
		transform.position = p;
	}
}
