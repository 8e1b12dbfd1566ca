using UnityEngine;

/// <summary>
/// Enemy hitbox that disables itself after three physics steps or after its first hit.
/// </summary>
public class EnemyDeal : MonoBehaviour {

	public Vector3 str_direction;
	public int pushDistance;
	public int dmgDeal;
	public int staggerAmount;
	int count;
	int baseDmg;
	public BaseChar bc;
	public float changeCooldown;
	// Use this for initialization
	
	void Start()
	{
		baseDmg = dmgDeal;
	}
	
	//when disable
	void OnDisable()
	{
		dmgDeal = baseDmg;
		count = 0;
	}
	
	
	//set timer for hurting
	void FixedUpdate()
	{
		count++;
		if (count >= 3) 
		{
			gameObject.SetActive(false);
		}
		
	}
	
	
	
	//when hit, damage it
	void OnTriggerStay(Collider other)
	{
		if (other.gameObject.tag == "Player" || other.gameObject.tag == "Sucatas")
		{
			   
			BaseChar bc2 = other.attachedRigidbody.gameObject.GetComponent<BaseChar>();
			
				// Without an owner the hitbox itself is the attacker.
				bc2.ReactAttack(str_direction,  pushDistance, dmgDeal, staggerAmount, 0, bc != null ? bc.gameObject : gameObject);
			// Zero keeps whatever cooldown ReactAttack set.
			if(changeCooldown != 0)
			{
				bc2.hitCooldown = Time.time + changeCooldown;
			}
					
				if(bc != null)
				{
				 bc.FallBack();
				}
			
			gameObject.SetActive(false);
		}
		
	}
}
