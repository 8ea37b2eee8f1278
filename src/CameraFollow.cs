using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public Transform player;

    // Update is called once per frame
    void Update()
    {
        // Copies position only, not rotation; player must be assigned or this throws every frame.
        transform.position = player.transform.position;
    }
}
