/*
 * Covers parts of the game's own code: the settings popup's version text, phrase tables chosen by
 * the language passed to Host.Start, and CSVParser building tables keyed by column and then by row
 * key.
 */
using System.Collections.Generic;
using Example;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The game's own types and resources: the version resource on the settings popup, the languages
/// table by culture, and the CSV parser's quoted fields.
/// </summary>
[Collection("Game")]
public class OwnTypesTests
{
	[Fact]
	public void SettingsPopupShowsTheVersionFromTheResource()
	{
		var host = Host.Start(language: "en");

		Assert.True(host.Click("MainMenu/btnSettings"));

		Assert.Contains("SettingsPopup/txtVersion: ver.1.0.0\n", host.Show());
	}

	[Fact]
	public void PhrasesFollowTheCultureAndAnUnknownKeyComesBackAsItself()
	{
		var ru = Host.Start(language: "ru");
		Assert.Equal("Играть", ru.Find<Text>("MainMenu/btnPlay/Text").text);
		Assert.Equal("Мир 2", string.Format(Localizator.Get("world_name"), 2));

		// An unsupported language such as de falls back to English, and a key missing from the
		// table comes back unchanged.
		var other = Host.Start(language: "de");
		Assert.Equal("Play", other.Find<Text>("MainMenu/btnPlay/Text").text);
		Assert.Equal("no_such_phrase", Localizator.Get("no_such_phrase"));
	}

	[Fact]
	public void ParserKeepsQuotedCommasQuotesAndLineBreaks()
	{
		Dictionary<string, Dictionary<string, string>> table = null;

		// The quoted field keeps its comma and the line break inside the quotes, and each doubled
		// quote becomes one. The blank line adds no row, the short bye row gets an empty Russian
		// cell, and English holds 2 keys.
		new CSVParser().Parse("key,English,Russian\r\ngreet,\"Hi, \"\"chef\"\"\r\nready?\",Привет\r\n\r\nbye,Bye\r\n", t => table = t);

		Assert.Equal("Hi, \"chef\"\r\nready?", table["English"]["greet"]);
		Assert.Equal("Привет", table["Russian"]["greet"]);
		Assert.Equal(string.Empty, table["Russian"]["bye"]);
		Assert.Equal(2, table["English"].Count);
	}
}
