/*
 * Breakable statue. Each attack subtracts the damage from health, shows the health bar and plays
 * the hit sound, and the other attack arguments are ignored. The statue plays a broken clip once
 * when health drops below half, and a shattered clip at zero or below. It starts in the inert
 * statue state.
 */
using UnityEngine;

public class Statue_Controller : BaseChar {

    public bool middlebreak;

    public override void ReactAttack(Vector3 dir, int force, int damage, int staggerval, int criticalChance, GameObject attacker)
    {
        health -= damage;
        HB.showAndHide();

        audioSRC.PlayOneShot(hitSFX);
        // middlebreak ensures the broken clip plays only once. With maxHealth 100 it plays on the
        // first hit that leaves health under 50. If one hit crosses both thresholds, the shattered
        // Play follows in the same call.
        if (health < (maxHealth * 0.5f) && !middlebreak)
        {
            aniSprite.Play("Statue - broken");
            middlebreak = true;
        }
        if (health <= 0)
        {
            aniSprite.Play("Estatua Sucatas - Shattered");
        }
    }

    public override void extraStart()
    {
        fsm.changeState(new S_SS_Statue(this));
    }
    public override void extraUpdate()
    {

    }
    public override void extraFixedUpdate()
    {

    }
    
}
