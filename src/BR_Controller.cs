/*
 * Runs one ranged boss. It builds its seven states once and takes hits through ReactAttack. It
 * also changes the shared fields melee, throwmisses, distToMove and hide, which the state objects
 * read every frame. A hit can stagger it into ReactState. A hit that leaves health below a set
 * fraction starts a fade-out and sends it fleeing. Its thrown projectiles call FallBack when they
 * hit, which restores ranged play.
 */
using UnityEngine;
using System.Collections;

public class BR_Controller : BaseChar
{
    /// <summary>
    /// When set, extraStart and FallBack keep the boss in melee mode for its whole life.
    /// </summary>
    public bool BoneRangerMelee;

    /// <summary>
    /// Idle may choose ThrowState inside this distance, and the ranged stand-off distance is
    /// derived from it.
    /// </summary>
    public float distThrow;
    public float distMelee;
    public bool hide;
    public bool flee;
    public bool melee;
    public float fleeStrength;
    /// <summary>
    /// Fraction of maxHealth below which a hit makes the boss hide and flee; with maxHealth 1000
    /// and 0.3 the threshold is 300.
    /// </summary>
    public float fleePercHealth;

    public float rangedRange;
    public int rangedDMG;
    public float throwcooldown;
    public float meleecooldown;
    public float hidecooldown;
    public float hidetime;
    public float attackcooldown;
    public Vector2 attacksCooldownTime;
    public AudioClip hideSFX;

    /// <summary>
    /// Incremented by Bone_Controller on each missed throw and reset to zero by FallBack.
    /// </summary>
    public int throwmisses;
    // Counts the Hide runs, so only the latest one shows the boss again.
    private int hideRun;

    private float timeToStop;
    private float dmgMult;

    // STATES
    public S_BR_Idle IdleState;
    public S_BR_Idle2 IdleState2;
    public S_BR_MoveToCell MoveState;
    public S_BR_Melee MeleeState;
    public S_BR_ReactHit ReactState;
    public S_BR_FleeToCell FleeState;
    public S_BR_Throw ThrowState;

    public override void extraStart()
    {
        IdleState = new S_BR_Idle (this);
        IdleState2 = new S_BR_Idle2 (this);
        MoveState = new S_BR_MoveToCell (this);
        MeleeState = new S_BR_Melee (this);
        ReactState = new S_BR_ReactHit (this);
        FleeState = new S_BR_FleeToCell(this);
        ThrowState = new S_BR_Throw(this);

        // The move states stop approaching inside distToMove, so ranged play stays 25 units inside
        // throw range; distThrow 400.7 gives 375 after the int cast.
        distToMove = (int)distThrow - 25;

        if (maxHealth == 0)
            maxHealth = 1000;
        if (health == 0)
            health = maxHealth;

        // CHECK FOR EVIL ARENA
        if (VarEvilArena.instance != null)
        {
            freezeDmg = 10000.0f;
        }
        if (BoneRangerMelee)
        {
            melee = true;
            distToMove = 125;
        }

        fsm.changeState(IdleState);
    }
    public override void Spawn()
    {
        StartCoroutine(Portal());
    }
    public override void ReactAttack( Vector3 dir, int force, int damage, int staggerval, int criticalChance, GameObject attacker)
    {
        audioSRC.PlayOneShot(hitSFX);

        // Computed on every hit, before the cooldown check, from the global and per-boss
        // multipliers.
        dmgMult = GameManager.instance.damageMultiplier * dmgMultiplier;

        // Hits inside hitCooldown only play the sound; they deal no damage and add no stagger.
        if (hitCooldown < Time.time)
        {
            stagger += staggerval;
            // Random.Range with ints excludes the upper bound, so the roll is 1 to 99; stagger 40
            // staggers on rolls 1 to 40, and any stagger resets stagger to zero.
            if (Random.Range(1, 100) <= stagger && staggerval > 0)
            {
                if (Random.Range(1, 100) <= criticalChance && criticalChance > 0)
                {
                    // A critical subtracts the damage here and again further down, so it costs
                    // twice the scaled damage.
                    health -= damage * dmgMult;
                    CommonScripts.CreateObjectFromResource("Graphics/CriticalHit", new Vector3(thisTransform.position.x, thisTransform.position.y + 100.0f, thisTransform.position.z), thisTransform.rotation);
                }
                criticalChance = 0;
                stagger = 0;
                rigidbody.AddForce(dir * force * thisRigidbody.mass * thisRigidbody.drag, ForceMode.Impulse);
                // If this same hit also drops health under the flee threshold, FleeState below
                // replaces this ReactState within the same call.
                fsm.changeState(ReactState);
            }
            if (frozen)
            {
                // Each hit while frozen takes 150 off frozenPercent; Unfreeze runs only when the
                // value lands exactly on zero.
                frozenPercent -= 150;
                if (frozenPercent == 0)
                {
                    Unfreeze();
                }
            }

            if (!instakill)
            {
                // With instakill set the cooldown is not renewed, so every hit lands.
                hitCooldown = Time.time + hitCooldownTime;
            }
           

          direction = -dir;

          health -= damage * dmgMult;  

          if (health <= 0)
          {
              KillMe();
              return;
          }
          else
          {
              // Each hit below the flee threshold starts another Hide coroutine; only the last
              // one shows the boss again.
              if (health < maxHealth * fleePercHealth)
              {
                  StartCoroutine(Hide());
                  fsm.changeState(FleeState);
              }
              else
              {
                // Above the threshold a hit shows the tint and cancels any fade that is running.
                FlashChangeColor(hitTint, 1.0f);
                  if (hide)
                  {
                      Unhide();
                  }
              }

          }


            HB.showAndHide();
        }

    }
    /// <summary>
    /// Fades to alphaTint over tweenTime (3 s) and holds for hidetime, then fades back; with
    /// hidetime 2, hide turns false after 3 + 2 + 3 = 8 s. The health bar's stayTime of 0 makes it
    /// fade along with the body.
    /// </summary>
    public IEnumerator Hide()
    {
        int run = ++hideRun;
        hide = true;
        tweenTime = 3.0f;
        ChangeColor(alphaTint, 3.0f);
        HB.stayTime = 0.0f;
        HB.fadeTime = tweenTime;
        yield return new WaitForSeconds(tweenTime);
        yield return new WaitForSeconds(hidetime);
        if (run != hideRun)
            yield break;
        ChangeColor(Color.white , 0.2f);
        yield return new WaitForSeconds(tweenTime);
        HB.stayTime = 3.0f;
        HB.fadeTime = 3.0f;
        hide = false;
    }
    /// <summary>
    /// Leaves hideRun unchanged, so a Hide run that is still waiting performs its own show step
    /// later.
    /// </summary>
    public void Unhide()
    {

        ChangeColor(Color.white, 0.2f);
        HB.stayTime = 3.0f;
        HB.fadeTime = 3.0f;
        hide = false;
    }
    /// <summary>
    /// The projectile calls this after a hit; it undoes the switch to melee that four misses may
    /// have made.
    /// </summary>
    public override void FallBack()
    {
        if (!BoneRangerMelee)
        {
            melee = false;
            throwmisses = 0;
            distToMove = (int)distThrow - 25;
        }
    }
}
