/*
 * Start records the camera's offset from the player. Each frame while the player object is active,
 * Update eases the camera toward the player plus that offset using SmoothDamp.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
   public Transform player;
    public float smoothTime = 0.5f;
    private Vector3 offset;
    /// <summary>
    /// Holds SmoothDamp's velocity between frames, so it must persist as a field rather than a
    /// local.
    /// </summary>
    private Vector3 velocity = Vector3.zero;

    void Start()
    {
        offset = transform.position - player.transform.position;
    }

    void Update()
    {
        if (player.gameObject.activeSelf)
        {
            Vector3 playerMidpoint = (player.position + player.position) / 2;
            Vector3 targetPosition = playerMidpoint + offset;
            transform.position = Vector3.SmoothDamp(transform.position, targetPosition, ref velocity, smoothTime);
            return;
        }
    }
}
