using UnityEngine;

/// <summary>
/// Keyboard and pointer input of the game; every flag reports a press made this frame, not a held
/// key.
/// </summary>
[AddComponentMenu("Game/Game Input")]
public class GameInput : MonoBehaviour, game.ITouchInput
{
    /// <summary>
    /// Pointer (mouse or touch) pressed this frame, or Space.
    /// </summary>
    public bool actionKeyDown
    {
        get { return Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Space); }
    }

    /// <summary>
    /// Escape (the back key on Android) pressed this frame.
    /// </summary>
    public bool escapeKeyDown
    {
        get { return Input.GetKeyDown(KeyCode.Escape); }
    }

    /// <summary>
    /// Return or Space pressed this frame.
    /// </summary>
    public bool playKeyDown
    {
        get { return Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Space); }
    }
}
