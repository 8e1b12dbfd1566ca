/*
 * Animates an enemy sprite and kicks the player on trigger contact. In normal mode the sprite
 * flips between two frames at random intervals; in rage mode it alternates two other frames every
 * 0.3 s. Both trigger handlers push the player horizontally, damage the player's BaseChar, show
 * the kick sprite and set the shared interval field to hold that sprite for one second. Damage is
 * gated by the player's hitCooldown, so a kick lands at most once per hazardCooldown seconds.
 */
using UnityEngine;

public class CientistaKick : MonoBehaviour {

	
	public Vector3 str_direction;
	public float pushDistance;
	public int dmgDeal;
	public int staggerAmount;
	public float hazardCooldown;
	Vector3 pushDirection;
	public tk2dSprite thisSprt;
	
	public float interval;
	public bool rage = false;
		
	bool setit = false;
	
	public AudioClip kickSFX;
	public AudioClip laughSFX;
	public AudioClip moanSFX;
	// Use this for initialization
	void Start () {
	
	}
	
	void Update()
	{
		if(Time.time > interval && !rage)
		{
			// The next idle frame comes between 0.5 and 1.5 s later.
			interval = Time.time + (Random.Range(0.0f,1.0f)+0.5f);
			
			// The integer overload excludes its upper bound, so this yields 0 or 1 with even odds.
			if(Random.Range(0,2) == 1)
			{
				thisSprt.SetSprite(84);
			}
			else
			{
				thisSprt.SetSprite(88);
			}
			
		}
		else if(Time.time > interval)
		{
			interval = Time.time + 0.3f;
			
			if(setit)
			{
				thisSprt.SetSprite(83);
			}
			else
			{
				thisSprt.SetSprite(84);
			}
			// Toggling setit makes rage mode alternate frames 83 and 84.
			setit = !setit;
			
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Player")
		{
			
			pushDirection = other.transform.position - transform.position;
			
			pushDirection.Normalize();
			// Zeroing y after normalizing keeps the push horizontal but shortens it when the
			// player is higher or lower. For example, (0.6, 0.8, 0) becomes (0.6, 0, 0).
			pushDirection.y = 0;
			str_direction = pushDirection;
			// Here the push and hit sound are applied on every entry; only damage waits for the
			// cooldown.
			other.attachedRigidbody.AddForce(pushDirection * pushDistance* other.attachedRigidbody.drag,ForceMode.VelocityChange);
			
			 
			//pushback
			BaseChar bc = other.attachedRigidbody.gameObject.GetComponent<BaseChar>();
			bc.audioSRC.PlayOneShot(bc.hitSFX);
			if(bc.hitCooldown < Time.time)
			{
				bc.ReactAttack(pushDirection,  0, dmgDeal, 0, 0, gameObject);
				thisSprt.SetSprite("Cientista Kick");
				MusicManager.instance.MscSRC.PlayOneShot(kickSFX);
				interval = Time.time + 1;
				bc.hitCooldown = Time.time + hazardCooldown;
			}
		}

	}
	
	void OnTriggerStay(Collider other)
	{
		if (other.gameObject.tag == "Player")
		{
			pushDirection = other.transform.position - transform.position;
			pushDirection.Normalize();
			pushDirection.y = 0;
			str_direction = pushDirection;
			
			//pushback
			BaseChar bc = other.gameObject.transform.parent.GetComponent<BaseChar>();
			if(bc.hitCooldown < Time.time)
			{
				bc.ReactAttack(pushDirection,  0, dmgDeal, 0, 0, gameObject);
				thisSprt.SetSprite("Cientista Kick");
				interval = Time.time + 1;
				bc.hitCooldown = Time.time + hazardCooldown;
				MusicManager.instance.MscSRC.PlayOneShot(kickSFX);
				// An impulse scaled by mass gives the same velocity change as the push in
				// OnTriggerEnter.
				other.attachedRigidbody.AddForce(pushDirection * other.attachedRigidbody.mass * pushDistance * other.attachedRigidbody.drag,ForceMode.Impulse);
				bc.audioSRC.PlayOneShot(bc.hitSFX);
			}
			
		}

	}
}
