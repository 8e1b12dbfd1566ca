/*
 * Acts as an on-screen direction pad. Each press or drag measures the touch point against the
 * button's centre and snaps it to one of eight directions. It then moves and rotates the first
 * child as a knob and writes the direction into GameManager.instance.playerMoveDirection with
 * playerMove true. Release hides the knob and, like cancel, clears playerMove; Awake stores a
 * static instance.
 */
using UnityEngine;

public class GB_joystick : GameButton {

	public Vector3 direct;
	public BoxCollider bcol;
	
	private static GB_joystick _instance;
	public static GB_joystick instance
	{
		get{return _instance;}
		set{_instance = value;}
	}
	
	void Awake()
	{
		_instance = this;
		thissprt = GetComponent<tk2dSpriteAnimator>();
	}
	
	// Use this for initialization
	void Start () 
	{
		bcol = GetComponent<BoxCollider>();
	}
	
	public override void OnPress ( RaycastHit hit )
	{
		base.OnPress( hit );
		
		GameObject jbase = hit.collider.gameObject.transform.GetChild(0).gameObject;	
		jbase.SetActive(true);
			
		direct = hit.point - hit.collider.transform.position;
		direct.z = 0;
		direct = EightDirectionLock( direct );
			
		// The direction has length 1, so the knob sits 60 local units from the centre.
		jbase.transform.localPosition = direct * 60;
		jbase.transform.rotation = Quaternion.FromToRotation(Vector3.up, direct);
		
		// Screen x and y become world x and z; the height gets direct.z, which is 0 after the
		// lock.
		GameManager.instance.playerMoveDirection.Set(
			direct.x,
			direct.z,
			direct.y);
			
		GameManager.instance.playerMove = true;
	}
	
	public override void OnMoved ( RaycastHit hit )
	{
		base.OnMoved( hit );
		
		GameObject jbase = hit.collider.transform.GetChild(0).gameObject;	
		jbase.SetActive(true);
		
		direct = hit.point - hit.collider.transform.position;
		direct.z = 0;
		direct = EightDirectionLock( direct );
		
		jbase.transform.localPosition = direct*60;
		jbase.transform.rotation = Quaternion.FromToRotation(Vector3.up, direct);
		
		GameManager.instance.playerMoveDirection.Set(
			direct.x,
			direct.z,
			direct.y);
			
		GameManager.instance.playerMove = true;
	}
	
	public override void OnRelease ( RaycastHit hit )
	{
		base.OnRelease( hit );
			
		GameObject jstick = hit.collider.transform.GetChild(0).gameObject;	
		jstick.SetActive(false);
		
		OnCancel();
	}
	
	public override void OnMoveOn ( RaycastHit hit )
	{
		base.OnMoveOn( hit );
		OnMoved(hit);
	}

	public override void OnCancel ()
	{
		base.OnCancel();
		GameManager.instance.playerMove = false;
	}
	
	/// <summary>
	/// Splits the circle by the x part of the normalized vector against 0.5 and about 0.866. For
	/// example, (0.6, 0.8) has dot 0.6, between the two, so it becomes (1,1,0), then about (0.707,
	/// 0.707). A zero input lands in the dir.y &lt;= 0 branch and yields straight down.
	/// </summary>
	private Vector3 EightDirectionLock(Vector3 dir)
	{
		float root32 = Mathf.Sqrt(3)/2;
		float half = 0.5f;
		float nroot32 = -Mathf.Sqrt(3)/2;
		float nhalf = -0.5f;
		dir.Normalize();
		
		
		float dot = dir.x * Vector3.right.x + dir.y * Vector3.right.y;
		if(dot >= 0 && dir.y > 0)
		{
			if (dot < half)
		 		dir.Set(0,1,0);
			else if(dot < root32)
		 		dir.Set(1,1,0);
			else 
		 		dir.Set(1,0,0);
		}
		else if(dot >= 0 && dir.y <= 0)
		{
			if (dot < half)
		 		dir.Set(0,-1,0);
			else if(dot < root32)
		 		dir.Set(1,-1,0);
			else 
		 		dir.Set(1,0,0);
		}
		else if(dot < 0 && dir.y > 0)
		{
			if (dot > nhalf)
		 		dir.Set(0,1,0);
			else if(dot > nroot32)
		 		dir.Set(-1,1,0);
			else 
		 		dir.Set(-1,0,0);
		}
		else if(dot < 0 && dir.y <=0)
		{
			if (dot > nhalf)
		 		dir.Set(0,-1,0);
			else if(dot > nroot32)
		 		dir.Set(-1,-1,0);
			else 
		 		dir.Set(-1,0,0);
		}
		
		dir.Normalize();
		return dir;
	}
}
