/*
 * Keeps one shared input-control object that survives scene loads, and makes sure only one of its
 * three action maps (OnFoot, Building or Magic) is enabled at a time. The first instance to wake
 * creates the controls; any later copy destroys itself. Each map's ChangeGameMode action steps
 * through the modes, and SetGameMode does the switching for both that cycle and outside callers.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class PlayerControlManager : MonoBehaviour
{
    private static PlayerControlManager instance;
    private PlayerControls controls;
    public static PlayerControls Controls => instance.controls;

    public enum GameMode { OnFoot, Building, Magic }
    private GameMode currentMode = GameMode.OnFoot;
    public static GameMode CurrentMode => instance.currentMode;

    private void Awake()
    {
        // Singleton pattern to persist across scenes
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            InitializeControls();
        }
        else
        {
            Destroy(gameObject);
        }
    }
    
    private void InitializeControls()
    {
        // Runs only on the surviving instance, so a duplicate never gets controls; that is why
        // OnEnable checks for null.
        controls = new PlayerControls();
        
        // Bind all ChangeGameMode actions to the same cycle function
        controls.OnFoot.ChangeGameMode.performed += ctx => CycleGameMode();
        // Only the enabled map's action can fire, so exactly one of these three handlers runs per
        // press, whatever the mode.
        controls.Building.ChangeGameMode.performed += ctx => CycleGameMode();
        controls.Magic.ChangeGameMode.performed += ctx => CycleGameMode();
    }

    private void OnEnable()
    {
        // Enables only the current mode's map, OnFoot at the start.
        if (controls != null) SetGameMode(currentMode);
    }
    
    private void OnDisable()
    {
        controls?.Disable();
    }
    
    private void CycleGameMode()
    {
        // Steps OnFoot to Building to Magic and back to OnFoot; any other value restarts at
        // OnFoot.
        GameMode newMode = currentMode switch
        {
            GameMode.OnFoot => GameMode.Building,
            GameMode.Building => GameMode.Magic,
            GameMode.Magic => GameMode.OnFoot,
            _ => GameMode.OnFoot
        };
        
        SetGameMode(newMode);
    }

    public static void SetGameMode(GameMode newMode)
    {
        if (instance == null) return;
        
        // All three maps are turned off first, so after the switch only the chosen map is live; a
        // value outside the three cases leaves none enabled, though the mode is still stored.
        instance.controls.OnFoot.Disable();
        instance.controls.Building.Disable();
        instance.controls.Magic.Disable();

        switch (newMode)
        {
            case GameMode.OnFoot:
                instance.controls.OnFoot.Enable();
                break;
            case GameMode.Building:
                instance.controls.Building.Enable();
                break;
            case GameMode.Magic:
                instance.controls.Magic.Enable();
                break;
        }
    
        instance.currentMode = newMode;
        Debug.Log($"Switched to {newMode} mode");
    }
}
