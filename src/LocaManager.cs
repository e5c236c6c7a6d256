/*
 * Loads the localized texts and the per-text font choices for one language from two delimited CSV
 * assets, then serves them by text id. Start creates the two dictionaries and loads the language
 * picked from the Unity system language, refined by locale data from an AndroidLocaleHelper when
 * one is in the scene. Load runs LoadTexts and then LoadFonts. Both parse their asset the same
 * way: the header row names a LanguageId in each column, and column 0 of each later row names a
 * TextId. GetText and GetFont only read those dictionaries, falling back to m_missingText and
 * m_defaultFont.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LocaManager : MonoBehaviour
{
  /// <summary>
  /// Inspector-editable pair that ties a FontId used in the font CSV to an actual Font asset;
  /// GetFont searches an array of these.
  /// </summary>
  [System.Serializable]
  public class FontMapping
  {
    public game.FontId fontId;
    public Font font;
  }

  // private
  private const char m_defaultFieldDelimiter = ';';
  /// <summary>
  /// This and the field delimiter above are the fallbacks LoadTexts and LoadFonts use when
  /// m_fieldDelimiter or m_textDelimiter is null or empty.
  /// </summary>
  private const char m_defaultTextDelimiter = '"';

  // public
  public string m_missingText  = "<Missing Text>";
  public game.LanguageId m_defaultLanguage;
  public Font m_defaultFont;
  /// <summary>
  /// Only the first character of this string and of m_textDelimiter is used as the delimiter.
  /// </summary>
  public string m_fieldDelimiter  = ";";
  public string m_textDelimiter   = "\"";
  public TextAsset m_textData;
  public TextAsset m_fontData;
  public bool m_overwriteSystemLanguage = false;
  public FontMapping[] m_fontMapping;

  // data
  private Dictionary<game.TextId, string> m_texts;
  /// <summary>
  /// Maps each text id to the FontId chosen for it in the loaded language; LoadFonts fills it.
  /// </summary>
  private Dictionary<game.TextId, game.FontId> m_fonts;
  private game.LanguageId m_languageId;
  private string m_languageTag;
  /// <summary>
  /// Load sets this to false as soon as either asset fails to parse, and to true only after both
  /// succeed.
  /// </summary>
  private bool m_loaded;

  public bool loaded
  {
    get
    {
      return m_loaded;
    }
  }

  public game.LanguageId languageId
  {
    get
    {
      return m_languageId;
    }
    set
    {
      // Assigning the current language does nothing. Any other value reloads both assets, and
      // m_languageId changes only if both loads succeed.
      if( m_languageId != value )
      {
        Load(value);
      }
    }
  }

  /// <summary>
  /// Returns m_missingText with a warning both for ids absent from the loaded data and for ids
  /// whose cell is empty.
  /// </summary>
  public string GetText(game.TextId id)
  {
    string text;
    if( m_texts.TryGetValue(id, out text) )
    {
      if (string.IsNullOrEmpty(text))
      {
        game.Log.Warning("Text ID {0} is empty for {1}", id, m_languageId);
        return m_missingText;
      }

      return text;
    }

    game.Log.Warning("Unknown text ID: {0}", id);
    return m_missingText;
  }

  public Font GetFont(game.TextId id)
  {
    game.FontId fontId;
    if( m_fonts.TryGetValue(id, out fontId) )
    {
      // Linear scan in which the first mapping with a matching FontId wins. Ids without a font
      // row, or whose FontId has no mapping, fall back to m_defaultFont.
      for( int i=0, n=m_fontMapping.Length; i<n; ++i )
      {
        if( m_fontMapping[i].fontId == fontId )
        {
          return m_fontMapping[i].font;
        }
      }
    }

    game.Log.Warning("No font associated with text id: {0}", id);
    return m_defaultFont;
  }

  /// <summary>
  /// Loads the language derived from the system language and locale; Start calls it once.
  /// </summary>
  public void Load()
  {
    game.LanguageId languageId = GetSystemLanguage();
    Load(languageId);
  }

  private void Load(game.LanguageId languageId)
  {
    // Texts load first. If they fail, fonts are not attempted and m_loaded stays false.
    m_loaded = LoadTexts(languageId);
    if( !m_loaded )
    {
      game.Log.Error("Failed to load text data!");
      return;
    }

    m_loaded = LoadFonts(languageId);
    if( !m_loaded )
    {
      game.Log.Error("Failed to load font data!");
      return;
    }

    m_languageId = languageId;
  }

  private bool LoadTexts(game.LanguageId language)
  {
    m_texts.Clear();

    if (m_textData == null)
    {
      throw new InvalidOperationException("No text asset set!");
    }

    char fieldDelimiter = !string.IsNullOrEmpty(m_fieldDelimiter) ? m_fieldDelimiter[0] : m_defaultFieldDelimiter;
    char textDelimiter = !string.IsNullOrEmpty(m_textDelimiter) ? m_textDelimiter[0] : m_defaultTextDelimiter;

    var csvLines = new List<string[]>();
    game.GameHelper.ReadCsv(m_textData.text, out csvLines, fieldDelimiter, textDelimiter);

    // A header plus a single data row still counts as empty, so at least two data rows are
    // required.
    if( csvLines.Count <= 2 )
    {
      return false; // Empty
    }

	  // find column
	  int languageColumn = -1;
    string[] headerLine = csvLines[0];
    // Column 0 holds the text ids, so the search starts at 1. For example, the header
    // "Id;EnglishUS;German" loaded for German gives languageColumn 2.
    for (int i = 1; i < headerLine.Length; ++i)
	  {
      try
      {
        // Enum.Parse throws ArgumentException for a name that is not a member, and that aborts the
        // whole load. Numeric strings parse even when undefined, and IsDefined then skips them.
        game.LanguageId headerLanguageId = (game.LanguageId)Enum.Parse(typeof(game.LanguageId), headerLine[i]);
        if (Enum.IsDefined(typeof(game.LanguageId), headerLanguageId))
        {
          if( headerLanguageId == language)
          {
            languageColumn = i;
            break;
          }
        }
      }
      catch (ArgumentException)
      {
        game.Log.Error("'{0}' is not a member of the LanguageId enumeration.", headerLine[i]);
        return false;
      }
	  }

    if( languageColumn == -1 )
    {
      return false; // not found
    }

    for (int i = 1; i < csvLines.Count; ++i)
	  {
      string[] csvLine = csvLines[i];
      if( csvLine.Length > 0 )
      {
        // Rows with a blank id cell are skipped rather than treated as errors.
        if( string.IsNullOrEmpty(csvLine[0].Trim()) )
        {
          continue;
        }

        try
        {
          // An unknown id name ends the load through the catch below; the parse is case-sensitive.
          game.TextId id = (game.TextId)Enum.Parse(typeof(game.TextId), csvLine[0]);
          if (Enum.IsDefined(typeof(game.TextId), id))
          {
            string text = null;
            // A row too short to reach the language column stores m_missingText instead of
            // failing. A duplicate id row overwrites the earlier one.
            if( csvLine.Length > languageColumn )
              text = csvLine[languageColumn];
            else
              text = m_missingText;

            m_texts[id] = text;
          }
        }
        catch (ArgumentException)
        {
          game.Log.Error("'{0}' is not a member of the TextId enumeration.", csvLine[0]);
          return false;
        }
      }
	  }

    return true;
  }

  private bool LoadFonts(game.LanguageId language)
  {
    // Parses the font asset with the same emptiness, header and blank-row rules as LoadTexts, but
    // each language cell must name a FontId.
    m_fonts.Clear();

    if (m_fontData == null)
    {
      throw new InvalidOperationException("No font asset set!");
    }

    char fieldDelimiter = !string.IsNullOrEmpty(m_fieldDelimiter) ? m_fieldDelimiter[0] : m_defaultFieldDelimiter;
    char textDelimiter = !string.IsNullOrEmpty(m_textDelimiter) ? m_textDelimiter[0] : m_defaultTextDelimiter;

    var csvLines = new List<string[]>();
    game.GameHelper.ReadCsv(m_fontData.text, out csvLines, fieldDelimiter, textDelimiter);

    if (csvLines.Count <= 2)
    {
      return false; // Empty
    }

    // find column
    int languageColumn = -1;
    string[] headerLine = csvLines[0];
    for (int i = 1; i < headerLine.Length; ++i)
    {
      try
      {
        game.LanguageId headerLanguageId = (game.LanguageId)Enum.Parse(typeof(game.LanguageId), headerLine[i]);
        if (Enum.IsDefined(typeof(game.LanguageId), headerLanguageId))
        {
          if (headerLanguageId == language)
          {
            languageColumn = i;
            break;
          }
        }
      }
      catch (ArgumentException)
      {
        game.Log.Error("Text error in line {0}.", i);
        return false;
      }
    }

    if( languageColumn == -1 )
    {
      return false;
    }

    for (int i = 1; i < csvLines.Count; ++i)
    {
      string[] csvLine = csvLines[i];
      if (csvLine.Length > 0)
      {
        if( string.IsNullOrEmpty(csvLine[0].Trim()) )
        {
          continue;
        }

        try
        {
          game.TextId id = (game.TextId)Enum.Parse(typeof(game.TextId), csvLine[0]);
          if (Enum.IsDefined(typeof(game.TextId), id))
          {
            string fontString = null;
            // Unlike LoadTexts, a row too short to reach the language column fails the whole load.
            if( csvLine.Length > languageColumn )
              fontString = csvLine[languageColumn];

            if( fontString == null )
            {
              game.Log.Error("Missing fontId!");
              return false;
            }

            // An empty or unknown font name throws ArgumentException, which the catch below
            // reports as a font error with this row index.
            game.FontId fontId = (game.FontId)Enum.Parse(typeof(game.FontId), fontString);
            if( Enum.IsDefined(typeof(game.FontId), fontId) )
            {
              m_fonts[id] = fontId;
            }
            else
            {
              game.Log.Error("Undefined fontId!");
              return false;
            }
          }
        }
        catch (ArgumentException)
        {
          game.Log.Error("Font error in line {0}.", i);
          return false;
        }
      }
    }

    return true;
  }

  private void Start()
  {
    // The dictionaries exist only from here on, so GetText and GetFont need Start to have run
    // first.
    m_texts = new Dictionary<game.TextId, string>();
    m_fonts = new Dictionary<game.TextId, game.FontId>();
    Load();
  }

  /// <summary>
  /// Seven system languages map directly. Chinese and English are refined with the locale when one
  /// is available. Any other language ends at m_defaultLanguage.
  /// </summary>
  private game.LanguageId GetSystemLanguage()
  {
    SystemLanguage systemLanguage = Application.systemLanguage;

    switch (systemLanguage)
    {
      case SystemLanguage.Czech: return game.LanguageId.Czech;
      case SystemLanguage.French: return game.LanguageId.French;
      case SystemLanguage.German: return game.LanguageId.German;
      case SystemLanguage.Italian: return game.LanguageId.Italian;
      case SystemLanguage.Russian: return game.LanguageId.Russian;
      case SystemLanguage.Spanish: return game.LanguageId.Spanish;
      case SystemLanguage.Turkish: return game.LanguageId.Turkish;
    }

    // A null or empty locale language means no locale data, so Chinese maps to Simplified and
    // English to US English.
    string localeLanguage = GetLocaleLanguage();
    if (string.IsNullOrEmpty(localeLanguage))
    {
      switch (systemLanguage)
      {
          case SystemLanguage.ChineseSimplified: return game.LanguageId.ChineseSimplified;
          case SystemLanguage.English: return game.LanguageId.EnglishUS;
      }
    }
    else
    {
      // Guess language from the locale
      string localeCountry = GetLocaleCountry();
      if (systemLanguage == SystemLanguage.ChineseSimplified)
      {
        // For example, locale "zh" with country "TW" gives ChineseTraditional, while "zh" with
        // "CN" stays Simplified.
        if (localeLanguage == "zh")
        {
          if (localeCountry == "HK" || localeCountry == "TW")
          {
            return game.LanguageId.ChineseTraditional;
          }
        }
        return game.LanguageId.ChineseSimplified;
      }
      else if (systemLanguage == SystemLanguage.English)
      {
        // English without a country, or with one of the listed countries, selects British English.
        if ((localeLanguage == "en" && localeCountry == string.Empty)
            || (localeCountry == "AU" || localeCountry == "GB" || localeCountry == "IE" || localeCountry == "NZ" || localeCountry == "ZA"))
        {
          // For example, "en" with country "IE" gives EnglishGB and "en" with "US" gives
          // EnglishUS. A listed country selects EnglishGB even when the language code is not "en".
          return game.LanguageId.EnglishGB;
        }
        else
        {
          return game.LanguageId.EnglishUS;
        }
      }
    }

    // Reached for every system language not handled above, including any language that has locale
    // data but is neither Chinese nor English.
    return m_defaultLanguage;
  }

  private string GetLocaleLanguage()
  {
    // Returns null when the scene has no AndroidLocaleHelper; the caller treats null and empty
    // alike.
    AndroidLocaleHelper helper = FindObjectOfType<AndroidLocaleHelper>();
    if( helper != null )
      return helper.language;

    return null;
  }

  private string GetLocaleCountry()
  {
    AndroidLocaleHelper helper = FindObjectOfType<AndroidLocaleHelper>();
    if( helper != null )
      return helper.country;

    return null;
  }
}
