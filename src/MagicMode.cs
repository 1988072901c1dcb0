using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MagicMode : MonoBehaviour
{
    private Camera playerCamera;
    private Vector3 basePosition;
    private Vector3 previousPosition;
    [SerializeField]
    private bool usingTool;

    [Header("Magic Variables")]
    [SerializeField]
    private float explodeForce;

    [SerializeField]
    private GameObject box;

    private void Start()
    {
        playerCamera = GameObject.Find("Player Camera").GetComponentInChildren<Camera>();
    }

    private void OnEnable()
    {
        PlayerControlManager.Controls.Magic.ExplodeSelf.performed += Explode;
        PlayerControlManager.Controls.Magic.ExplodeOther.performed += ExplodeOther;
        PlayerControlManager.Controls.Magic.Teleport.performed += Teleport;
    }

    private void OnDisable()
    {
        PlayerControlManager.Controls.Magic.ExplodeSelf.performed -= Explode;
        PlayerControlManager.Controls.Magic.ExplodeOther.performed -= ExplodeOther;
        PlayerControlManager.Controls.Magic.Teleport.performed -= Teleport;
    }
    private void Explode(UnityEngine.InputSystem.InputAction.CallbackContext ctx)
    {
        GetComponentInChildren<Camera>().fieldOfView = 110;
        // Detaches the camera before the player object is destroyed so the view survives the
        // explosion.
        transform.Find("Player Camera").parent = null;

        // Runs on the camera's handler, which outlives the player, so the blocks are still removed.
        playerCamera.GetComponent<CameraHandler>().StartCoroutine(ExplodeObject(gameObject));
    }

    private void ExplodeOther(UnityEngine.InputSystem.InputAction.CallbackContext ctx)
    {
        Ray ray = new Ray(playerCamera.transform.position, playerCamera.transform.forward);
        RaycastHit hit;
        // Ignores colliders on the Ignore Raycast layer, with no distance limit.
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, ~(1 << LayerMask.NameToLayer("Ignore Raycast"))))
        {
            // If the object is not self and the object isn't tagged "Ground"
            if (hit.collider.gameObject != gameObject && !hit.collider.CompareTag("Ground"))
            {
                // On the camera's handler too, so the blocks still go if the player explodes itself.
                playerCamera.GetComponent<CameraHandler>().StartCoroutine(ExplodeObject(hit.collider.gameObject));
                return;
            }
        }
    }

    /// <summary>
    /// Replaces g with a 5x5x5 grid of physics blocks filling its collider bounds, then removes
    /// them after 30 seconds; g must have a Collider and the box prefab a Rigidbody.
    /// </summary>
    IEnumerator ExplodeObject(GameObject g)
    {
        // Plays from an object of its own at g's place, so destroying g does not cut it off.
        AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Audio/Strike SFX"), g.transform.position);
        List<GameObject> blocks = new List<GameObject>();

        //Breaks the game object into smaller game objects to visually appear as an explosion
        Bounds bounds = g.GetComponent<Collider>().bounds;
        Vector3 boundsSize = bounds.size;

        //How many blocks would you like to spawn in per axis? e.g would be 8x8x8 boxes if = 8
        int boxesPerAxis = 5;

        // Example: bounds 10x5x5 give blocks 2x1x1, centred in each cell from bounds.min.
        Vector3 boxSize = boundsSize / boxesPerAxis;
        Vector3 startPos = bounds.min;

        for (int x = 0; x < boxesPerAxis; x++)
        {
            for (int y = 0; y < boxesPerAxis; y++)
            {
                for (int z = 0; z < boxesPerAxis; z++)
                {
                    Vector3 position = startPos + new Vector3(
                        x * boxSize.x + boxSize.x / 2,
                        y * boxSize.y + boxSize.y / 2,
                        z * boxSize.z + boxSize.z / 2
                    );

                    GameObject newBox = Instantiate(box, position, Quaternion.identity);
                    newBox.transform.localScale = boxSize;
                    newBox.GetComponent<Rigidbody>().AddForce(Random.insideUnitSphere * (explodeForce * 25), ForceMode.Impulse);
                    blocks.Add(newBox);
                }
            }
        }
        // The coroutine runs on a behaviour that outlives g, so destroying g does not end it.
        Destroy(g);
        yield return new WaitForSeconds(30f);
        foreach (GameObject b in blocks)
        {
            // Blocks may already be destroyed elsewhere; the null check skips them.
            if (b != null)
                Destroy(b);
        }

    }
    private void Teleport(UnityEngine.InputSystem.InputAction.CallbackContext ctx)
    {
        Ray ray = new Ray(playerCamera.transform.position, playerCamera.transform.forward);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, ~(1 << LayerMask.NameToLayer("Ignore Raycast"))))
        {
            CharacterController controller = GetComponent<CharacterController>();

            if (controller != null)
            {
                // Example: hitting a floor with normal up puts the target 2 units below the
                // surface point; Move then stops at colliders on the way.
                Vector3 targetPosition = hit.point - hit.normal * 2;
                Vector3 movement = targetPosition - transform.position;
                controller.Move(movement);
            }
        }
    }
}
