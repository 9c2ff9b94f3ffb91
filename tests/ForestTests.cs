/*
 * Drives the forest scene through scripted waits, key holds and teleports, then checks the world's
 * state and the log that GameTest captures. Every wait or hold in Play advances the same clock, so
 * the moment of an assertion is the sum of the script lines before it. Tiles step by 40 units, as
 * the grid and EventData checks show. Several tests reuse those coordinates, such as (40, 40) for
 * the butterfly tree and z 80 for the minds puzzle.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ForestTests : GameTest
{
    [Fact]
    public void ForestStartBlocksInputThenTheGhostPointsTheWay()
    {
        World.LoadScene(3);
        Play("wait 2.5");
        // Count scans the captured log line by line, so exactly one matching line means the start
        // cue played once in the first 2.5 s.
        Assert.Equal(1, Count("plays ForestDreamStart"));
        Assert.False(Get<Animator>("GhostGirl").GetBool("Pointing"));
        // At 2.5 s the ghost is not yet pointing; half a second later, at 3 s, it is.
        Play("wait 0.5");
        Assert.True(Get<Animator>("GhostGirl").GetBool("Pointing"));
        Assert.True(The<AudioManager>().AmbientSound.volume > 0f);
        // At 4 s a 0.1 s hold of W is still ignored: input stays blocked, as the base constructor
        // left it, and the player has not left z 0.
        Play("wait 1\nhold W 0.1");
        Assert.False(GameUtility.AllowUserInput);
        Assert.Equal(0f, Named("Player").transform.position.z);
        // By 4.5 s input is open, and a one-second hold carries the player past z 3.
        Play("wait 0.4\nhold W 1");
        Assert.True(Named("Player").transform.position.z > 3f);
    }

    [Fact]
    public void GroundsFollowThePlayerAndArePooled()
    {
        World.LoadScene(3);
        Play("wait 0.6");
        GroundGenerator generator = The<GroundGenerator>();
        // The expected set is every (x, z) pair from {-40, 0, 40}, which is nine tiles around the
        // origin. Both sides are sorted, so the order of MapObjects does not matter.
        Assert.Equal(
            new[] { -40f, 0f, 40f }.SelectMany(x => new[] { -40f, 0f, 40f }.Select(z => (x, z))).OrderBy(p => p),
            generator.MapObjects.Select(m => (m.transform.position.x, m.transform.position.z)).OrderBy(p => p));
        // The butterfly tree's event ground at tile (1, 1), general grounds with plants elsewhere.
        Assert.Equal("ButterflyTree(Clone)", generator.MapObjects.Single(m => m.transform.position == new Vector3(40f, 0f, 40f)).name);
        Assert.NotEmpty(generator.Plants);
        Play("wait 0.3");
        // Only active plants are checked, and each must lie within 55 units of the camera, so
        // plants farther out are expected to be switched off.
        Assert.All(generator.Plants.Where(p => p.gameObject.activeSelf),
            p => Assert.True(Vector3.Distance(p.transform.position, Camera.main.transform.position) <= 55f));

        // One tile on: the row behind is freed and the minds puzzle at (0, 2) comes in.
        var grounds = Object.FindObjectsOfType<TerranNoise>().ToList();
        // The grounds found before the move let new and reused instances be told apart. z 45 lies
        // in the tile centred on 40, so the loaded rows become 0, 40 and 80 and the row at -40
        // drops out.
        Play("goto 0 45");
        Assert.Equal(new[] { 0f, 40f, 80f }, generator.MapObjects.Select(m => m.transform.position.z).Distinct().OrderBy(z => z));
        Assert.Contains(generator.MapObjects, m => m.name == "MindsPuzzle(Clone)");
        // At least one ground is a new instance, and none of the earlier ones is still active at z
        // -40.
        Assert.Contains(Object.FindObjectsOfType<TerranNoise>(), g => !grounds.Contains(g));
        Assert.DoesNotContain(grounds, g => g.transform.position.z == -40f && g.gameObject.activeInHierarchy);
        // grounds now holds every instance seen so far. After going back and forth, each ground
        // found must come from it.
        grounds.AddRange(Object.FindObjectsOfType<TerranNoise>());
        // Freed grounds are handed out again rather than made anew.
        Play("goto 0 5\ngoto 0 45");
        Assert.All(Object.FindObjectsOfType<TerranNoise>(), g => Assert.Contains(g, grounds));
    }

    [Fact]
    public void StoryPropsFollowTheDepthBands()
    {
        World.LoadScene(3);
        Play("wait 0.6");
        TerranNoise noise = The<TerranNoise>();
        GameObject parent = noise.StoryPropParent;
        // Existing story props are destroyed at once, so the children that Props counts come only
        // from a single GetPropsIn call.
        foreach (Transform c in parent.transform) Object.DestroyImmediate(c.gameObject);
        // Props fills the parent for one depth and checks that every mesh name starts with the
        // expected prefix. It then clears the props and gives the clear a short wait before the
        // next count.
        int Props(int z, string name)
        {
            noise.GetPropsIn(z);
            int n = parent.transform.childCount;
            Assert.All(parent.GetComponentsInChildren<MeshRenderer>(), r => Assert.StartsWith(name, r.name));
            noise.ClearProps();
            Play("wait 0.02");
            return n;
        }
        // Depths 1 and 2 each give two props of their own band, and 13 still falls in the
        // StoryProp5 band. 14 and -100 lie outside every band, so nothing is placed and the empty
        // prefix checks nothing.
        Assert.Equal(2, Props(1, "StoryProp1"));
        Assert.Equal(2, Props(2, "StoryProp2"));
        Assert.Equal(2, Props(13, "StoryProp5"));
        Assert.Equal(0, Props(14, ""));
        Assert.Equal(0, Props(-100, ""));
    }

    [Fact]
    public void EventDataFindsTilesAndPlaceBounds()
    {
        World.LoadScene(3);
        var coord = new WorldCoordinate { X = 0, Z = 2 };
        // Tile (0, 2) centres on z 80, so tiles are 40 units apart.
        Assert.Equal(new Vector3(0f, 0f, 80f), EventData.GetEventWorldPosition(coord));
        PlaceBound bound = EventData.GetEventPlaceBound(coord, 0.18f);
        // 0.18 of a 40-unit tile is 7.2, so the bound's near edge sits at 80 - 7.2 = 72.8. The
        // point (7.2, 72.8) lies on the bound, while z 72.7 falls just outside.
        Assert.True(bound.Contains(new Vector3(7.2f, 0f, 72.8f)));
        Assert.False(bound.Contains(new Vector3(0f, 0f, 72.7f)));
        // Puzzle and event lookups are separate, and a tile without one returns -1. So z 80 has
        // puzzle 0 but no event.
        Assert.Equal(0, EventData.GetPuzzleID(new Vector3(0f, 0f, 80f)));
        Assert.Equal(-1, EventData.GetPuzzleID(new Vector3(40f, 0f, 80f)));
        Assert.Equal(2, EventData.GetEventID(new Vector3(-40f, 0f, 120f)));
        Assert.Equal(-1, EventData.GetEventID(new Vector3(0f, 0f, 80f)));
    }

    [Fact]
    public void ArrivingPlaysTheMapsMusicOnceAndFinishingAStageSavesAndPointsOn()
    {
        // Starting at map 1 through the menu and walking to its place plays PuzzleMain once.
        StartAtMap(1);
        ArriveAtMap(1);
        Play("wait 1");
        Assert.Equal(1, Count("plays PuzzleMain"));
        Assert.False(Get<Animator>("GhostGirl").GetBool("Pointing"));
        // The first energy prop's emission rate is 12 here and drops to 4 once the stage is
        // finished.
        ParticleSystem energy = The<GameState>().PropEnergyArray[0].GetComponentInChildren<ParticleSystem>();
        Assert.Equal(12f, energy.emission.rateOverTime.constant);

        OpenDoors(0, 1, 2, 3, 4, 5);
        // After all six doors open, five seconds pass before walking into Door0 ends the stage.
        Play("wait 5\ngoto Door0\nwait 0.5");
        GameState state = The<GameState>();
        Assert.Equal(2, state.CurrentMapID);
        Assert.Equal(MapState.Beated, The<PuzzleData>().EventInfos[1].State);
        // Finishing map 1 advances the current map to 2 and writes that progress into the save
        // file.
        Assert.Contains("\"ProgressID\":2", File.ReadAllText(SaveFile));
        Assert.Equal(1, Count("AnimalSound plays"));
        Assert.Equal(4f, energy.emission.rateOverTime.constant);
        // The ghost points again only after a further 2.5 s, and the music count still shows a
        // single PuzzleMain play.
        Play("wait 2.5");
        Assert.True(Get<Animator>("GhostGirl").GetBool("Pointing"));
        Assert.Equal(1, Count("plays PuzzleMain"));
    }

    [Fact]
    public void AnOldMapsEndingKeepsTheCurrentMapAndTheSave()
    {
        // Starting at map 2 and then beating map 1 finishes an older map: the current map stays 2,
        // map 2 stays unbeaten and no save is written. A missing EventGirl makes Named return
        // null, which Assert.False accepts through Unity's object-to-bool conversion.
        StartAtMap(2);
        ArriveAtMap(1);
        OpenDoors(0, 1, 2, 3, 4, 5);
        Play("wait 5\ngoto Door0\nwait 3");
        Assert.Equal(2, The<GameState>().CurrentMapID);
        Assert.Equal(MapState.NotBeated, The<PuzzleData>().EventInfos[2].State);
        Assert.False(File.Exists(SaveFile));
        Assert.False(Named("EventGirl"));
    }

    [Fact]
    public void CameraTurnsAtMost22DegreesEasesBackAndFollowsZones()
    {
        World.LoadScene(3);
        // After 4.5 s, holding N for 4 s turns the camera. localEulerAngles reports angles in [0,
        // 360), so a left turn of about 20 degrees reads near 340, and subtracting 360 gives the
        // negative yaw checked against the 22-degree cap.
        Play("wait 4.5\nhold N 4");
        float yaw = Camera.main.transform.localEulerAngles.y - 360f;
        Assert.InRange(yaw, -22.5f, -18f);
        // Four seconds after release, the yaw has eased back to just under 360, that is, close to
        // zero.
        Play("wait 4");
        Assert.InRange(Camera.main.transform.localEulerAngles.y, 357f, 360f);

        CameraFollow follow = The<CameraFollow>();
        // The camera follows the zone's own target while the player stands in the zone, and
        // returns to CameraTarget on leaving.
        Play("goto HighCameraZone(Clone)\nwait 0.5");
        Assert.Equal("HighCameraTarget", follow.Follow.name);
        Play("goto 0 0\nwait 0.5");
        Assert.Equal("CameraTarget", follow.Follow.name);
        // Leaving before the zone's ease was over: the ease back still rises to the full smoothing.
        Play("wait 3");
        Assert.Equal(3f, follow.Smooth);
    }

    [Fact]
    public void UnknownMusicNameLeavesNoClip()
    {
        World.LoadScene(3);
        Play("wait 0.1");
        AudioManager audio = The<AudioManager>();
        // A known clip is set first, so a null clip afterwards shows that the unknown name cleared
        // it rather than leaving the previous one.
        audio.SetBGMAndPlay("PuzzleMain");
        audio.SetBGMAndPlay("NoSuchSong");
        Assert.Null(audio.MainAudioSource.clip);
        Assert.False(audio.MainAudioSource.isPlaying);
    }

    [Fact]
    public void AMusicFadeUpStopsTheFadeDownStillRunning()
    {
        // The forest's start fades the music down from full volume over 2 s.
        World.LoadScene(3);
        Play("wait 0.5");
        AudioManager audio = The<AudioManager>();
        audio.ToggleVolumeUp(0.5f);
        Play("wait 3");
        // The fade-up starts half a second into the forest's fade-down. Three seconds later the
        // volume must equal the fade-up's result exactly, which would not hold if the fade-down
        // were still lowering it.
        Assert.Equal(0.575f, audio.MainAudioSource.volume);
    }

    [Fact]
    public void ButterflyTreeStingsLooksUpReleasesButterfliesAndDimsItsLight()
    {
        World.LoadScene(3);
        // Going to (40, 40) steps onto the butterfly tree's tile. Within 0.1 s the sting plays and
        // the camera switches to the high target.
        Play("wait 4.5\ngoto 40 40\nwait 0.1");
        Assert.Equal(1, Count("plays ButterflySting"));
        Assert.Equal("HighCameraTarget", The<CameraFollow>().Follow.name);
        // Four seconds on, the sting has not repeated and the wing sound has played once.
        Play("wait 4");
        Assert.Equal(1, Count("plays ButterflySting"));
        Assert.Equal(1, Count("ButterflySound plays ButterflyWings"));
        ParticleSystem butterflies = Get<ParticleSystem>("Butterflies0");
        Assert.False(butterflies.main.loop);
        Assert.True(Get<ParticleSurfCurve>("Butterflies0").CurveVelMulti > 0f);
        Play("wait 5");
        // After five more seconds the upward velocity equals twice the curve multiplier to three
        // decimals, the camera is back on CameraTarget and the tree light has dimmed below 0.2.
        Assert.Equal(2f * Get<ParticleSurfCurve>("Butterflies0").CurveVelMulti, butterflies.velocityOverLifetime.y.constant, 3);
        Assert.Equal("CameraTarget", The<CameraFollow>().Follow.name);
        Assert.True(Get<Light>("TreeLight").intensity < 0.2f);
    }
}
