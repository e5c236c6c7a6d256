using UnityEngine;
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Text;

[AddComponentMenu("GameUI/Savegame Manager")]
public class SavegameManager : MonoBehaviour 
{
	private const string m_filename = "savegame.xml";

	private game.Savegame m_savegame;
	public bool savegameLoaded
	{
		get
		{
			return m_savegame != null;
		}
	}

	public game.GameSettings gameSettings
	{
		get
		{
			return m_savegame != null ? m_savegame.gameSettings : null;
		}
	}

	public game.AchievementCollection achievements
	{
		get
		{
			return m_savegame.achievements;
		}
	}

	public void Load()
	{
		string filepath = Path.Combine(Application.persistentDataPath, m_filename);
		// A missing file creates a fresh save with default settings and writes it right away.
		if(!File.Exists(filepath))
		{
			m_savegame = new game.Savegame();
			m_savegame.Init();
			Save();
		}
		else
		{
			FileStream fileStream = null;
			try
			{
				XmlSerializer serializer = new XmlSerializer(typeof(game.Savegame));
				using (fileStream = new FileStream(filepath, FileMode.Open))
				{
					m_savegame = (game.Savegame)serializer.Deserialize(fileStream);
				}

				// Read first, because CalculateHMAC overwrites hmac with the default value.
				string storedHmac = m_savegame.hmac;

				// re-calculate the HMAC and replace on the savegame to avoid hack attempts
				string hmac = CalculateHMAC();
				// A digest that differs from the file's content discards the whole save and writes
				// a fresh one, so all progress is lost.
				if(storedHmac != hmac)
				{
					if(GameAnalytics.instance != null)
						GameAnalytics.instance.LogEvent(GameAnalytics.EventCategory.Exception, GameAnalytics.EventAction.SavegameCorrupted, GameAnalytics.EventLabel.None);

					// in this case we have an invalid savegame, create a new one
					m_savegame = new game.Savegame();
					m_savegame.Init();
					Save();
				}
			}
			catch(Exception e)
			{
				// Any read or parse failure also replaces the file with a fresh save.
				if(GameAnalytics.instance != null)
					GameAnalytics.instance.LogEvent(GameAnalytics.EventCategory.Exception, GameAnalytics.EventAction.SavegameLoadFailed, GameAnalytics.EventLabel.None);

				Debug.LogWarning(e);
				if(fileStream != null)
					fileStream.Close();
				m_savegame = new game.Savegame();
				m_savegame.Init();
				Save();
			}
			finally
			{
				if(fileStream != null)
					fileStream.Close();
			}

			// Loaded saves are stamped with the current version, which is written on the next
			// Save.
			m_savegame.version = game.Savegame.VERSION;
		}
	}

	public void Save()
	{
		string filepath = Path.Combine(Application.persistentDataPath, m_filename);
		
		// Must be set before serialising so the written file holds the digest.
		m_savegame.hmac = CalculateHMAC();
		
		XmlSerializer serializer = new XmlSerializer(typeof(game.Savegame));
		XmlTextWriter textWriter = new XmlTextWriter(filepath, Encoding.UTF8);
		try
		{
			textWriter.Formatting = System.Xml.Formatting.Indented;
			serializer.Serialize(textWriter, m_savegame);
		}
		finally
		{
			textWriter.Close();
		}
	}

	private string CalculateHMAC()
	{
		// The digest is always taken with the default value in hmac, so Save and Load hash the
		// same text. The caller stores the result afterwards.
		m_savegame.hmac = game.Savegame.defaultHmac;

		// HMAC is calculated by previously serialising the Savegame object and passing it to 
		// the HMAC function, with the expectation that the result will also be stored on the Savegame object.
		// https://en.wikipedia.org/wiki/Hash-based_message_authentication_code
		
		// serialise the object
		XmlSerializer serializer = new XmlSerializer(typeof(game.Savegame));
		// The digest covers this unindented XmlWriter text, not the indented file, so the file's
		// formatting does not affect it.
		StringWriter stringWriter = new StringWriter();
		System.Xml.XmlWriter xmlWriter = System.Xml.XmlWriter.Create(stringWriter);
		serializer.Serialize(xmlWriter, m_savegame);
		
		// convert serialised string to byte array
		string serializedString = stringWriter.ToString();
		
		// calculate HMAC based on serialised string
		string hmac = string.Empty;
		byte[] hashBytes;
		string key = "HMAC_KEY_PLACEHOLDER";
		using (System.Security.Cryptography.HMACSHA256 hashFunction = new System.Security.Cryptography.HMACSHA256(Encoding.UTF8.GetBytes(key)))
			hashBytes = hashFunction.ComputeHash(Encoding.UTF8.GetBytes(serializedString));
		
		// convert HMAC to string
		int length = hashBytes.Length;
		for(int i = 0; i < length; ++i)
		{
			// Each byte becomes two uppercase hex digits, so the 32-byte SHA-256 digest gives a
			// 64-character string.
			hmac += string.Format("{0:X2}", hashBytes[i]);
		}
		
		return hmac;
	}
}
