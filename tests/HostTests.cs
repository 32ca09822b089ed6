/*
 * Tests the host's outer layer, each with its own host. The prefs path, either a temp file written
 * here or an earlier host's PrefsPath, is what carries progress from one start to the next.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Xml.Serialization;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The host: the typed command loop, the start through Splash into MainScene, and progress kept
/// across runs in the PlayerPrefs file.
/// </summary>
[Collection("Game")]
public class HostTests
{
	[Fact]
	public void CommandLoopPrintsTheMainMenuThenTheWorldChooser()
	{
		var host = Host.Start(language: "en");
		var output = new StringWriter();

		// The script shows, clicks Play, shows, clicks a missing button, quits, then shows again.
		// The show after quit must not run, so splitting on the scene header leaves exactly three
		// parts, and the failed click's message ends the last one.
		Program.Run(host, new StringReader("show\nclick MainMenu/btnPlay\nshow\nclick MainMenu/btnNowhere\nquit\nshow\n"), output);

		string[] screens = output.ToString().Split("MainScene\n");
		Assert.Equal(3, screens.Length);
		Assert.Contains("MenuManager/MainMenu/btnPlay [button]\n", screens[1]);
		Assert.Contains("MenuManager/MainMenu/btnPlay/Text: Play\n", screens[1]);
		Assert.DoesNotContain("WorldChooserMenu", screens[1]);
		Assert.Contains("MenuManager/WorldChooserMenu/btnArrowLeft [button]\n", screens[2]);
		Assert.DoesNotContain("MainMenu/btnPlay", screens[2]);
		Assert.EndsWith("\nno button at MainMenu/btnNowhere\n", screens[2]);
	}

	[Fact]
	public void StartGoesThroughSplashAndShowsTheSavedCoins()
	{
		string prefs = Path.GetTempFileName();
		var xml = new StringWriter();
		// The prefs file is JSON mapping keys to strings, and user_progress holds the
		// XML-serialized UserProgress. The 1234 coins written here must therefore appear on the
		// home screen.
		new XmlSerializer(typeof(UserProgress)).Serialize(xml, new UserProgress { Coins = 1234 });
		File.WriteAllText(prefs, JsonSerializer.Serialize(new Dictionary<string, string> { ["user_progress"] = xml.ToString() }));

		var host = Host.Start(prefs, "en");

		Assert.Equal("MainScene", host.Scene);
		Assert.NotNull(host.Find<DataLoader>("Managers"));
		Assert.Equal("1234", host.Find<Text>("MainMenu/txtCoinHome").text);
	}

	[Fact]
	public void ProgressSavedInOneRunIsReadInTheNext()
	{
		var first = Host.Start(language: "en");
		Assert.Equal("0", first.Find<Text>("MainMenu/txtCoinHome").text);
		// The cheat's 1000 coins are saved to first's prefs file, and the second start reads them
		// back.
		Assert.True(first.Click("CheatManager/btnAddMoney"));

		var second = Host.Start(first.PrefsPath, "en");

		Assert.Equal("1000", second.Find<Text>("MainMenu/txtCoinHome").text);
	}
}
