/// <summary>
/// Empty component with no fields or methods of its own.
/// </summary>
public class LocaLanguageSwitcher : UnityEngine.MonoBehaviour {
}
