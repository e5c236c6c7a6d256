/// <summary>
/// Gives the intro animation its callbacks. Each Play method plays one sound through the SfxPlayer
/// found at Awake, and OnIntroAnimationEnd raises m_introEnd for its subscribers.
/// </summary>
[UnityEngine.AddComponentMenu("Game/Intro Animation Events")]
public class IntroAnimationEvents : UnityEngine.MonoBehaviour
{
    //
    // Attributes
    //

    private SfxPlayer m_player;

    //
    // Events
    //

    public delegate void HandleEvent();
    public event HandleEvent m_introEnd;

    //
    // Methods
    //
    public void OnIntroAnimationEnd()
    {
        // With no subscribers the event is null, and the call does nothing.
        if (m_introEnd != null) m_introEnd();
    }

    public void PlayDragonSurprise()
    {
        m_player.Play(game.SfxId.DragonSurprise);
    }

    public void PlayDragonFire()
    {
        m_player.Play(game.SfxId.DragonFire);
    }

    public void PlayFrogEyeClap()
    {
        m_player.Play(game.SfxId.FrogEyeClap);
    }

    public void PlayFrogLick()
    {
        m_player.Play(game.SfxId.FrogLick);
    }

    public void PlayFrogSurprise()
    {
        m_player.Play(game.SfxId.FrogSurprise);
    }

    public void PlayFrogCroak()
    {
        m_player.Play(game.SfxId.FrogCroak);
    }

    public void PlayFrogGag()
    {
        m_player.Play(game.SfxId.FrogGag);
    }

    void Awake()
    {
        // Takes the first active SfxPlayer in the scene, or null if there is none.
        m_player = UnityEngine.Object.FindObjectOfType<SfxPlayer>();
    }
}
