/*
 * Checks how the game starts up: the CSV parser's quoting and row rules, and a first start going
 * to the story scene. It then checks that a later start loads the saved game into the play scene,
 * even when the locale changed between runs and the save holds entries the tables lack.
 */
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using BrideRia;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Game = Escape.Game;

public class StartTests : GameTest
{
    [Fact]
    public void CsvParserKeepsQuotedListsWholeAndSkipsRowsWithoutId()
    {
        // The first row is the header; the quoted list keeps its commas, <br> becomes a newline,
        // the row with an empty id is dropped and the backslash is removed.
        var rows = CSVParser.parseString("id,pool,text\r\n1,\"1,2,3\",a<br>b\n,\"x\",skipped\n2,4,c\\d");
        Assert.Equal(2, rows.Count);
        var first = (NameValueCollection)rows[0];
        Assert.Equal("1,2,3", first["pool"]);
        Assert.Equal("a" + System.Environment.NewLine + "b", first["text"]);
        Assert.Equal("cd", ((NameValueCollection)rows[1])["text"]);
    }

    [Fact]
    public void NewGameGoesToGuideStoryAndTheNextStartToPlaySceneWithTheSave()
    {
        var culture = CultureInfo.CurrentCulture;
        try
        {
            // Saved where the locale writes decimals with a comma, loaded where it writes them with a dot.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            Boot();
            Assert.Equal("GuideStoryScene", SceneManager.GetActiveScene().name);
            Assert.True(File.Exists(Path.Combine(dataPath, "globals.csv")));
            // Reads as 0.1 under de-DE as well, so global values are parsed without depending on
            // the locale.
            Assert.Equal(0.1, Global.SHIP_SC_RATE);
            Assert.True(Game.player.isNewGame);
            Game.player.Name = "pilot";
            Game.player.AddCurrency(Player.Currency.SC, 0.5);
            Engine.Pause(true);
            // A building and a research that a later version of the tables no longer has.
            var save = new JSONObject(ObscuredPrefs.GetString(Game.KeyGameData));
            // Loading must still reach PlayScene with the player's data intact.
            save.GetField("buildingSys").GetField("buildings").Add(new JSONObject("{\"id\":999}"));
            save.GetField("researchSys").GetField("researches").Add(new JSONObject("{\"id\":999}"));
            ObscuredPrefs.SetString(Game.KeyGameData, save.ToString());

            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            Boot();
            Assert.Equal("PlayScene", SceneManager.GetActiveScene().name);
            Assert.False(Game.player.isNewGame);
            Assert.Equal("pilot", Game.player.Name);
            // 0.5 was saved under a comma locale and is read back under a dot locale.
            Assert.Equal(0.5, Game.player.SC);
        }
        finally
        {
            // Restores the culture so that later tests run under the usual locale.
            CultureInfo.CurrentCulture = culture;
        }
    }
}
