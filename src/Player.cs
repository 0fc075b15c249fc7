/*
 * Moves the character with a CharacterController relative to the camera's yaw, switches the idle
 * and jogging animations and the footstep sound, and applies gravity. Other scripts steer it
 * through three flags: isPick freezes it during pick-ups and hand-ins, isRotate allows or blocks
 * camera orbiting, and sapu marks the broom bought from the shop.
 */
using Cinemachine;
using UnityEngine;

public class Player : MonoBehaviour
{
    [Header("Player Stuff")]
    [SerializeField] private CharacterController control;
    private float speed = 12f;
    [Header("Gravitasi")]
    public float gravity = 19.62f;

    [Header("Animasi")]
    public Animator playerAnim;
    public bool isPick;
    private Vector3 velocity;

    [Header("Rotasi Kamera")]
    [SerializeField] private CinemachineFreeLook cineMachine;
    [SerializeField] private Transform cam;
    [SerializeField] private float roSpeed = 0.1f;
    public bool isRotate;
    float smooth;

    [Header("Equipment")]
    public bool sapu;

    [Header("sfx")]
    [SerializeField] private AudioSource sound;

    private void Start()
    {
        Cursor.lockState = CursorLockMode.Locked;
    }

    void Update()
    {
        float x = Input.GetAxis("Horizontal");
        float z = Input.GetAxis("Vertical");

        // Normalized, so diagonal input moves no faster than straight input; its length is either
        // 0 or 1.
        Vector3 penanda = new Vector3(x, 0, z).normalized;

        if(isPick)
        {
            sound.enabled = false;
            return;
        }

        else if (isPick == false && penanda.magnitude == 0 && playerAnim != null)
            {
            playerAnim.SetTrigger("idle");
            playerAnim.ResetTrigger("jogging");
            playerAnim.ResetTrigger("pickup");
            sound.enabled = false;
            }

        else if (penanda.magnitude >= 0.1f && playerAnim != null)
        {
            sound.enabled = true;
            playerAnim.SetTrigger("jogging");
            playerAnim.ResetTrigger("idle");
            playerAnim.ResetTrigger("pickup");
            // The heading is the input angle plus the camera's yaw: pressing right gives atan2(1,
            // 0) = 90°, and with the camera at 30° the result is 120°. The body turns toward it
            // smoothly over about roSpeed seconds, while movement uses the target angle at once,
            // at 12 units per second.
            float targetAngle = Mathf.Atan2(penanda.x, penanda.z) * Mathf.Rad2Deg + cam.eulerAngles.y;
            float sudutPutar = Mathf.SmoothDampAngle(transform.eulerAngles.y, targetAngle, ref smooth, roSpeed);
            transform.rotation = Quaternion.Euler(0, sudutPutar, 0);

            Vector3 kemana = Quaternion.Euler(0, targetAngle, 0) * Vector3.forward;
            control.Move(kemana.normalized * speed * Time.deltaTime);
        }

        // With isRotate false the free-look axes get zero max speed, so the camera cannot orbit
        // while the shop dialogue holds the cursor.
        if (isRotate)
        {
            cineMachine.m_XAxis.m_MaxSpeed = 225;
            cineMachine.m_YAxis.m_MaxSpeed = 4;
        }
        else if (!isRotate)
        {
            cineMachine.m_XAxis.m_MaxSpeed = 0;
            cineMachine.m_YAxis.m_MaxSpeed = 0;
        }

        // Gravity accumulates in velocity.y every frame the player is not picking, from 0 again
        // while on the ground.
        if (control.isGrounded && velocity.y < 0)
        {
            velocity.y = 0;
        }
        velocity.y -= gravity * Time.deltaTime;
        control.Move(velocity * Time.deltaTime);
        
    }
}
