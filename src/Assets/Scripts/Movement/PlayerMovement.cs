/*
 * Moves the player on the ground plane each frame from the Horizontal and Vertical axes, unless
 * the pause menu has set isMenuEnabled. It also tells the camera animator whether the player is
 * walking.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    public bool isMenuEnabled;

    public CharacterController controller;
    public Vector3 movement;
    public float playerSpeed;
    public Animator cameraAnimator;
    public bool isWalking;

    // Update is called once per frame
    void Update()
    {
        if (!isMenuEnabled) {
            Move();
        }   
    }

    public void Move()
    {
        float horz = Input.GetAxis("Horizontal");
        float vert = Input.GetAxis("Vertical");

        movement = transform.right * horz + transform.forward * vert;
        movement.y = 0;
        controller.Move(movement * playerSpeed * Time.deltaTime);

        // The walking flag follows the controller's measured speed after the move, above 10 units
        // per second, rather than raw input.
        if (controller.velocity.magnitude > 10f)
        {
            isWalking = true;
        }

        else {
            isWalking = false;
        }
 
        // idle anim
        cameraAnimator.SetBool("isWalking", isWalking);
    }
}
