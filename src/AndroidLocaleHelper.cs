using System.Globalization;
using UnityEngine;

/// <summary>
/// Two-letter language and country codes of the device's locale ("" when it has none), read from
/// the current culture.
/// </summary>
[AddComponentMenu("Game/Android Locale Helper")]
public class AndroidLocaleHelper : MonoBehaviour
{
    public string language
    {
        get
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            // The invariant culture has no language.
            return string.IsNullOrEmpty(culture.Name) ? "" : culture.TwoLetterISOLanguageName;
        }
    }

    public string country
    {
        get
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            // Only a specific culture (such as en-GB) names a country.
            if (string.IsNullOrEmpty(culture.Name) || culture.IsNeutralCulture)
            {
                return "";
            }

            return new RegionInfo(culture.Name).TwoLetterISORegionName;
        }
    }
}
