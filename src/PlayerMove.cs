/*
 * Moves a character-controller player using the shared input controls, listening on whichever of
 * the three action maps is active. Callbacks store the move input and set the jump speed; each
 * physics step then moves the player relative to the camera, applies gravity and respawns the
 * player at a set point if they fall below a height. The vertical velocity is shared: Jump sets
 * it, ApplyGravity changes it and HandleMovement applies it.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class PlayerMove : MonoBehaviour
{
    private CharacterController characterController;
    private Animator animator;

    [Header("Player Variables")]
    private Vector2 movementInput = Vector2.zero;
    private Vector3 playerVelocity;

    [SerializeField]private int gamemode = 0;

    private Camera playerCamera;

    [SerializeField] private float deathYThreshold;
    [SerializeField] private Vector3 spawnPoint;
    
    //CONSTANTS
    private const float playerSpeed = 5f;
    private const float sprintMultiplier = 2f;
    /// <summary>
    /// The jump speed is derived from this value, so changing it changes how fast a jump leaves the
    /// ground while the jump height stays the same.
    /// </summary>
    private const float gravityValue = -29.43f;
    private const float jumpHeight = 3f;

    //JUMP
    [SerializeField] bool isGrounded;
    [SerializeField] private LayerMask groundLayer;

    //Box Stuff
    [SerializeField] private GameObject box;
    
    //ANIMATION & HASH
    private static readonly int IsWalking = Animator.StringToHash("IsWalking");
    private static readonly int IsSprinting = Animator.StringToHash("IsSprinting");
    private static readonly int IsGrounded = Animator.StringToHash("IsGrounded");
    private static readonly int JumpTrigger = Animator.StringToHash("Jump");
    


    //--------------------------------------------INIT--------------------------------------------
    
    private void Awake()
    {
        // Expects a child object named Player Camera; all movement directions are taken from it.
        playerCamera = transform.Find("Player Camera").GetComponent<Camera>();
        
        //Animator
        animator = GetComponent<Animator>();

        characterController = GetComponent<CharacterController>();
    }
    
    private void OnEnable()
    {
        // The same handlers go on all three maps because only one map is enabled at a time.
        // Controls is read from the manager's instance, so that manager must have woken first.
        PlayerControlManager.Controls.OnFoot.Move.performed += OnMove;
        PlayerControlManager.Controls.Building.Move.performed += OnMove;
        PlayerControlManager.Controls.Magic.Move.performed += OnMove;
        PlayerControlManager.Controls.OnFoot.Move.canceled += OnMoveCanceled;
        PlayerControlManager.Controls.Building.Move.canceled += OnMoveCanceled;
        PlayerControlManager.Controls.Magic.Move.canceled += OnMoveCanceled;
        PlayerControlManager.Controls.OnFoot.Jump.performed += Jump;
        PlayerControlManager.Controls.Building.Jump.performed += Jump;
        PlayerControlManager.Controls.Magic.Jump.performed += Jump;
       
    }
    
    private void OnDisable()
    {
        // Removes exactly the handlers added in OnEnable, so disabling and re-enabling adds no
        // duplicates.
        PlayerControlManager.Controls.OnFoot.Move.performed -= OnMove;
        PlayerControlManager.Controls.Building.Move.performed -= OnMove;
        PlayerControlManager.Controls.Magic.Move.performed -= OnMove;
        PlayerControlManager.Controls.OnFoot.Move.canceled -= OnMoveCanceled;
        PlayerControlManager.Controls.Building.Move.canceled -= OnMoveCanceled;
        PlayerControlManager.Controls.Magic.Move.canceled -= OnMoveCanceled;
        PlayerControlManager.Controls.OnFoot.Jump.performed -= Jump;
        PlayerControlManager.Controls.Building.Jump.performed -= Jump;
        PlayerControlManager.Controls.Magic.Jump.performed -= Jump;
    }


    private void OnMove(InputAction.CallbackContext ctx)
    {
        movementInput = ctx.ReadValue<Vector2>();
    }

    private void OnMoveCanceled(InputAction.CallbackContext ctx)
    {
        // Without this the last performed value would stay stored, and the player would keep
        // moving after release.
        movementInput = Vector2.zero;
    }
    
    //---------------------------------- UPDATE ========================================================================
    
    private void FixedUpdate()
    {
        // Movement runs before gravity, so a velocity change from gravity or a jump takes effect
        // on the next step; Time.deltaTime inside FixedUpdate gives the fixed step length.
        HandleMovement();
        ApplyGravity();
        if (transform.position.y < deathYThreshold)
        {
            KillPlayer();
        }

    }
    
    // ---------------------------------- Movement -----------------------------------------------------
    
    private void HandleMovement()
    {
        // Calculate movement direction relative to the camera
        Vector3 inputDirection = new Vector3(movementInput.x, 0f, movementInput.y);
        Vector3 forward = playerCamera.transform.forward;
        Vector3 right = playerCamera.transform.right;

        // Flattening and renormalizing stops a downward-tilted camera from shortening the step: a
        // forward of (0, -0.6, 0.8) becomes (0, 0, 1).
        forward.y = 0f;
        right.y = 0f;
        forward = forward.normalized;
        right = right.normalized;

        // Normalizing makes diagonal and partial input move at full speed, so inputs (1, 1) and
        // (0.3, 0) both give a direction of length one; zero input stays zero.
        Vector3 moveDirection = (forward * inputDirection.z + right * inputDirection.x).normalized;
        float speed;
        
        
        //check if player is sprinting
        if (!PlayerControlManager.Controls.OnFoot.Sprint.IsPressed() && 
            !PlayerControlManager.Controls.Building.Sprint.IsPressed() &&
            !PlayerControlManager.Controls.Magic.Sprint.IsPressed())
        {
            // Holding Sprint on any of the three maps doubles the speed from 5 to 10 units per
            // second.
            speed = playerSpeed;
        }
        else
        {
            speed = playerSpeed * sprintMultiplier;
        }
        
        Vector3 move = moveDirection * speed;
        move.y = playerVelocity.y;
        
        // Apply movement
        characterController.Move(move * Time.deltaTime);


        // Rotate player to face movement direction
        if (moveDirection.magnitude > 0.1f)
        {
            Quaternion targetRotation = Quaternion.LookRotation(moveDirection);
            // After the target faces the move direction, it is turned a further 90 degrees about
            // the vertical axis.
            targetRotation *= Quaternion.Euler(0, 90, 0);
            transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, 0.15f);
            
            //animation
            animator.SetBool(PlayerControlManager.Controls.OnFoot.Sprint.IsPressed() ||
                             PlayerControlManager.Controls.Building.Sprint.IsPressed() ||
                             PlayerControlManager.Controls.Magic.Sprint.IsPressed()
                             ? IsSprinting : IsWalking, true);
        }
        else
        {
            animator.SetBool(IsWalking, false);
            animator.SetBool(IsSprinting, false);
        }
        
        //animation set grounded
        isGrounded = characterController.isGrounded;
        // Stored for Jump, which reads the grounded state from the last physics step.
        animator.SetBool(IsGrounded, isGrounded);
    }

    //-------------------------------------------- Gravity --------------------------------------------

    private void ApplyGravity()
    {
        // Check if player is grounded to reset falling velocity
        if (!characterController.isGrounded)
        {
            // While airborne, vertical speed drops by 29.43 per second; at a 0.02 s step that is
            // about 0.59 per step.
            playerVelocity.y += gravityValue * Time.deltaTime;
        }
        else if (playerVelocity.y < 0)
        {
            playerVelocity.y = -2f; // Reset to small negative value to keep grounded
        }
    }
    
    //-------------------------------------------- JUMP --------------------------------------------

    private void Jump(InputAction.CallbackContext ctx)
    {
        // A press in midair does nothing, because the check uses the grounded flag from the last
        // physics step.
        if (!isGrounded) return;
        
        animator.SetTrigger(JumpTrigger);
        // This is the speed needed to rise jumpHeight under this gravity: sqrt(2 × 3 × 29.43) ≈
        // 13.29 units per second, reaching the top in about 0.45 s. Because the value is positive,
        // ApplyGravity does not reset it while the player is still grounded.
        playerVelocity.y = Mathf.Sqrt(2f * jumpHeight * -gravityValue);
        
    }

    
    //-------------------------------------------- Methods --------------------------------------------

    private void KillPlayer()
    {
        // Placed with the controller off, as a Move from below level geometry would stop on it;
        // the fall's speed is not kept.
        characterController.enabled = false;
        transform.position = spawnPoint;
        characterController.enabled = true;
        playerVelocity = Vector3.zero;
    }
    
}
