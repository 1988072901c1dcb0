/*
 * Turns look input into camera and head rotation and places the camera, with camTexture set as its
 * render target. Look callbacks only store the latest vector in lookDelta, and Update adds it to
 * yaw and pitch every frame, so the view keeps turning while input is held and stops once canceled
 * clears it. A flag set by the game-mode actions picks either an orbit behind the head with a
 * collision raycast or a pose fixed to the parent. Zoom actions swap field of view and sensitivity
 * together.
 */
using UnityEngine;
using UnityEngine.InputSystem;
public class CameraHandler : MonoBehaviour
{
    public Camera playerCamera;

    public bool usingGamepad;
    public float sensitivity = 0.25f;
    public float gamepadSensitivityMultiplier = 4f; 

    [SerializeField] private float orbitDistance = 8f;
    [SerializeField] private float cameraHeight = 6;

    /// <summary>
    /// Accumulated angles in degrees, seeded in Start from the head's local yaw and the camera's
    /// local pitch so rotation starts from the existing pose.
    /// </summary>
    private float yaw;
    private float pitch;
    private Transform head;

    private bool thirdPerson;
    [SerializeField]
    private RenderTexture camTexture;

    [SerializeField]
    private UnityEngine.UI.RawImage rawImage;
    private Vector2 lookDelta;

    private void Start()
    {
        thirdPerson = true;
        playerCamera = gameObject.GetComponent<Camera>();
        // Walks a fixed bone path under the parent's Armature; Find returns null for a missing
        // name, so a renamed bone makes the next Find call throw here.
        head = transform.parent.Find("Armature").Find("b.spine").Find("t.spine").Find("neck").Find("head");
        yaw = head.localEulerAngles.y;
        pitch = transform.localEulerAngles.x;
        playerCamera.allowMSAA = false;
        playerCamera.targetTexture = camTexture;

        PlayerControlManager.Controls.OnFoot.ChangeGameMode.performed += ctx => thirdPerson = false;
        PlayerControlManager.Controls.Building.ChangeGameMode.performed += ctx => thirdPerson = false;
        PlayerControlManager.Controls.Magic.ChangeGameMode.performed += ctx => thirdPerson = true;

        PlayerControlManager.Controls.Magic.ZoomIn.performed += ctx => playerCamera.fieldOfView = 15;
        PlayerControlManager.Controls.Magic.ZoomIn.performed += ctx => sensitivity = 0.05f;
        PlayerControlManager.Controls.Magic.ZoomOut.performed += ctx => playerCamera.fieldOfView = 90;
        PlayerControlManager.Controls.Magic.ZoomOut.performed += ctx => sensitivity = 0.25f;
    }

    // The look handlers are added on each enable, as OnDisable removes them.
    private void OnEnable()
    {
        PlayerControlManager.Controls.OnFoot.Look.performed += OnLookInput;
        PlayerControlManager.Controls.OnFoot.Look.canceled += OnLookCanceled;

        PlayerControlManager.Controls.Building.Look.performed += OnLookInput;
        PlayerControlManager.Controls.Building.Look.canceled += OnLookCanceled;

        PlayerControlManager.Controls.Magic.Look.performed += OnLookInput;
        PlayerControlManager.Controls.Magic.Look.canceled += OnLookCanceled;
    }

    private void OnDisable()
    {
        PlayerControlManager.Controls.OnFoot.Look.performed -= OnLookInput;
        PlayerControlManager.Controls.OnFoot.Look.canceled -= OnLookCanceled;

        PlayerControlManager.Controls.Building.Look.performed -= OnLookInput;
        PlayerControlManager.Controls.Building.Look.canceled -= OnLookCanceled;

        PlayerControlManager.Controls.Magic.Look.performed -= OnLookInput;
        PlayerControlManager.Controls.Magic.Look.canceled -= OnLookCanceled;
    }

    void Update()
    {
        UpdateCameraRotation();
    }

    private void OnLookInput(InputAction.CallbackContext context)
    {
        lookDelta = context.ReadValue<Vector2>();
    }

    private void OnLookCanceled(InputAction.CallbackContext context)
    {
        lookDelta = Vector2.zero;
    }

    private void UpdateCameraRotation()
    {
        // Example: a gamepad stick at full x of 1 adds 1 × 0.25 × 4 = 1 degree of yaw per frame,
        // while a mouse delta of 4 adds the same 1 degree with a multiplier of 1.
        float sensitivityMultiplier = usingGamepad ? gamepadSensitivityMultiplier : 1.0f;

        yaw += lookDelta.x * sensitivity * sensitivityMultiplier;
        pitch -= lookDelta.y * sensitivity * sensitivityMultiplier;

        if (thirdPerson)
        {
            pitch = Mathf.Clamp(pitch, -35f, 50f);
            transform.rotation = Quaternion.Euler(pitch, yaw, 0);
            if (head)
            {
                head.rotation = Quaternion.Euler(0, yaw, 0);
                // The orbit centres 0.75 below the head; with orbitDistance 8 and cameraHeight 6
                // the camera goes 8 units behind the head's forward and 6 up, 10 units from the
                // target.
                Vector3 targetPosition = new Vector3(head.position.x, head.position.y - 0.75f, head.position.z); 
                Vector3 desiredPosition = targetPosition + new Vector3(-head.forward.x * orbitDistance, cameraHeight, -head.forward.z * orbitDistance);
                // The direction is taken before the one-unit shift along the camera's right, so
                // the ray aims at the unshifted spot while its length, about 10.05 in the example,
                // includes the shift.
                Vector3 direction = (desiredPosition - targetPosition).normalized;
                
                desiredPosition += transform.right;
                float distance = Vector3.Distance(targetPosition, desiredPosition);
        
                RaycastHit hit;
                if (Physics.Raycast(targetPosition, direction, out hit, distance))
                {
                    // On a hit the camera stops half a unit short of the surface, toward the head,
                    // so it sits in front of the geometry rather than inside it.
                    transform.position = hit.point - direction * 0.5f;
                }
                else
                {
                    transform.position = desiredPosition;
                }
            }
        }
        // A camera that Explode Self left without a parent holds its pose.
        else if (transform.parent)
        {
            // Here the parent takes the yaw and the camera only the pitch, with a fixed -90 local
            // yaw, 3 units above the parent's origin.
            pitch = Mathf.Clamp(pitch, -90f, 80f); 
            transform.parent.localRotation = Quaternion.Euler(0, yaw, 0);
            transform.localRotation = Quaternion.Euler(pitch, -90, 0); 
            transform.localPosition = new Vector3(0, 3, 0);
        }
    }
}
