/*
 * Walks the story room from scene 2 through to the forest. It checks movement, the camera that
 * tracks the player, which objects can be used and when, and the timed sequence that the final
 * object starts.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StoryRoomTests : GameTest
{
    [Fact]
    public void TheFinalObjectWaitsForTheOthersThenEndsIntoTheForest()
    {
        World.LoadScene(2);
        Assert.Equal(1, Count("StoryObjectManager plays RoomMusic"));
        Play("wait 2.5\nhold W 0.5");
        Assert.True(Named("Player").transform.position.z > 1f);
        // Without smoothing the camera turns to face the player at once.
        RoomCameraFollow look = The<RoomCameraFollow>();
        // With smoothing off, the camera faces the player after one short wait. A dot product
        // above 0.99 means the two directions are within about 8 degrees.
        look.smooth = false;
        Play("wait 0.02");
        Vector3 toPlayer = (Named("Player").transform.position - look.transform.position).normalized;
        Assert.True(Vector3.Dot(look.transform.forward, toPlayer) > 0.99f);
        look.smooth = true;
        Play("goto Bed\npress Space");
        // The bed cannot be used first: it completes nothing and shows no sleep message.
        Assert.False(Get<HUDStoryObject>("Bed").IsCompleted);
        Assert.DoesNotContain("Going to Sleep", Get<Text>("BedMessage").text);

        Play("goto Desk\npress Space");
        Assert.True(Get<HUDStoryObject>("Desk").IsCompleted);
        Assert.Equal(CSFHIAnimableState.appeared, Get<InterfaceAnimManager>("DeskPanel").currentState);
        // Leaving hides the panel after 0.75 s.
        Play("goto 0 0\nwait 0.5");
        // Half a second after the player leaves, the panel is still shown; by one second it has
        // gone.
        Assert.Equal(CSFHIAnimableState.appeared, Get<InterfaceAnimManager>("DeskPanel").currentState);
        Play("wait 0.5");
        Assert.Equal(CSFHIAnimableState.disappeared, Get<InterfaceAnimManager>("DeskPanel").currentState);

        // With the desk and window done, the bed starts the ending: the message changes after 4 s,
        // the music fades, a glitch camera comes on, and by 9 s scene 3 is loaded.
        Play("goto Window\npress Space\ngoto Bed\npress Space");
        Text message = Get<Text>("BedMessage");
        Assert.Contains("Going to Sleep", message.text);
        Play("wait 4");
        Assert.Contains("Someone is\nconnecting", message.text);
        AudioSource music = Get<AudioSource>("StoryObjectManager");
        Assert.True(music.isPlaying && music.volume < 1f);
        Play("wait 0.5");
        Assert.True(Get<Camera>("GlitchCam1").enabled || Get<Camera>("GlitchCam2").enabled);
        Play("wait 4.5");
        Assert.Equal(3, Application.loadedLevel);
        // The forest saves a new game on its start.
        Assert.Contains("\"SceneID\":3,\"ProgressID\":0", File.ReadAllText(SaveFile));
    }
}
