/*
 * Checks the title menu: its label, its buttons, the puzzle-number field and the save file that
 * Continue reads and Reset removes. GameTest gives each test a fresh, empty save folder, so the
 * menu first shows New Game.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuAndSaveTests : GameTest
{
    [Fact]
    public void WithNoSaveStartGoesToTheOpening()
    {
        Assert.Equal("New Game", Get<Text>("MenuName").text);
        Play("click Start");
        // With no save, Start loads scene 1, the opening.
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void QuitEndsTheGame()
    {
        Play("click Quit");
        Assert.True(World.QuitRequested);
    }

    [Fact]
    public void TypedPuzzleNumberStartsTheForestAtThatMapWithEarlierMapsBeaten()
    {
        // Typing 3 jumps straight to map 3, with map 2 marked beaten and map 3 not.
        Play("type 3\nclick Start\nwait 0.1");
        Assert.Equal(3, Application.loadedLevel);
        Assert.Equal(3, The<GameState>().CurrentMapID);
        PuzzleData data = The<PuzzleData>();
        Assert.Equal(MapState.Beated, data.EventInfos[2].State);
        Assert.Equal(MapState.NotBeated, data.EventInfos[3].State);
        // Puzzle debugging places the player 60 units before the map's event.
        Assert.Equal(new Vector3(0f, 0f, 320f - 60f), Named("Player").transform.position);
    }

    [Fact]
    public void ContinueRestoresMapBeatenMapsAndPositionsAndResetDeletesTheSave()
    {
        StartAtMap(1);
        Play("goto 3 110");
        Named("GhostGirl").transform.position = new Vector3(-2f, 0f, 105f);
        // Setting the next stage writes the save, holding map 2 and the positions set just before.
        The<GameState>().SetNextStage(2, 1f);
        Assert.True(File.Exists(SaveFile));

        // Reloading scene 0 returns to the menu, which now offers Continue.
        Application.LoadLevel(0);
        Play("wait 0.1");
        Assert.Equal("Continue", Get<Text>("MenuName").text);
        Play("click Start\nwait 0.1");
        Assert.Equal(3, Application.loadedLevel);
        Assert.Equal(2, The<GameState>().CurrentMapID);
        Assert.Equal(MapState.Beated, The<PuzzleData>().EventInfos[1].State);
        Assert.Equal(MapState.NotBeated, The<PuzzleData>().EventInfos[2].State);
        // Both positions come back exactly as they were when the save was written.
        Assert.Equal(new Vector3(3f, 0f, 110f), Named("Player").transform.position);
        Assert.Equal(new Vector3(-2f, 0f, 105f), Named("GhostGirl").transform.position);

        Application.LoadLevel(0);
        // Reset removes the save file, so the label and Start fall back to a new game.
        Play("wait 0.1\nclick Reset");
        Assert.Equal("New Game", Get<Text>("MenuName").text);
        Assert.False(File.Exists(SaveFile));
        Play("click Start");
        Assert.Equal(1, Application.loadedLevel);
    }
}
