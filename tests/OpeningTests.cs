/*
 * Plays the opening scene reached from the menu's Start and checks its dialogue choices through
 * key presses and waits.
 */
using UnityEngine;
using Xunit;

public class OpeningTests : GameTest
{
    [Fact]
    public void SentencesWaitForAChoiceAndTheLastOneLoadsTheStoryRoom()
    {
        Play("click Start\nwait 6");
        Assert.Equal(1, Count("ScriptReader plays OpeningMusic"));
        TextMesh display = Get<TextMesh>("ScriptReader");
        Assert.Equal(Scenes.Dialogue[0].text, display.text);

        // Space goes on only once an option is chosen.
        Play("press Space\nwait 3.5");
        // Space alone does not confirm: no ConfirmChoice line appears until D has picked an
        // option.
        Assert.Equal(0, Count("ConfirmChoice"));
        Play("press D\npress Space\nwait 3.5");
        Assert.Equal(Scenes.Dialogue[1].text, display.text);

        // The single option chooses itself after 6.9 s.
        Query single = Get<Query>("Query1");
        Play("wait 3.5");
        Assert.Equal(0, single.SelectedQueryID);
        // The remaining sentences are answered in turn, and the last one loads scene 2.
        Play("press Space\nwait 6\npress A\npress Space\nwait 6.1");
        Assert.Equal(2, Application.loadedLevel);
    }

    [Fact]
    public void AAndDStepThroughTheOptionsAndStopAtTheEnds()
    {
        Play("click Start\nwait 6");
        Query query = Get<Query>("Query0");
        Play("press A");
        // A at the first option and D at the second change nothing, so this query holds two
        // options.
        Assert.Equal(0, query.SelectedQueryID);
        Play("press A");
        Assert.Equal(0, query.SelectedQueryID);
        Play("press D");
        Assert.Equal(1, query.SelectedQueryID);
        Play("press D");
        Assert.Equal(1, query.SelectedQueryID);
    }
}
