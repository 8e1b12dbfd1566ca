/*
 * Registers this object as a propagator in the game manager's PigMap and maps its position to a
 * grid cell. Start needs GameManager's gridSize and bottomLeft; blocking objects register with
 * value -10.
 */
using UnityEngine;

public class FastPropagator : MonoBehaviour, IPropagator {
	public GameManager gm;
	
	[SerializeField]
	private float _value = 0;
	
	public float Value { get { return _value; } 	}
	public bool block = false; 		
	
	
	int btl, gs;
	Vector2I pos;
	public Transform thisTransform;
	
	public Vector2I GridPosition 
	{
		get 
		{ 
			// For example, x 35 with bottomLeft -5 and gridSize 10 gives cell 4. World z supplies
			// the grid y.
			pos.x = (int)((thisTransform.position.x - btl)/gs);
			pos.y = (int)((thisTransform.position.z - btl)/gs);
		
			return pos; 
		}
	}
	
	// Use this for initialization
	void Awake() 
	{
		thisTransform = transform;
		pos = new Vector2I(0,0,1f);
	}
	
	
	// Use this for initialization
	void Start () 
	{
		if(!gm) gm = GameManager.instance;
		gs = gm.gridSize;
		btl = gm.bottomLeft;
		
		
		
		if(block) _value = -10f;
		gm.PigMap.RegisterPropagator(this);
	}
	
	void OnDestroy()
	{
		GameManager.instance.PigMap.UnRegisterPropagator(this);
	}
	/// <summary>
	/// Removes this object from the map without destroying it; Register adds it back.
	/// </summary>
	public void Unregister()
	{
		GameManager.instance.PigMap.UnRegisterPropagator(this);
	}
	public void Register()
	{
		gm.PigMap.RegisterPropagator(this);
	}
}
