/// <summary>
/// Component with an empty Awake and no behaviour of its own.
/// </summary>
[UnityEngine.AddComponentMenu("Game/Help Bubble Small")]
public class HelpBubbleSmall : UnityEngine.MonoBehaviour
{
    void Awake()
    {
    }
}
