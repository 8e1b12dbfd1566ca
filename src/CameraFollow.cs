using UnityEngine;

/// <summary>
/// Follows the player on x and z, with y held fixed and position clamped to the level bounds.
/// </summary>
public class CameraFollow : MonoBehaviour {
	
	// the player
	public Transform target;
	
	// boundaries for camera
	public int top;
	public int bottom;
	public int left;
	public int right;
	
	// Used to store the player viewport coordinates and moviment delta 
 	Vector3 point; 
 	Vector3 delta; 
	
 	Vector3 destination;
	static private CameraFollow _instance;
	
	float ratio;
	
	void Awake(){ 
		_instance = this;
	}
	
	
	// Use this for initialization
	void Start () {
		target = GameManager.instance.player.transform;
		
		// default boundaries
		if(top == 0) top = -300;
		if(bottom == 0) bottom = -1450;
		if(left == 0) left = -1064;		
		if(right == 0) right = 1064;	
		

		tk2dCamera tk = GetComponent<tk2dCamera>();
		
		// World width of one screen pixel, measured across 1000 pixels to reduce rounding.
		float pixelWorldWidth = (GetComponent<Camera>().ScreenToWorldPoint(new Vector3(1000,0,0)).x 
			              - GetComponent<Camera>().ScreenToWorldPoint(Vector3.zero).x) * 0.001f;
		
		// Shrink the bounds by half a screen width so the view edge, not the centre, stops at the
		// level edge.
		if(Mathf.Abs(right - left) >= pixelWorldWidth * tk.TargetResolution.x)
		{
			left = left + (int)(pixelWorldWidth * tk.TargetResolution.x * 0.5f);
			right = right - (int)(pixelWorldWidth * tk.TargetResolution.x * 0.5f);
		}
		else
		{
			// Level narrower than the screen: pin the camera at the horizontal centre.
			int center = right - (int)((right-left)*0.5f);
			left = center;
			right = center;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(target) // the target exists
		{
			// get the player viewport's coordinates
			point = camera.WorldToViewportPoint(target.position);
			          
			// get the player movement delta 
			delta = target.position - camera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, point.z));
			
			destination = transform.position + delta;
			// Height is fixed; only x and z track the player.
			destination.y = 700;
			transform.position = Vector3.SmoothDamp(transform.position, destination, ref velocity, dampTime);
			
			
			// set boundary constraints
			transform.position = new Vector3(Mathf.Clamp(transform.position.x, left, right), 
				transform.position.y, Mathf.Clamp(transform.position.z, bottom, top));
		}
	}
	
	
	/// the smoothTime for camera panning
	public float dampTime = 0.4f;
	private Vector3 velocity = Vector3.zero;
	
	public static CameraFollow instance {
		get {
			return _instance;
		}
		set {
			_instance = value;
		}
	}
}
