/*
 * Identifies the game's eleven languages.
 */
namespace game
{
    public enum LanguageId
    {
        /// <summary>
        /// ChineseSimplified is 0, so an unset LanguageId holds it rather than an English value.
        /// </summary>
        ChineseSimplified,
        ChineseTraditional,
        Czech,
        EnglishUS,
        EnglishGB,
        French,
        German,
        Italian,
        Russian,
        Spanish,
        Turkish
    }
}
