/*
 * Keeps the minimap camera playerOffset above the player, looking straight down and turned with
 * the player's yaw.
 */
using UnityEngine;

public class minimap : MonoBehaviour
{
    [SerializeField] private Transform playerPos;
    [SerializeField] private float playerOffset;

    void Update()
    {
        transform.position = new Vector3(playerPos.position.x, playerPos.position.y + playerOffset, playerPos.position.z);
        transform.rotation = Quaternion.Euler(90f, playerPos.eulerAngles.y, 0);
    }
}
