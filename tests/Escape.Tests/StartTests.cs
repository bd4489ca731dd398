using System.Collections.Specialized;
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
        Boot();
        Assert.Equal("GuideStoryScene", SceneManager.GetActiveScene().name);
        Assert.True(File.Exists(Path.Combine(dataPath, "globals.csv")));
        Assert.True(Game.player.isNewGame);
        Game.player.Name = "pilot";
        Engine.Pause(true);

        Boot();
        Assert.Equal("PlayScene", SceneManager.GetActiveScene().name);
        Assert.False(Game.player.isNewGame);
        Assert.Equal("pilot", Game.player.Name);
    }
}
