// The savegame and the start.
using System.IO;
using game;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	string savegameFile
	{
		// Both the SavegameManager instances and Start read and write this one file.
		get { return Path.Combine(Application.persistentDataPath, "savegame.xml"); }
	}

	[Fact]
	public void SavegameIsWrittenReadBackAndReplacedWhenTampered()
	{
		SavegameManager first = new GameObject("Savegame").AddComponent<SavegameManager>();
		first.Load();
		Assert.True(File.Exists(savegameFile));
		first.gameSettings.hiscore = 1234;
		first.Save();

		SavegameManager second = new GameObject("Savegame").AddComponent<SavegameManager>();
		second.Load();
		Assert.Equal(1234, second.gameSettings.hiscore);

		// Editing the saved hiscore by hand makes the file count as corrupted, so the next start
		// loads a hiscore of 0, rewrites the file and queues a corruption event.
		File.WriteAllText(savegameFile, File.ReadAllText(savegameFile).Replace("1234", "9999"));
		Start();
		Assert.Equal(0, Object.FindObjectOfType<SavegameManager>().gameSettings.hiscore);
		Assert.DoesNotContain("9999", File.ReadAllText(savegameFile));
		Assert.Contains("event Exception/SavegameCorrupted/None", GameAnalytics.instance.pendingHits);
	}

	[Fact]
	public void TheStartSavesTheTitlesSettingsWhenItQuits()
	{
		string directory = Directory.GetCurrentDirectory();
		// Program.Main writes its savegame relative to the current directory, here into
		// m_folder/savegame, so the directory is switched for the run and restored in the finally
		// block for the tests that follow.
		Directory.CreateDirectory(m_folder);
		Directory.SetCurrentDirectory(m_folder);
		try
		{
			// The scripted console input opens the options, clicks the music button once, and
			// presses Escape to quit, which saves the settings.
			System.Console.SetIn(new StringReader("click OptionsButton\nclick MusicButton\nkey Escape\n"));
			Program.Main(new string[0]);
			Assert.Contains("<musicVolume>Half</musicVolume>", File.ReadAllText(Path.Combine(m_folder, "savegame", "savegame.xml")));
		}
		finally
		{
			Directory.SetCurrentDirectory(directory);
		}
	}

	[Fact]
	public void TitleShowsWithTheSavedQualityAndVolumes()
	{
		SavegameManager saved = new GameObject("Savegame").AddComponent<SavegameManager>();
		saved.Load();
		// With lighting off, the title picks the low quality level, and the Half music volume
		// becomes an AudioSource volume of 0.5.
		saved.gameSettings.lighting = false;
		saved.gameSettings.musicVolume = Volume.Half;
		saved.gameSettings.sfxVolume = Volume.Off;
		saved.Save();

		Start();
		string screen = Play("wait 1", "show");

		Assert.Contains("text Title: Title", screen);
		Assert.Contains("text OptionsButtonLabel: Options", screen);
		Assert.Equal((int)Quality.Low, QualitySettings.GetQualityLevel());
		Assert.Equal(0.5f, Object.FindObjectOfType<Maestro>().GetComponent<AudioSource>().volume);
		Assert.Equal(Volume.Off, Object.FindObjectOfType<SfxManager>().volumeSetting);
		NoExceptions();
	}

	[Fact]
	public void PlayFadesOutIntoTheGameWithTheHelpScreenFirst()
	{
		Start();
		Assert.True(File.Exists(savegameFile));
		Maestro menuMusic = Object.FindObjectOfType<Maestro>();
		Play("wait 0.5", "click PlayButton");
		// Straight after the click the menu scene is still loaded while it fades out.
		Assert.Equal("Menu", Application.loadedLevelName);

		Play("wait 1");
		Assert.Equal("Game", Application.loadedLevelName);
		// The menu's Maestro has been destroyed, so Unity's bool conversion of the stale reference
		// gives false.
		Assert.False(menuMusic);
		Assert.True(Object.FindObjectOfType<Maestro>().GetComponent<AudioSource>().isPlaying);
		Play("wait 0.5");
		Assert.NotNull(Object.FindObjectOfType<HelpScreen>());
		Assert.Contains("HelpThorns", Show());
		NoExceptions();
	}
}
