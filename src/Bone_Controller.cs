/*
 * Damages a Player or Sucatas collider on first contact and otherwise counts a miss for its
 * thrower; either way the projectile is destroyed after that one collision.
 */
using UnityEngine;

public class Bone_Controller : MonoBehaviour {
	public BR_Controller sender;
    public int damage;
	// Use this for initialization
	void Start () {
        GetComponent<AudioSource>().Play();
	}
	
	// Update is called once per frame
	void Update () {
	    
	}
	void OnCollisionEnter(Collision collision) 
	{
		if (sender != null)
		{
            if (collision.contacts[0].otherCollider.tag == "Player" || collision.contacts[0].otherCollider.tag == "Sucatas")
			{
				// The BaseChar sits on the collider's parent; the hit uses force 100, stagger 10
				// and no critical chance.
				collision.contacts[0].otherCollider.gameObject.transform.parent.
				GetComponent<BaseChar>().ReactAttack(rigidbody.velocity.normalized, 100, damage,10, 0, sender.gameObject);
                
                sender.FallBack();
            }
			else
			{
				sender.throwmisses++;
				// Four misses since the last hit switch the thrower to melee at 125 units.
				if (sender.throwmisses >= 4)
				{
					sender.melee = true;
					sender.distToMove = 125;
				}
			}
		}
		Destroy(gameObject);
	}
}
