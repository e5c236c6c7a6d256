/*
 * Maps each sound effect id to one of its sound banks and returns that bank's next clip with its
 * volume, for the Play methods inherited from SfxPlayerBase. OptionsWoosh and QualityWoosh share
 * one bank. Ids without a case log a warning and return null, which the base Play methods treat as
 * nothing to play. The bubble pick-up bank also has a pair of methods that play its first clip and
 * then its following clips directly through the sfx manager set up in the base Start.
 */
using UnityEngine;

[AddComponentMenu("Game/Sfx Player")]
public class SfxPlayer : SfxPlayerBase
{
	#region Sounds

	public game.SoundBank m_playerDie;
	public game.SoundBank m_scoreCount;
	public game.SoundBank m_buttonClick;
	public game.SoundBank m_optionsWoosh;
	public game.SoundBank m_itemFireHiss;
	public game.SoundBank m_chainSuccess;
	public game.SoundBank m_playerAction;
	public game.SoundBank m_bubblePickUp;
	public game.SoundBank m_bubblePop;
	public game.SoundBank m_frogEyeClap;
	public game.SoundBank m_frogLick;
	public game.SoundBank m_frogSurprise;
	public game.SoundBank m_frogCroak;
	public game.SoundBank m_frogGag;
	public game.SoundBank m_dragonFire;
	public game.SoundBank m_dragonSurprise;
	public game.SoundBank m_fishAppear;
	public game.SoundBank m_fishDisappear;
	public game.SoundBank m_plantOpen;
	public game.SoundBank m_plantClose;
	public game.SoundBank m_plantEat;
	public game.SoundBank m_waterSplash;
	public game.SoundBank m_waterTouch;
	public game.SoundBank m_crownWin;
	public game.SoundBank m_crownLose;
	public game.SoundBank m_hiscore;
	#endregion

	public override AudioClip GetClip(game.SfxId effect, out float volume)
	{
		// An out parameter has to be assigned on every path, so this default is set here; every
		// matched case overwrites it, and the unmatched path returns null anyway.
		volume = 1.0f;
		switch(effect)
		{
		case game.SfxId.PlayerAction:
			return GetClipAndVolume(m_playerAction, out volume);
		case game.SfxId.PlayerDie:
			return GetClipAndVolume(m_playerDie, out volume);
		case game.SfxId.BubblePickUp:
			return GetClipAndVolume(m_bubblePickUp, out volume);
		case game.SfxId.BubblePop:
			return GetClipAndVolume(m_bubblePop, out volume);
		case game.SfxId.ScoreCount:
			return GetClipAndVolume(m_scoreCount, out volume);
		case game.SfxId.ButtonClick:
			return GetClipAndVolume(m_buttonClick, out volume);
		case game.SfxId.OptionsWoosh:
		// Both woosh ids fall through to the same options bank.
		case game.SfxId.QualityWoosh:
			return GetClipAndVolume(m_optionsWoosh, out volume);
		case game.SfxId.ItemFireHiss:
			return GetClipAndVolume(m_itemFireHiss, out volume);
		case game.SfxId.ScoreChainSuccess:
			return GetClipAndVolume(m_chainSuccess, out volume);
		case game.SfxId.FrogEyeClap:
			return GetClipAndVolume(m_frogEyeClap, out volume);
		case game.SfxId.FrogLick:
			return GetClipAndVolume(m_frogLick, out volume);
		case game.SfxId.FrogSurprise:
			return GetClipAndVolume(m_frogSurprise, out volume);
		case game.SfxId.FrogCroak:
			return GetClipAndVolume(m_frogCroak, out volume);
		case game.SfxId.FrogGag:
			return GetClipAndVolume(m_frogGag, out volume);
		case game.SfxId.DragonFire:
			return GetClipAndVolume(m_dragonFire, out volume);
		case game.SfxId.DragonSurprise:
			return GetClipAndVolume(m_dragonSurprise, out volume);
		case game.SfxId.FishAppear:
			return GetClipAndVolume(m_fishAppear, out volume);
		case game.SfxId.FishDisappear:
			return GetClipAndVolume(m_fishDisappear, out volume);
		case game.SfxId.PlantOpen:
			return GetClipAndVolume(m_plantOpen, out volume);
		case game.SfxId.PlantClose:
			return GetClipAndVolume(m_plantClose, out volume);
		case game.SfxId.PlantEat:
			return GetClipAndVolume(m_plantEat, out volume);
		case game.SfxId.WaterSplash:
			return GetClipAndVolume(m_waterSplash, out volume);
		case game.SfxId.WaterTouch:
			return GetClipAndVolume(m_waterTouch, out volume);
		case game.SfxId.CrownLose:
			return GetClipAndVolume(m_crownLose, out volume);
		case game.SfxId.CrownWin:
			return GetClipAndVolume(m_crownWin, out volume);
		case game.SfxId.Hiscore:
			return GetClipAndVolume(m_hiscore, out volume);
		}
		
		// This line is reached only by ids without a case, and the null result makes the base Play
		// methods skip playback.
		game.Log.Warning("Missing SFX {0}", effect);
		return null;
	}

	public void PlayFirstBubbleSfx()
	{
		// GetFirst here and GetNext in PlayNextBubbleSfx are meant to be called in that order;
		// both play without a position and depend on m_sfxManager having been assigned in the base
		// Start.
		AudioClip clip = m_bubblePickUp.GetFirst();
		m_sfxManager.Play(clip, m_bubblePickUp.m_volume);
	}

	public void PlayNextBubbleSfx()
	{
		AudioClip clip = m_bubblePickUp.GetNext();
		m_sfxManager.Play(clip, m_bubblePickUp.m_volume);
	}

	/// <summary>
	/// Used by every case of GetClip: it returns what GetNext yields, paired with the bank's
	/// m_volume.
	/// </summary>
	private AudioClip GetClipAndVolume(game.SoundBank bank, out float volume)
	{
		volume = bank.m_volume;
		return bank.GetNext();
	}
}
