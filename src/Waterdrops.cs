/*
 * Plays the DropWater state on the attached Animator each time Show is called.
 */
using UnityEngine;

[AddComponentMenu("Game/Waterdrops")]
public class Waterdrops : MonoBehaviour
{
    private Animator m_animator;

    /// <summary>
    /// Static, so hashed once and shared by every instance.
    /// </summary>
    static readonly int DROP_WATER = Animator.StringToHash("DropWater");

    public void Show()
    {
        m_animator.Play(DROP_WATER);
    }

    void Awake()
    {
        m_animator = GetComponent<Animator>();
    }
}
