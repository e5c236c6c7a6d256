/*
 * Turns an effect id into a clip and volume through the overridable GetClip, then hands the clip
 * to the scene's SfxManager. Playback can be without a position, at a fixed position, on a target,
 * or as a loop keyed by object and id. Subclasses supply GetClip; the base version logs an error
 * and returns null.
 */
using UnityEngine;

[AddComponentMenu("")]
public class SfxPlayerBase : MonoBehaviour
{
	#region SFX Player functions
	
	public void Play(game.SfxId effect)
	{
		float volume;
		AudioClip clip = GetClip(effect, out volume);
		if(clip != null)
		{
			m_sfxManager.Play(clip, volume);
		}
	}
	
	/// <summary>
	/// Plays the sfx at a fixed position using the sfx manager
	/// </summary>
	/// <param name="effect">Effect.</param>
	/// <param name="position">Position.</param>
	public void Play(game.SfxId effect, Vector3 position)
	{
		float volume;
		AudioClip clip = GetClip(effect, out volume);
		if(clip != null)
		{
			m_sfxManager.Play(position, clip, volume);
		}
	}
	
	public void Play(game.SfxId effect, Transform target)
	{
		float volume;
		AudioClip clip = GetClip(effect, out volume);
		if(clip != null)
		{
			m_sfxManager.Play(target, clip, volume);
		}
	}
	
	public void StartLoop(game.SfxId effect, GameObject obj)
	{
		float volume;
		AudioClip clip = GetClip(effect, out volume);
		if(clip != null)
		{
			// The id cast to int is the loop key, so StopLoop with the same object and id finds
			// this loop.
			m_sfxManager.StartLoop(obj, (int)effect, clip, volume);
		}
	}
	
	public void StopLoop(game.SfxId effect, GameObject obj)
	{
		m_sfxManager.StopLoop(obj, (int)effect);
	}
	#endregion
	
	#region Overrideable functions and properties
	
	public virtual AudioClip GetClip(game.SfxId effectId, out float volume)
	{
		volume = 0;
		
		game.Log.Error("Not implemented. Cannot play SFX {0}", effectId);
		return null;
	}
	#endregion
	
	protected SfxManager m_sfxManager;
	
	protected virtual void Start () 
	{
		// The manager is looked up once here, so a Play call before Start runs finds it unset, and
		// a subclass that overrides Start must call this version.
		m_sfxManager = FindObjectOfType<SfxManager>();
	}
}
