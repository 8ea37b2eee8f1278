using System.Collections;
using Mirror;
using UnityEngine;

public class TagScript : NetworkBehaviour
{
    #region Variables

    public GameObject Arm;

    public float AttackCooldown;
    Animator anim;
    public bool IsAttacking;
    public Transform attackPoint;
    public float attackRange = 0.5f;
    public bool canAttack = true;

    #endregion

    private void Start()                    // Animator Retreival 
    {
      // Arm must have an Animator, or SwordAttack fails when it sets the trigger.
      anim = Arm.GetComponent<Animator>(); 
    }

    [Command]   // Does this on the Server
    void CmdAttack()
    {
        // canAttack is checked and changed on the server copy, so the cooldown is enforced there,
        // not on the client.
        if(canAttack)
        {
            SwordAttack();
        }
    }

    public void Tagging()                      // Player Tagging / Attack
    {
        if(Input.GetMouseButtonDown(0))        // if key for tagging is pressed
        {
            // Sent on every left click; the server drops it while the cooldown runs.
            CmdAttack();                        // Sends this request to server
        }
    }
    public void SwordAttack()
    {
        IsAttacking = true;                    // Attack is true
        canAttack = false;                     // Den makes it false
        
        anim.SetTrigger("Attack");             // Starts the attacking animation
        
        StartCoroutine(ResetAttackCoolDown());
        
    }
    
    
    private void OnDrawGizmos()             // Draws the gizmos for the sword attack
    {
        if (attackPoint == null)
            return;
        
        Gizmos.color = Color.black;
        
        Gizmos.DrawWireSphere(attackPoint.position, attackRange);
        
    }
    
    // Resets cooldown after a set amount of time and that enabless player to attack again
    private IEnumerator ResetAttackCoolDown()
    {
        
        // Both timers start together: IsAttacking clears after 1 second, canAttack after
        // AttackCooldown, so a cooldown under 1 second lets a new attack start while IsAttacking
        // is still true.
        StartCoroutine(ResetAttackBool());
        yield return new WaitForSeconds(AttackCooldown);
        canAttack = true;
    }

    private IEnumerator ResetAttackBool()
    {
        yield return new WaitForSeconds(1f); // <-- this will be our attack animation time
        IsAttacking = false;
        
    }
    
}
