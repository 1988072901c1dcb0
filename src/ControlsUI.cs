/*
 * Drives the on-screen control hints from input actions, setting which slots of controlsImages are
 * visible and which sprite each shows. A counter cycles through three layouts on every game-mode
 * action, and within the building layout isScaling picks a six-slot scale layout or a five-slot
 * rotate layout. Axis actions send both performed and canceled callbacks to ScaleUI, which swaps
 * each axis slot between a pressed and a released sprite. Sprites are picked by index from lists
 * that stay null until Start loads them.
 */
using System.Collections.Generic; // Needed for List<>
using System.Linq; // Needed for Linq (to grab all sprites from a file path)
using UnityEngine;
using UnityEngine.UI; // Needed for Image access
using UnityEngine.InputSystem;
public class ControlsUI : MonoBehaviour
{
    [Header("Conditions")]
    [SerializeField]
    private bool scalingUp;

    /// <summary>
    /// Holds 0, 1 or 2; ChangeGameMode advances it before drawing, so the layout drawn is for the
    /// new value.
    /// </summary>
    [SerializeField]
    private int gamemode;
    /// <summary>
    /// True selects the scale layout and sprites, false the rotate ones; only ChangeBuildingMode
    /// sets it false.
    /// </summary>
    [SerializeField]
    private bool isScaling;


    [Header("Images")]
    [SerializeField]
    private List<Image> controlsImages;

    [Header("Sprites")]
    private List<Sprite> scaleAxisImages;
    private List<Sprite> rotateAxisImages;

    [SerializeField]
    private Sprite buildGamemodeSprite;
    [SerializeField]
    private Sprite thirdPersonGamemodeSprite;
    [SerializeField]
    private Sprite magicGamemodeSprite;

    [SerializeField]
    private Sprite rotateModeSprite;
    [SerializeField]
    private Sprite scaleModeSprite;

    [SerializeField]
    private Sprite expandSprite;
    [SerializeField]
    private Sprite shrinkSprite;

    [SerializeField]
    private Sprite explodeSprite;
    [SerializeField]
    private Sprite teleportSprite;

    private void Start()
    {
        gamemode = 0;
        scalingUp = true;
        isScaling = true;
        // Grabs all .PNG Sprites from the Images/Axis Images Folder
        scaleAxisImages = Resources.LoadAll<Sprite>("Images/Axis Images/Scale").ToList(); 
        // ScaleUI and ChangeBuildingModeUI index these lists directly, so the Scale folder needs
        // at least 12 sprites and the Rotate folder at least 6.
        rotateAxisImages = Resources.LoadAll<Sprite>("Images/Axis Images/Rotate").ToList();

        // Since we start out in Building Mode, we just want to show the building gamemode image
        foreach(var image in controlsImages)
        {
            image.gameObject.SetActive(false);
        }
        // Slot 0 holds the game-mode icon in every layout; the other slots hold per-mode hints.
        controlsImages[0].gameObject.SetActive(true);
        controlsImages[0].sprite = buildGamemodeSprite;
    }

    private void OnEnable()
    {
        PlayerControlManager.Controls.OnFoot.ChangeGameMode.performed += ChangeGameMode;
        PlayerControlManager.Controls.Building.ChangeGameMode.performed += ChangeGameMode;

        // Building Mode Controls
        PlayerControlManager.Controls.Building.ChangeBuildingMode.performed += ChangeBuildingMode;
        PlayerControlManager.Controls.Building.ChangeScaleMode.performed += ChangeScaleMode;

        // OnGamepadInput
        PlayerControlManager.Controls.Building.ScaleRotateX.performed += ScaleUI;
        PlayerControlManager.Controls.Building.ScaleRotateY.performed += ScaleUI;
        PlayerControlManager.Controls.Building.ScaleRotateZ.performed += ScaleUI;

        // OnGamepadStop
        PlayerControlManager.Controls.Building.ScaleRotateX.canceled += ScaleUI;
        PlayerControlManager.Controls.Building.ScaleRotateY.canceled += ScaleUI;
        PlayerControlManager.Controls.Building.ScaleRotateZ.canceled += ScaleUI;

        PlayerControlManager.Controls.Magic.ChangeGameMode.performed += ChangeGameMode;
    }

    private void OnDisable()
    {
        PlayerControlManager.Controls.OnFoot.ChangeGameMode.performed -= ChangeGameMode;
        PlayerControlManager.Controls.Building.ChangeGameMode.performed -= ChangeGameMode;

        // Building Mode Controls
        PlayerControlManager.Controls.Building.ChangeBuildingMode.performed -= ChangeBuildingMode;
        PlayerControlManager.Controls.Building.ChangeScaleMode.performed -= ChangeScaleMode;

        // OnGamepadInput
        PlayerControlManager.Controls.Building.ScaleRotateX.performed -= ScaleUI;
        PlayerControlManager.Controls.Building.ScaleRotateY.performed -= ScaleUI;
        PlayerControlManager.Controls.Building.ScaleRotateZ.performed -= ScaleUI;

        // OnGamepadStop
        PlayerControlManager.Controls.Building.ScaleRotateX.canceled -= ScaleUI;
        PlayerControlManager.Controls.Building.ScaleRotateY.canceled -= ScaleUI;
        PlayerControlManager.Controls.Building.ScaleRotateZ.canceled -= ScaleUI;

        PlayerControlManager.Controls.Magic.ChangeGameMode.performed -= ChangeGameMode;
    }

    private void ChangeBuildingMode(InputAction.CallbackContext ctx)
    {
        if (isScaling) { isScaling = false; ChangeBuildingModeUI(ctx); }
    }

    private void ChangeScaleMode(InputAction.CallbackContext ctx)
    {
        // While scaling, the action flips the scale direction and swaps only slot 4; while
        // rotating it returns to the scale layout instead.
        if (isScaling)
        {
            scalingUp = !scalingUp;
            controlsImages[4].sprite = scalingUp ? shrinkSprite : expandSprite;
        }
        else
        {
            isScaling = true;
            ChangeBuildingModeUI(ctx);
        }
    }

    private void ChangeGameMode(InputAction.CallbackContext context)
    {
        // CHANGE GAMEMODE
        gamemode = (gamemode < 2) ? gamemode + 1 : 0;

        switch (gamemode)
        {
            case 0:
                SetControlImagesActive(1);
                controlsImages[0].sprite = buildGamemodeSprite;
                break;
            case 1:
                // The building layout always opens in scale mode; ChangeBuildingModeUI ignores its
                // context, so a default one is passed.
                isScaling = true;
                ChangeBuildingModeUI(new InputAction.CallbackContext());
                controlsImages[0].sprite = magicGamemodeSprite;
                break;
            case 2:
                SetControlImagesActive(3);
                controlsImages[0].sprite = thirdPersonGamemodeSprite;
                controlsImages[1].sprite = explodeSprite;
                controlsImages[2].sprite = teleportSprite;
                break;
            default:
                Debug.Log("Gamemode Not Found :(");
                break;
        }
    }
    private void ScaleUI(InputAction.CallbackContext context)
    {
        // Performed and canceled both land here; ReadValueAsButton gives true on press and false
        // once canceled resets the value, choosing the pressed or released sprite.
        if (isScaling)
        {
            //Activates when we are keyboard scaling
            switch (context.action.name)
            {
                case "Scale/Rotate X":
                    // Scale sprites come in pressed-then-released pairs per axis, 0 to 5 for
                    // scaling up and 6 to 11 for scaling down: X pressed while scaling up gives 0,
                    // released gives 1, and scaling down gives 6 and 7.
                    controlsImages[1].sprite = (context.ReadValueAsButton()) ? scalingUp ? scaleAxisImages[0] : scaleAxisImages[6] : (scalingUp)? scaleAxisImages[1]: scaleAxisImages[7];
                    break;
                case "Scale/Rotate Y":
                    controlsImages[2].sprite = (context.ReadValueAsButton()) ? scalingUp ? scaleAxisImages[2] : scaleAxisImages[8] : scalingUp ?scaleAxisImages[3]:scaleAxisImages[9];
                    break;
                case "Scale/Rotate Z":
                    controlsImages[3].sprite = (context.ReadValueAsButton()) ? scalingUp ? scaleAxisImages[4] : scaleAxisImages[10] : scalingUp? scaleAxisImages[5]: scaleAxisImages[11];
                    break;
                default:
                    Debug.Log("Unhandled action: " + context.action.name);
                    break;
            }
        }
        else
        {
            //Activates when we are rotating
            switch (context.action.name)
            {
                case "Scale/Rotate X":
                    // The rotate list orders its pairs Y, X, Z, so X uses 2 and 3 while Y uses 0
                    // and 1.
                    controlsImages[1].sprite = (context.ReadValueAsButton()) ? rotateAxisImages[2] : rotateAxisImages[3];
                    break;
                case "Scale/Rotate Y":
                    controlsImages[2].sprite = (context.ReadValueAsButton()) ? rotateAxisImages[0] : rotateAxisImages[1];
                    break;
                case "Scale/Rotate Z":
                    controlsImages[3].sprite = (context.ReadValueAsButton()) ? rotateAxisImages[4] : rotateAxisImages[5];
                    break;
                default:
                    Debug.Log("Unhandled action: " + context.action.name);
                    break;
            }
        }
    }

    private void ChangeBuildingModeUI(InputAction.CallbackContext context)
    {
        if (isScaling)
        {
            //Scaling
            SetControlImagesActive(6);
            controlsImages[1].sprite = scaleAxisImages[1]; // Scale X
            controlsImages[2].sprite = scaleAxisImages[3]; // Scale Y
            controlsImages[3].sprite = scaleAxisImages[5]; // Scale Z
            controlsImages[4].sprite = scalingUp? shrinkSprite : expandSprite; // (E) Scale Up -- Non Controller Only
            controlsImages[5].sprite = rotateModeSprite; // Rotate Mode
        } else
        {
            //Rotation
            SetControlImagesActive(5);

            controlsImages[1].sprite = rotateAxisImages[3]; // Rotate X
            controlsImages[2].sprite = rotateAxisImages[1]; // Rotate Y
            controlsImages[3].sprite = rotateAxisImages[5]; // Rotate Z
            controlsImages[4].sprite = scaleModeSprite; // Scale Mode
        }
    }

    private void SetControlImagesActive(int imagesToActivate)
    {
        // Sets First Images active
        for (int i = 0; i < imagesToActivate; i++)
        {
            controlsImages[i].gameObject.SetActive(true);
        }

        // Sets Other Images inactive
        for (int i = 0; i < controlsImages.Count - imagesToActivate; i++)
        {
            controlsImages[i + imagesToActivate].gameObject.SetActive(false);
        }
    }
}
