/*
 * Copies the text of the assigned TextAsset into the Text component on the same object when it
 * wakes.
 */
using UnityEngine;
using UnityEngine.UI;


[AddComponentMenu("Game/Credits")]
public class Credits : MonoBehaviour
{
   public TextAsset m_credits;
   
   private void Awake()
   {
      game.Debugger.Assert(m_credits != null);
      
      GetComponent<Text>().text = m_credits.text;
   }
}
