/*
 * Defines three maps of named actions, one per game mode, each holding the five shared on-foot
 * actions plus five of its own. Each typed property looks its action up by name in its map. Enable
 * and Disable switch all three maps together. Because every map holds Move, Look, Jump, Sprint and
 * Change Game Mode, one press of such a name reaches each enabled map that holds it.
 */
using System.Linq;
using UnityEngine.InputSystem;

/// <summary>
/// The project's input actions, in the shape of the class that Unity generates from them: one map
/// per game mode, each action a property.
/// </summary>
public class PlayerControls
{
    public OnFootActions OnFoot { get; } = new OnFootActions();
    public BuildingActions Building { get; } = new BuildingActions();
    public MagicActions Magic { get; } = new MagicActions();

    public void Enable()
    {
        OnFoot.Enable();
        Building.Enable();
        Magic.Enable();
    }

    public void Disable()
    {
        OnFoot.Disable();
        Building.Disable();
        Magic.Disable();
    }

    // The OnFoot actions stand in every map; the other maps add their own.
    public class OnFootActions : InputActionMap
    {
        /// <summary>
        /// The extra names follow the shared five; a name given twice makes the map's constructor
        /// throw, since its dictionary takes each name once.
        /// </summary>
        public OnFootActions(params string[] more)
            : base(new[] { "Move", "Look", "Jump", "Sprint", "Change Game Mode" }.Concat(more).ToArray()) { }

        public InputAction Move => this["Move"];
        public InputAction Look => this["Look"];
        public InputAction Jump => this["Jump"];
        public InputAction Sprint => this["Sprint"];
        public InputAction ChangeGameMode => this["Change Game Mode"];
    }

    public class BuildingActions : OnFootActions
    {
        public BuildingActions()
            : base("Change Building Mode", "Change Scale Mode", "Scale/Rotate X", "Scale/Rotate Y", "Scale/Rotate Z") { }

        public InputAction ChangeBuildingMode => this["Change Building Mode"];
        public InputAction ChangeScaleMode => this["Change Scale Mode"];
        public InputAction ScaleRotateX => this["Scale/Rotate X"];
        public InputAction ScaleRotateY => this["Scale/Rotate Y"];
        public InputAction ScaleRotateZ => this["Scale/Rotate Z"];
    }

    public class MagicActions : OnFootActions
    {
        public MagicActions()
            : base("Zoom In", "Zoom Out", "Explode Self", "Explode Other", "Teleport") { }

        public InputAction ZoomIn => this["Zoom In"];
        public InputAction ZoomOut => this["Zoom Out"];
        public InputAction ExplodeSelf => this["Explode Self"];
        public InputAction ExplodeOther => this["Explode Other"];
        public InputAction Teleport => this["Teleport"];
    }
}
