// The menu's jobs and the localisation rules they rest on.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Most tests wait one second after Start, and half a second after opening the options bar, before
/// pressing any of its buttons.
/// </summary>
public class MenuTests : GameTest
{
	[Fact]
	public void OptionsButtonOpensAndClosesTheBar()
	{
		Start();
		Play("wait 1", "click OptionsButton", "wait 0.5");
		Assert.True(Active("CreditsButton") && Active("QualityButton") && Active("MusicButton"));

		Play("click OptionsButton", "wait 0.5");
		// Closing must remove the bar itself and each button on it, including the SFX button that
		// the opening check did not name.
		Assert.False(Active("CreditsButton") || Active("OptionsBar") || Active("SfxButton"));
		NoExceptions();
	}

	[Fact]
	public void QualityButtonSwitchesLevelSpriteTextLightingAndMaterials()
	{
		Start();
		Play("wait 1", "click OptionsButton", "wait 0.5", "click QualityButton");

		// One click from the starting setting goes to low quality. The button sprite, the quality
		// text, lighting in the saved settings and the plain background material must all follow.
		Assert.Equal((int)Quality.Low, QualitySettings.GetQualityLevel());
		Assert.Equal("QualityLow", Find<QualityButton>("QualityButton").GetComponent<Image>().sprite.name);
		Assert.Contains("text QualityText: Quality: low", Show());
		Assert.False(Object.FindObjectOfType<SavegameManager>().gameSettings.lighting);
		Assert.Equal("BackgroundPlain", Find<SpriteRenderer>("Background").material.name);

		Play("click QualityButton");
		Assert.Equal((int)Quality.High, QualitySettings.GetQualityLevel());
		Assert.Equal("BackgroundLit", Find<SpriteRenderer>("Background").material.name);
		Assert.Contains("text QualityText: Quality: high", Show());

		// The quality text must have gone again 3.5 seconds after the last click.
		Play("wait 3.5");
		Assert.DoesNotContain("QualityText", Show());
	}

	[Fact]
	public void SoundButtonsCycleVolumesApplyThemAndSaveThem()
	{
		Start();
		AudioSource music = Object.FindObjectOfType<Maestro>().GetComponent<AudioSource>();
		Play("wait 1", "click OptionsButton", "wait 0.5", "click MusicButton");
		// Music steps from full to 0.5, then 0, then back to 1, one step per click.
		Assert.Equal(0.5f, music.volume);
		Play("click MusicButton");
		Assert.Equal(0f, music.volume);
		Play("click MusicButton");
		Assert.Equal(1f, music.volume);

		// Each SFX click is followed by a quality click whose sound can be measured. After the
		// first step that sound plays at 0.5, and after the second step no ButtonClick shows at
		// all.
		Play("click SfxButton", "show", "click QualityButton");
		Assert.Equal(0.5f, Host.sounds.Last().volume);
		Play("click SfxButton", "show", "click QualityButton");
		Assert.DoesNotContain("ButtonClick", Show());

		Play("click PlayButton", "wait 1.5");
		// Once the game scene is entered, the savegame file in the persistent data path must hold
		// the chosen volumes as XML elements.
		string saved = File.ReadAllText(Path.Combine(Application.persistentDataPath, "savegame.xml"));
		Assert.Contains("<sfxVolume>Off</sfxVolume>", saved);
		Assert.Contains("<musicVolume>Full</musicVolume>", saved);
	}

	[Theory]
	[InlineData(SystemLanguage.German, "WebsiteButton", "http://studio.example/datenschutzerklaerung")]
	[InlineData(SystemLanguage.French, "WebsiteButton", "http://studio.example/privacy-policy")]
	[InlineData(SystemLanguage.French, "FacebookButton", "https://www.facebook.com/examplegamepage")]
	public void LinksOpenTheirPageInTheLanguageAndCloseTheOptions(SystemLanguage language, string button, string page)
	{
		// The host language is set before Start. The only URL opened must be the expected page,
		// and the options bar must have closed.
		Host.SetLanguage(language);
		Start();
		Play("wait 1", "click OptionsButton", "wait 0.5", "click " + button, "wait 0.5");
		Assert.Equal(new[] { page }, Host.openedUrls);
		Assert.False(Active("CreditsButton"));
	}

	[Fact]
	public void CreditsScrollByThemselvesFollowADragAndEndOnEscape()
	{
		Start();
		Play("wait 1", "click OptionsButton", "wait 0.5", "click CreditsButton", "wait 1");
		Assert.Contains("Programming", Show());
		Transform credits = Find<Text>("CreditsText").transform;
		float y = credits.localPosition.y;
		Play("wait 1");
		// Without any input, the credits must rise more than 30 units in one second.
		Assert.True(credits.localPosition.y > y + 30f);

		y = credits.localPosition.y;
		Play("drag 640 300 640 500 0.2");
		// The drag must lift the text more than 150 units beyond the point it had reached.
		Assert.True(credits.localPosition.y > y + 150f);

		// Escape must end the credits and bring back the title.
		Play("key Escape", "wait 1");
		string screen = Show();
		Assert.DoesNotContain("Programming", screen);
		Assert.Contains("text Title: Title", screen);
		NoExceptions();
	}

	[Fact]
	public void CreditsFadeOutAtTheirEnd()
	{
		Start();
		// Sixteen seconds without input must reach the end of the credits, after which the credits
		// screen has gone and the title shows.
		Play("wait 1", "click OptionsButton", "wait 0.5", "click CreditsButton", "wait 16");
		Assert.False(Active("CreditsScreen"));
		Assert.Contains("text Title: Title", Show());
	}

	[Fact]
	public void EscapeOnTheTitleQuits()
	{
		Start();
		Play("wait 1", "key Escape");
		Assert.True(Host.quitRequested);
	}

	[Theory]
	[InlineData(SystemLanguage.German, "Qualität: niedrig", "Text")]
	[InlineData(SystemLanguage.Russian, "Качество: низкое", "Cyrillic")]
	public void TextsFollowTheSystemLanguageWithTheMappedFont(SystemLanguage language, string text, string font)
	{
		// German and Russian each map the quality text to its translation and to a font: Text for
		// German and Cyrillic for Russian.
		Host.SetLanguage(language);
		Start();
		Play("wait 1", "click OptionsButton", "wait 0.5", "click QualityButton");
		Text quality = Find<Text>("QualityText");
		Assert.Equal(text, quality.text);
		Assert.Equal(font, quality.font.name);
	}

	[Theory]
	[InlineData("en-GB", LanguageId.EnglishGB)]
	[InlineData("en", LanguageId.EnglishGB)]
	[InlineData("en-US", LanguageId.EnglishUS)]
	public void EnglishPicksItsVariantByTheLocaleCountry(string locale, LanguageId expected)
	{
		// The culture is restored in finally, so later tests in this process see the original
		// culture even when an assertion fails. Test parallelisation is turned off for the
		// assembly, so no other test sees the change while it runs.
		CultureInfo culture = CultureInfo.CurrentCulture;
		try
		{
			Host.SetLanguage(SystemLanguage.English);
			CultureInfo.CurrentCulture = new CultureInfo(locale);
			Start();
			Play("wait 0.2");
			// en and en-GB must both give EnglishGB, and en-US must give EnglishUS.
			Assert.Equal(expected, Object.FindObjectOfType<LocaManager>().languageId);
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
	}

	[Fact]
	public void MissingLanguageUnknownIdAndEmptyCellFallBack()
	{
		Host.SetLanguage(SystemLanguage.German);
		Start();
		Play("wait 0.2");
		LocaManager loca = Object.FindObjectOfType<LocaManager>();
		// The real text data is kept so it can be restored after the failing load.
		TextAsset texts = loca.m_textData;
		// The table has only a French column, so with German set the load must fail and log that
		// it failed.
		loca.m_textData = new TextAsset("Texts", "TextId;French\nHint01;a\nHint02;b");
		loca.Load();
		Assert.False(loca.loaded);
		Assert.True(Logged("Failed to load text data!"));

		loca.m_textData = texts;
		loca.Load();
		// A reserved hint id and the unknown id 999 both give the placeholder, and the font for
		// 999 falls back to Text.
		Assert.Equal("<Missing Text>", loca.GetText(TextId.Reserved_Hint_16));
		Assert.Equal("<Missing Text>", loca.GetText((TextId)999));
		Assert.Equal("Text", loca.GetFont((TextId)999).name);
	}

	[Fact]
	public void ReadCsvKeepsQuotedDelimitersAndDoubledQuotes()
	{
		List<string[]> lines;
		// Semicolons split fields and double quotes group them: "b;c" keeps its semicolon, and
		// doubled quotes inside quotes become one quote. The blank line gives a row with one empty
		// field, and the quoted newline stays inside its field, so three rows result.
		GameHelper.ReadCsv("a;\"b;c\";\"say \"\"hi\"\"\"\n\n\"two\nlines\";x", out lines, ';', '"');
		Assert.Equal(new[] { "a", "b;c", "say \"hi\"" }, lines[0]);
		Assert.Equal(new[] { "" }, lines[1]);
		Assert.Equal(new[] { "two\nlines", "x" }, lines[2]);
	}
}
