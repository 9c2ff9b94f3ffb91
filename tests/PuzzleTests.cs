/*
 * Plays each puzzle map from the menu's puzzle-number start, walks to its place and works its
 * doors through GameTest's helpers. The tests check door states, the stage's ending flag and the
 * map number after the ending. OpenDoors presses Space at each named door in the order given, with
 * 0.7 s between presses, so the order of the ids is the puzzle input. Most tests finish a stage by
 * waiting, walking into Door0 and checking that the map number went up by one.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PuzzleTests : GameTest
{
    [Fact]
    public void OrderedDoorsOpenAfterTheLowerOnesAWrongDoorClosesThemAndTheLastStartsTheEnding()
    {
        StartAtMap(1);
        ArriveAtMap(1);
        DoorStage2[] doors = Doors<DoorStage2>();
        // Opening 0 and then 2 skips door 1, so neither door stays open and door 0's animator is
        // back to closed.
        OpenDoors(0, 2);
        Assert.True(doors.All(d => !d.IsOpen));
        Assert.False(doors[0].Anim.GetBool("Open"));

        // Doors 0 to 4 opened in order do not ready the ending; door 5 completes the set.
        OpenDoors(0, 1, 2, 3, 4);
        Assert.False(The<GameState>().CurrentEventStage.IsEndingReady);
        OpenDoors(5);
        Assert.True(doors.All(d => d.IsOpen));
        Assert.True(The<GameState>().CurrentEventStage.IsEndingReady);
        Play("wait 3");
        // Three seconds later the door lights reach 4.2 and the camera has moved to the ending
        // target.
        Assert.Equal(4.2f, doors[0].GetComponentInChildren<Light>().intensity, 2);
        Assert.Equal("EndingCameraTarget", The<CameraFollow>().Follow.name);

        Play("goto Door0");
        // Walking into Door0 shows EventGirl and advances the map from 1 to 2.
        Assert.True(Named("EventGirl").activeSelf);
        Assert.Equal(2, The<GameState>().CurrentMapID);
    }

    [Fact]
    public void FootstepsPlayPerDoorAndWrongDoorsStopClosingOnceTheEndingIsReady()
    {
        StartAtMap(2);
        ArriveAtMap(2);
        FootstepDoor[] doors = Doors<FootstepDoor>();
        // Skipping door 2 leaves every door shut and silent.
        OpenDoors(0, 1, 3);
        Play("wait 0.1");
        Assert.True(doors.All(d => !d.IsOpen && !d.FootStepComp.IsPlayingFootstep));

        // With doors 0 to 9 opened in order, the first nine play footsteps, the tenth does not,
        // and the ending is ready.
        OpenDoors(Enumerable.Range(0, 10).ToArray());
        Assert.True(doors.Take(9).All(d => d.FootStepComp.PS.isPlaying));
        Assert.False(doors[9].FootStepComp.IsPlayingFootstep);
        Assert.True(doors[9].GroundOwner.IsEndingReady);
        // Once the ending is ready, closing door 3 by hand leaves nine doors open. Pressing door 5
        // then no longer shuts the others, so the count stays nine.
        doors[3].Close();
        OpenDoors(5);
        Assert.Equal(9, doors.Count(d => d.IsOpen));
    }

    [Fact]
    public void HighwaySwitchSlidesTheDoorsWithinItsBounds()
    {
        StartAtMap(3);
        ArriveAtMap(3);
        Transform row = Named("DoorRow0").transform;
        float start = row.position.z;
        // Standing on the switch for 0.5 s sets the highway trigger, after which D and A slide the
        // door row instead of walking.
        Play("goto HighwaySwitch\nwait 0.5");
        Assert.True(The<ThirdPersonUserControl>().InHighwayTrigger);
        Play("hold D 2");
        // Two seconds of D moves the row about 6 units, its upper bound; half a second of A brings
        // it back to about 3.
        Assert.InRange(row.position.z - start, 5.5f, 6f);
        Play("hold A 0.5");
        Assert.InRange(row.position.z - start, 2.5f, 3.5f);
        // Off the switch, holding A leaves the row where it was.
        Play("goto 0 300\nhold A 1");
        Assert.InRange(row.position.z - start, 2.5f, 3.5f);

        OpenDoors(0, 1, 2, 3, 4, 5);
        Play("wait 3\ngoto Door0");
        Assert.Equal(4, The<GameState>().CurrentMapID);
    }

    [Fact]
    public void AQuickStepOnAndOffTheSwitchLeavesTheSlideOffAndAWalks()
    {
        StartAtMap(3);
        ArriveAtMap(3);
        float start = Named("DoorRow0").transform.position.z;
        // Off the switch before its fade-in is over: the fade-out stops the fade-in.
        Play("goto HighwaySwitch\nwait 0.1\ngoto 0 300\nwait 0.26");
        // At 0.36 s after stepping on, the trigger has cleared, so A walks the player left rather
        // than sliding the row.
        Assert.False(The<ThirdPersonUserControl>().InHighwayTrigger);
        Play("hold A 0.5");
        Assert.True(Named("Player").transform.position.x < -1f);
        Assert.Equal(start, Named("DoorRow0").transform.position.z);
    }

    [Fact]
    public void LookAtMeDoorsShowTheirTextureAndReshuffleAfterAWrongDoor()
    {
        StartAtMap(4);
        ArriveAtMap(4);
        // Standing at Door2 puts that door's texture on the second material slot of cha1mesh.
        Play("goto Door2\nwait 0.1");
        Renderer body = Get<Renderer>("cha1mesh");
        Assert.Equal("DoorTexture2", body.materials[1].GetTexture("_MainTex").name);

        LookAtMeSystem system = The<LookAtMeSystem>();
        DoorLookAtMe[] before = system.Doors.ToArray();
        // Pressing Space at Door2 reshuffles the doors: the array keeps the same doors by name but
        // in a new order, and each ID is reset to its index.
        Play("press Space\nwait 1");
        Assert.Equal(before.OrderBy(d => d.name), system.Doors.OrderBy(d => d.name));
        Assert.NotEqual(before, system.Doors);
        for (int i = 0; i < system.Doors.Length; i++) Assert.Equal(i, system.Doors[i].ID);

        // Doors are opened in the new array order. Substring(4) strips the four letters of Door to
        // get the number passed to OpenDoors.
        foreach (DoorLookAtMe door in system.Doors.ToArray()) OpenDoors(int.Parse(door.name.Substring(4)));
        Assert.True(system.Doors.All(d => d.IsOpen));
        Play("wait 3");
        Play("goto Door0");
        // After the ending the slot has no texture and the map is 5.
        Assert.Null(body.materials[1].GetTexture("_MainTex"));
        Assert.Equal(5, The<GameState>().CurrentMapID);
    }

    [Fact]
    public void MindsBroughtInOrderOpenTheGirlDoorStepByStepToTheEnding()
    {
        StartAtMap(0);
        ArriveAtMap(0);
        // The minds are absent until MenDoor is opened.
        Assert.Null(Named("Minds"));
        Play("goto MenDoor\npress Space\nwait 1");
        Assert.True(Named("Minds").activeSelf);
        // A mind that is not ready yet stays where it is.
        Play("goto MindSource2\npress Space\ngoto 0 74");
        // MindSource2 is still parented to Minds after the player walks away, so it was not
        // carried.
        Assert.Equal("Minds", Named("MindSource2").transform.parent.name);

        Transform leaf = Named("GirlDoorLeaf").transform;
        float[] angles = { 345f, 333f, 282f };
        string[] minds = { "MindSource3", "MindSource2", "MindSource1" };
        // Minds are brought in the order 3, 2, 1. Each delivery removes the mind and turns the
        // girl door leaf to 345, 333 and then 282 degrees, each checked to one decimal.
        for (int i = 0; i < 3; i++)
        {
            Play($"goto {minds[i]}\npress Space\ngoto MenDoor\nwait 3");
            Assert.Null(Named(minds[i]));
            Assert.Equal(angles[i], leaf.localEulerAngles.y, 1);
        }
        Play("wait 2\ngoto GirlDoor\nwait 0.5");
        // Walking into the fully turned GirlDoor moves from map 0 to map 1.
        Assert.Equal(1, The<GameState>().CurrentMapID);
    }

    [Fact]
    public void RainStormPushesThePlayerShutsTheDoorsAndItsEndingReturnsToTheMenu()
    {
        StartAtMap(5);
        // At z 455 the global light already shows rain while the puzzle's rain has not started; at
        // z 475 it has.
        Play("goto 0 455\nwait 0.1");
        Assert.True(Get<Animator>("GlobalLight").GetBool("Raining"));
        RainPuzzleSystem rain = The<RainPuzzleSystem>();
        Assert.False(rain.IsRaining);
        Play("goto 0 475\nwait 0.1");
        Assert.True(rain.IsRaining);
        OpenDoors(0, 1);
        // During 14.5 s of rain, the wind pushes the player back below z 478, shuts the two opened
        // doors and fires WindPush once on door 0.
        Play("wait 14.5");
        DoorRain[] doors = Doors<DoorRain>();
        Assert.True(Named("Player").transform.position.z < 478f);
        Assert.True(doors.All(d => !d.IsOpen));
        Assert.Equal(1, doors[0].Anim.triggers["WindPush"]);

        OpenDoors(0, 1, 2, 3, 4, 5);
        // Opening all six doors stops both the puzzle's rain and the light's rain state.
        Assert.False(rain.IsRaining);
        Assert.False(Get<Animator>("GlobalLight").GetBool("Raining"));
        // The ending hides the ghost and fades EndText in, and 5 s later it returns to scene 0.
        Play("wait 3\ngoto Door0\nwait 11");
        Assert.False(The<GhostGirl>().ModelRenderer.enabled);
        Play("wait 12");
        Assert.Equal(1f, Get<Text>("EndText").color.a, 2);
        Play("wait 5");
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void StoryZoneSoundWaitsForTheGhostFadesAtTheDoorAndStopsOnceItIsOpened()
    {
        StartAtMap(6);
        Play("goto 0 500\nwait 0.1");
        // While the ghost rests, the zone stays silent.
        The<GhostGirl>().StartResting(0f);
        Play("wait 0.1\ngoto 0 540\nwait 0.1");
        AudioSource zone = Get<AudioSource>("StoryZone");
        Assert.False(zone.isPlaying);

        // Leaving starts a fade-out even on silence; coming back stops it.
        Play("goto 0 500\nwait 0.5");
        // Once the ghost points, the zone plays at full volume. Near StoryDoor it fades, and after
        // 2.7 s there it has stopped at volume 0.
        The<GhostGirl>().StartPointing(0f);
        Play("wait 0.1\ngoto 0 540\nwait 1.5");
        Assert.True(zone.isPlaying);
        Assert.Equal(1f, zone.volume);
        Play("goto StoryDoor\nwait 0.2");
        Assert.True(zone.isPlaying);
        Assert.InRange(zone.volume, 0.5f, 0.99f);
        Play("wait 2.5");
        Assert.False(zone.isPlaying);
        Assert.Equal(0f, zone.volume);

        Play("press Space\nwait 1");
        Assert.True(Get<Story01>("StoryDoor").StoryEventFinished);
        // After the story event has finished, re-entering the zone does not start the sound again.
        Play("goto 0 500\nwait 0.1\ngoto 0 540\nwait 1");
        Assert.False(zone.isPlaying);
    }

    [Fact]
    public void StoryDoorOpensAfterTheGhostHasComeToRest()
    {
        StartAtMap(6);
        ArriveAtMap(6);
        // The ghost is not pointing on arrival, yet the door still opens and finishes its story
        // event.
        Assert.False(Get<Animator>("GhostGirl").GetBool("Pointing"));
        Play("goto StoryDoor\npress Space\nwait 1");
        Story01 door = Get<Story01>("StoryDoor");
        Assert.True(door.IsOpen);
        Assert.True(door.StoryEventFinished);
    }
}
