/*
 * Implements a short-lived hitbox that damages the first enemy it touches and then deactivates
 * itself. OnDisable restores the damage and push values captured in Start, so any boost set before
 * enabling lasts one activation.
 */
using UnityEngine;

public class DealDamage : MonoBehaviour {

	
	public Vector3 str_direction;
	public int pushDistance;
	public int dmgDeal;
	public int staggerAmount;
	public int criticalChance;
	
	int baseDmg, basePush;

	int count;
	// Use this for initialization
	void Start()
	{
		baseDmg = dmgDeal;
		basePush = pushDistance;
	}
	
	void OnEnable()
	{
		count = 0;
	}
	
	void OnDisable()
	{
		dmgDeal = baseDmg;
		pushDistance = basePush;
	}
	
	void FixedUpdate()
	{
		count++;
		// The count reaches 3 on the third physics step after enabling, so the hitbox lives at
		// most three steps.
		if (count > 2) {
			gameObject.SetActive(false);
		}
	}

	 

	//hitting object
	void OnTriggerStay(Collider other)
	{
		 
		if (other.gameObject.tag == "Enemy")
		{
			
			 
			other.gameObject.transform.parent.GetComponent<BaseChar>().ReactAttack(str_direction, pushDistance, dmgDeal, staggerAmount, criticalChance, gameObject);

			gameObject.SetActive(false);
			count = 0;
		}
	}
	

}
