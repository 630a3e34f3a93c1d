using UnityEngine;

public class PlayerLook : MonoBehaviour
{
    public float mouseSens = 150f;
    public bool isMenuEnabled;
    private float xRotation = 0f, yRotation = 0f;    

    public Transform playerObject;

    // Start is called before the first frame update
    void Start()
    {
        // Locked and hidden so mouse movement drives the view instead of a cursor.
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (!isMenuEnabled) { 
        Look();
        }
    }

    // function relies on mouse input and modifies rotation fields in xyz
    public void Look()
    {
        // Input is scaled by deltaTime, e.g. 150 × 0.016 s ≈ 2.4 per unit of raw mouse movement.
        // Yaw turns playerObject rather than this transform.
        float mouseLookX = Input.GetAxisRaw("Mouse X") * Time.deltaTime * mouseSens;
        float mouseLookY = Input.GetAxisRaw("Mouse Y") * Time.deltaTime * mouseSens;

        xRotation -= mouseLookY;
        xRotation = Mathf.Clamp(xRotation, -90f, 90f);

        // reset the rotation transformation of the camera 
        transform.localRotation = Quaternion.Euler(0, yRotation, 0);

        // reset the rotation transform of the player to mouse input coords
        playerObject.Rotate(Vector3.up * mouseLookX);
    }
}
