using Mirror;
using UnityEngine;

public class Movement : NetworkBehaviour
{
    private CharacterController cc;
    private TagScript TS;                   // Access tag script 
    private CannonManager CM;               // Access cannon manager
    
    #region Variables

    private float xMove;                    // Movement values storage
    private float zMove;                   
    private const float gravity = -9.81f;               // Gravity Value
    private bool isGrounded;                // Checks if player is on ground
    private Vector3 moveDir;                // Stores movement into vector3
    private Vector3 velocity;               // Velocity Stored ^_^

    [Header("Movement Variables")]
    public float moveSpeed;                 // Movement speed Variable 
    public float moveSpeedSprinting;        // Player speed when sprinting 
    public float jumpHeight;                // Jump speed Variable

    [Header("GroundCheck Variables")]
    public Transform groundCheck;           // Holds the empty gameObject which checks for ground
    [Range(0f, 0.5f)] public float sphereRadius;    // Radius variable for ground check object
    public LayerMask groundMask;                    // Searches for specific layermask
    
    [Header("Keybinds")]
    public KeyCode SprintKey;               // Sprint keycode
    public KeyCode JumpKey;                 // Jumping keycode

    public Camera cam;

    #endregion

    private void Start()
    {
        cc = GetComponent<CharacterController>();
        TS = GetComponent<TagScript>();
        CM = GetComponent<CannonManager>();

        // Remote players keep their avatar visible but their camera is switched off so only the
        // local camera renders.
        if(!isLocalPlayer)
        {
            cam.gameObject.SetActive(false);
            //then avatar won't have the view of the camera but can still see the avatar inside the lobby
        }
    }
    
    
    private void Update()
    {
        // Input is read and movement applied only for the player this client owns.
        if(isLocalPlayer)
        {
            TS.Tagging();
            CM.Fire();
            Move();
            
            return;
        }




    }
    
    
    private void MoveInput()                    // Movement Input 
    {
        xMove = Input.GetAxisRaw("Horizontal");
        zMove = Input.GetAxisRaw("Vertical");

        moveDir = transform.right * xMove + transform.forward * zMove;
        // Normalized so diagonal input is not faster, e.g. (1,0,1) becomes length 1 rather than
        // about 1.41.
        moveDir = moveDir.normalized;
    }
    
    private void MoveSpeeds()                   // Move speed and bonuses
    {
        if(Input.GetKey(SprintKey))
        {
            // Horizontal movement is a separate Move call from the vertical one in Jump.
            cc.Move(moveSpeedSprinting * Time.deltaTime * moveDir);
        }else
        {
            cc.Move(moveSpeed * Time.deltaTime * moveDir);
        }
    }

    private void Move()                         // Momvement Methods 
    {
        MoveInput();                            // Called Movement Method
        MoveSpeeds();                           // Called Movement Methods
        Jump();

    }

    
    private void Jump()                         // Jump Method
    {
        isGrounded = Physics.CheckSphere(groundCheck.position, sphereRadius, groundMask);

        // A small downward pull instead of zero keeps the controller pressed onto the ground so
        // the sphere check stays true on slopes and steps.
        if(isGrounded && velocity.y < 0)
        {
            velocity.y = -2f;
        }

        // GetKey, not GetKeyDown, so holding the key jumps again on each landing.
        if(Input.GetKey(JumpKey) && isGrounded)
        {
            // From v = sqrt(2gh): with jumpHeight 2 and gravity -9.81, v is about 6.26 upward.
            velocity.y = Mathf.Sqrt(jumpHeight * -2f * gravity);
        }
        
        // Gravity is added per second squared; the next line multiplies by deltaTime again to turn
        // velocity into distance.
        velocity.y += gravity * Time.deltaTime;     //Falls at increasing speed

        cc.Move(velocity * Time.deltaTime);         //Finally moves the player with all of the set values
    }
}
