/// <summary>
/// On Start, takes the next hint id from the game settings and assigns it to this object's
/// LocaText.
/// </summary>
[UnityEngine.AddComponentMenu("GameUI/Hint Text UI")]
public class HintTextUI : UnityEngine.MonoBehaviour
{
	//
	// MonoBehaviour
	//
    void Start()
    {
        game.TextId hintId = GameManager.gameSettings.GetNextHint();

        LocaText text = GetComponent<LocaText>();
        text.textId = hintId;
    }
}
