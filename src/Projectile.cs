using UnityEngine;
using Mirror;

public class Projectile : NetworkBehaviour
{

    //..................PROJECTILE MANAGEMENT................//
    private Rigidbody rb;
    public override void OnStartServer() //happens when snowball is created
    {
        // The server removes every snowball after destroyAfter seconds even if it hits nothing.
        Invoke(nameof(DestroySelf), destroyAfter); //deletes object after a set amount of time
    }

    //...............PROJECTILE VARIABLES..................//
    private float destroyAfter = 2f; 
    private float fireSpeed = 30f; 

    private void Start() //otherwise the ball wouldnt be fired out of the cannon
    {
        rb = GetComponent<Rigidbody>(); //grabs rigidbody 
        // Runs wherever the object exists, so each client pushes its own copy forward.
        rb.AddForce(transform.forward * fireSpeed, ForceMode.Impulse); //Adds force in forward motion
    }

    [Server]        // Destroys snowball on server 
    void DestroySelf()
    {
        NetworkServer.Destroy(gameObject); //destroys game object
    
    }

    /// <summary>
    /// Runs only on the server; any trigger contact removes the snowball for all clients.
    /// </summary>
    [ServerCallback] // The server object 
    private void OnTriggerEnter(Collider co)
    {
        DestroySelf();
    }
}
