using Mirror;
using UnityEngine;

public class CannonManager : NetworkBehaviour
{
    //.................CANNON MANAGEMENT................//
    #region Variables

    //......Reference Variables ......//
    public GameObject snowBallPrefab;     // Variable holding snowball prefab
    public Transform firePoint;           // Variable holding blank gameObject of cannon barrel

    [Header("CannonTimers")]
    public float coolDownTime;            // What is the timer between shots 
    public float nextFireTime;            // Timer between shots
    
    #endregion

    /// <summary>
    /// Not called from this file; the cooldown is tracked on the client, and CmdFire itself does no
    /// time check.
    /// </summary>
    public void Fire()
    {

        //How much time has passed and is the player allowed to fire
                                                            
        if(Time.time > nextFireTime && Input.GetMouseButtonDown(0))
        {
            // Set before the command so a second click inside coolDownTime is ignored, e.g.
            // coolDownTime 0.5 at time 3.0 blocks until 3.5.
            nextFireTime = Time.time + coolDownTime;
            CmdFire();
        }
    }

    #region Mirror
    /// <summary>
    /// Runs on the server; the spawned snowball then appears on every client.
    /// </summary>
    [Command]
    void CmdFire()
    {

        //Instantiate and shoot a snowball
        NetworkServer.Spawn(Instantiate(snowBallPrefab, firePoint.position, firePoint.rotation));
    }
    #endregion
}
