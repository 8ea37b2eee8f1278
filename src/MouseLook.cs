using UnityEngine;

public class MouseLook : MonoBehaviour
{

    //.................MOUSE CONTROL VARIABLES................//
    #region Variables

    [Header("Mouse Variables")]
    [Range(0f, 1f)] public float mouseSens; //Mouse Sensitivity
    public Transform playerBody;          //Player Couldn't be synced 
    private float xRot; //values storage 
    private float mouseX = 0f;              
    private float mouseY = 0f;

    #endregion

    private void Start()
    {
        //Cursor 
        Cursor.lockState = CursorLockMode.Locked;
    }
    private void Update()
    {

        //..............Cursor INPUT................//

        MouseInput();

        
            // Escape frees the cursor and a left click locks it again, checked every frame while
            // held.
            if(Input.GetKey(KeyCode.Escape)) //Unlocks the cursor from the screen
                    {
                        Cursor.lockState = CursorLockMode.None;
                    }
                    
                    if(Input.GetKey(KeyCode.Mouse0)) //Locks the cursor on the screen
                    {
                         Cursor.lockState = CursorLockMode.Locked;
                    }
    }

    //..............MOUSE INPUT METHOD................//
    private void MouseInput()
    {
        mouseX = Input.GetAxis("Mouse X") * mouseSens;
        mouseY = Input.GetAxis("Mouse Y") * mouseSens;

        // Subtracted so moving the mouse up gives a negative pitch, which tilts the view upward.
        xRot -= mouseY;
        // Limits pitch to straight up or down, so the view cannot flip past vertical.
        xRot = Mathf.Clamp(xRot, -90, 90); //Clamping the camera rotation to 90 and minus 90 so it doesn't twist 

        // Only this object pitches; yaw is applied to playerBody so the body turns and the head
        // tilts.
        transform.localRotation = Quaternion.Euler(xRot, 0f, 0f); //Vector 3 Made into Quaternion
        // mouseX is not scaled by Time.deltaTime, so turn speed depends on raw mouse delta and
        // mouseSens.
        playerBody.Rotate(Vector3.up * mouseX);
    }
}
