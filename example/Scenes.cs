// The host's part of the game: builds the four scenes in code, as Unity would load them from scene
// files, with blank placeholder art (named clips, plain materials, a made-up heat map and a grid mesh).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Register hands World one builder method for each scene index. When a scene loads, its builder
/// creates GameObjects through Obj and wires components to one another by assigning their fields
/// directly, including non-public ones through SetField. The forest builder makes its tiles as
/// prefabs through Prefab and World.MakePrefab, then gives them to three PoolManagers under the
/// GroundGenerator: one general ground, seven puzzle grounds and three event grounds. The puzzle
/// pool order must match Maps, and the event pool order must match EventGrounds, because PuzzleData
/// is filled from the same tables. Box and Sound reuse a component the object already has, so
/// several helpers can configure one collider or audio source.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// A tile is 40 units wide. GeneralGround's vertex grid runs from -20 to 20, so it covers
    /// exactly one tile.
    /// </summary>
    public const float Tile = 40f;
    /// <summary>Map coordinates (tile x, tile z), index = map ID = puzzle pool prefab index.</summary>
    public static readonly (int x, int z)[] Maps = { (0, 2), (0, 4), (0, 6), (0, 8), (0, 10), (0, 12), (0, 14) };
    /// <summary>Event ground coordinates, index = event pool prefab index.</summary>
    public static readonly (int x, int z)[] EventGrounds = { (1, 1), (-1, 1), (-1, 3) };
    /// <summary>
    /// Becomes AudioManager.SFXs in this order. ForestDreamStartSFX names its last entry.
    /// </summary>
    public static readonly string[] SFXNames = { "door_handle", "door_open_0", "door_open_1", "Door_OpeningAutomatic", "Door_ClosingAutomatic", "Appear1", "ForestDreamStart" };

    /// <summary>
    /// Commands.Start loads index 0, which is the menu.
    /// </summary>
    public static void Register()
    {
        World.RegisterScene(0, Menu);
        World.RegisterScene(1, Opening);
        World.RegisterScene(2, StoryRoom);
        World.RegisterScene(3, Forest);
    }

    // ---- helpers ----

    static GameObject Obj(string name, GameObject parent = null, float x = 0f, float y = 0f, float z = 0f, bool active = true)
    {
        var go = new GameObject(name);
        // The parent is set before localPosition, so x, y and z are relative to the parent.
        if (parent) go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(x, y, z);
        // SetActive comes last, so even an inactive object is fully parented and placed.
        go.SetActive(active);
        return go;
    }

    static GameObject Prefab(string name) => World.MakePrefab(new GameObject(name));

    static BoxCollider Box(GameObject go, float size, bool trigger = true)
    {
        // Box sets size and trigger on an existing collider instead of adding a second one. Player
        // relies on this when it reshapes its box afterwards.
        BoxCollider box = go.GetComponent<BoxCollider>() ?? go.AddComponent<BoxCollider>();
        box.size = new Vector3(size, size, size);
        box.isTrigger = trigger;
        return box;
    }

    static AudioSource Sound(GameObject go, string clip = null)
    {
        AudioSource source = go.GetComponent<AudioSource>() ?? go.AddComponent<AudioSource>();
        if (clip != null) source.clip = new AudioClip(clip);
        return source;
    }

    static AudioClip[] Clips(params string[] names) => names.Select(n => new AudioClip(n)).ToArray();

    static MeshRenderer Render(GameObject go, params string[] materials)
    {
        MeshRenderer r = go.AddComponent<MeshRenderer>();
        // With no names given, the object gets one material named after itself. For example,
        // Render on "Tree" gives a single "Tree" material.
        r.sharedMaterials = (materials.Length == 0 ? new[] { go.name } : materials).Select(m => new Material(m)).ToArray();
        return r;
    }

    static Light Lamp(GameObject parent, string name, float intensity)
    {
        Light light = Obj(name, parent).AddComponent<Light>();
        light.intensity = intensity;
        return light;
    }

    /// <summary>
    /// Also reaches non-public fields. A wrong field name makes GetField return null, and the call
    /// then throws NullReferenceException.
    /// </summary>
    static void SetField(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);

    // A full-screen fader: a plain quad whose material alpha is faded.
    static GameObject Fader(string name, float alpha, float time, bool active)
    {
        GameObject go = Obj(name, active: active);
        // The quad's opacity is the alpha of its first material. Fade-outs start at 1 and active,
        // fade-ins at 0 and inactive.
        Render(go).sharedMaterials[0].color = new Color(0f, 0f, 0f, alpha);
        ScreenFader fader = go.AddComponent<ScreenFader>();
        // The fade takes the same time in both directions.
        fader.FadeInTime = time;
        fader.FadeOutTime = time;
        return go;
    }

    static GameObject Player()
    {
        GameObject player = Obj("Player");
        player.AddComponent<ThirdPersonUserControl>();
        // Rigidbody and ThirdPersonCharacter are read back, not added, so they must already exist
        // once ThirdPersonUserControl has been added.
        Rigidbody body = player.GetComponent<Rigidbody>();
        body.useGravity = false;
        body.drag = 4f;
        // The player's box is a solid collider, not a trigger.
        BoxCollider box = Box(player, 1f, false);
        box.size = new Vector3(1f, 2f, 1f);
        // A 1×2×1 box centred at y=1 spans y 0 to 2, so its bottom sits at the player's feet.
        box.center = new Vector3(0f, 1f, 0f);
        ThirdPersonCharacter character = player.GetComponent<ThirdPersonCharacter>();
        // The camera targets are child objects, so they move with the player: normal at head
        // height, high above and ahead, low near the ground.
        character.CameraTarget = Obj("CameraTarget", player, 0f, 1.5f, 0f);
        character.HighCameraTarget = Obj("HighCameraTarget", player, 0f, 6f, 2f);
        character.LowCameraTarget = Obj("LowCameraTarget", player, 0f, 0.5f, 1.5f);
        Render(Obj("cha1mesh", player), "Body", "Shirt");
        return player;
    }

    // ---- scene 0: menu ----

    static void Menu()
    {
        Obj("GameData").AddComponent<GameData>();
        GameObject canvas = Obj("Canvas");
        MenuController menu = canvas.AddComponent<MenuController>();
        menu.menuname = Obj("MenuName", canvas).AddComponent<Text>();
        menu.menuname.text = "New Game";
        // The "type" command writes into this text.
        menu.puzzlenumber = Obj("PuzzleNumber", canvas).AddComponent<Text>();
    }

    // ---- scene 1: opening dialogue ----

    public static readonly (string text, string[] options)[] Dialogue =
    {
        ("You wake up between the trees. Do you remember falling asleep?", new[] { "Yes", "No" }),
        ("Someone is calling from far away.", new[] { "Listen" }),
        ("Will you follow the voice?", new[] { "Follow", "Stay", "Wait" }),
    };

    static void Opening()
    {
        GameObject readerObj = Obj("ScriptReader");
        readerObj.AddComponent<TextMesh>();
        AudioSource music = Sound(readerObj, "OpeningMusic");
        // One chained assignment sets both loop and playOnAwake.
        music.loop = music.playOnAwake = true;
        ScriptReader reader = readerObj.AddComponent<ScriptReader>();
        reader.SFXSource = Sound(Obj("DialogueSFX"));
        reader.SFXs = Clips("ConfirmChoice", "ShowSentence", "HideSentence", "SelectRight", "SelectLeft");
        // The fade-out starts active and opaque, and the fade-in starts inactive and clear.
        reader.ScreenFadeOut = Fader("ScreenFadeOut", 1f, 2f, true);
        reader.ScreenFadeIn = Fader("ScreenFadeIn", 0f, 2f, false);
        // Builds one sentence per Dialogue entry, each followed by a 0.5-second delay.
        reader.Script = Dialogue.Select(d => new Sentence { Content = d.text, PostDelayTime = 0.5f }).ToArray();
        // Builds one inactive Query per Dialogue entry, so Queries[i] belongs to Script[i].
        reader.Queries = Dialogue.Select((d, i) =>
        {
            GameObject q = Obj("Query" + i, active: false);
            Query query = q.AddComponent<Query>();
            query.Owner = reader;
            query.Selections = d.options.Select((o, k) =>
            {
                // Each option is a child named after its own text, placed at x = k*2. "Follow",
                // "Stay" and "Wait" land at 0, 2 and 4.
                TextMesh t = Obj(o, q, k * 2f).AddComponent<TextMesh>();
                t.text = o;
                return t;
            }).ToArray();
            return query;
        }).ToArray();
    }

    // ---- scene 2: story room ----

    static void StoryRoom()
    {
        GameObject player = Player();
        GameObject cam = Obj("Main Camera", null, 0f, 4f, -6f);
        // Tagged MainCamera so it counts as the scene's main camera.
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<RoomCameraFollow>().target = player.transform;
        GlitchEffect effect = cam.AddComponent<GlitchEffect>();
        // The glitch effect starts disabled. GlitchManager holds the reference to it.
        effect.enabled = false;

        GameObject glitchObj = Obj("GlitchManager");
        Sound(glitchObj, "GlitchNoise").loop = true;
        GlitchManager glitch = glitchObj.AddComponent<GlitchManager>();
        glitch.maincam = effect;
        glitch.cam1 = Obj("GlitchCam1").AddComponent<Camera>();
        glitch.cam2 = Obj("GlitchCam2").AddComponent<Camera>();
        // Both extra glitch cameras start disabled.
        glitch.cam1.enabled = glitch.cam2.enabled = false;

        GameObject managerObj = Obj("StoryObjectManager");
        StoryObjectManager manager = managerObj.AddComponent<StoryObjectManager>();
        manager.audio = Sound(managerObj, "RoomMusic");
        manager.audio.loop = manager.audio.playOnAwake = true;
        // Both faders take 2 seconds. The fade-out starts active and opaque.
        manager.fadein = Fader("ScreenFadeIn", 0f, 2f, false).GetComponent<ScreenFader>();
        manager.fadeout = Fader("ScreenFadeOut", 1f, 2f, true).GetComponent<ScreenFader>();
        manager.gamecharacter = player.GetComponent<ThirdPersonCharacter>();

        // Every story object shares the same manager, player and glitch manager. Each gets its own
        // 3-unit trigger, a panel holding its message text and image, and a separate indicator.
        HUDStoryObject StoryObj(string name, float x, float z, bool final)
        {
            GameObject go = Obj(name, null, x, 0f, z);
            Box(go, 3f);
            HUDStoryObject story = go.AddComponent<HUDStoryObject>();
            story.IsFinal = final;
            story.ObjManager = manager;
            story.player = manager.gamecharacter;
            story.glitchManager = glitch;
            GameObject panel = Obj(name + "Panel");
            story.IAM = panel.AddComponent<InterfaceAnimManager>();
            story.MsgAnimator = panel.AddComponent<Animator>();
            GameObject message = Obj(name + "Message", panel, active: false);
            story.DynamicText1 = message.AddComponent<Text>();
            story.DynamicImage1 = Obj(name + "MessageImage", panel, active: false).AddComponent<Image>();
            story.IAMIndicator = Obj(name + "Indicator").AddComponent<InterfaceAnimManager>();
            // The indicator starts in the appeared state.
            story.IAMIndicator.currentState = CSFHIAnimableState.appeared;
            Obj(name + "IndicatorIcon", story.IAMIndicator.gameObject).AddComponent<Image>();
            return story;
        }
        // Only Desk and Window go into manager.StoryObjects.
        manager.StoryObjects = new StoryObject[] { StoryObj("Desk", -6f, 5f, false), StoryObj("Window", 6f, 5f, false) };
        // Bed is built the same way with IsFinal set, and is not in that array.
        StoryObj("Bed", 0f, 10f, true);
    }

    // ---- scene 3: the endless forest ----

    static void Forest()
    {
        GameObject player = Player();
        ThirdPersonCharacter character = player.GetComponent<ThirdPersonCharacter>();

        GameObject cam = Obj("Main Camera", null, 0f, 3f, -6f);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        CameraFollow follow = cam.AddComponent<CameraFollow>();
        // The camera follows the CameraTarget child that Player created at head height.
        follow.Follow = character.CameraTarget.transform;
        follow.Smooth = 3f;
        // DistanceAway and DistanceUp are set through SetField, which can also reach non-public
        // fields.
        SetField(follow, "DistanceAway", 6f);
        SetField(follow, "DistanceUp", 2f);

        GameObject fadeIn = Fader("ScreenFadeIn", 0f, 2f, false);
        GameObject fadeOut = Fader("ScreenFadeOut", 1f, 2f, true);
        GameState state = Obj("GameState").AddComponent<GameState>();
        state.ScreenFadeIn = fadeIn;
        state.ScreenFadeOut = fadeOut;
        state.StoryZoneSound = Clips("StoryZone0", "StoryZone1");
        Text endText = Obj("EndText").AddComponent<Text>();
        endText.text = "The end";
        // Alpha 0 keeps "The end" invisible until its colour changes.
        endText.color = new Color(1f, 1f, 1f, 0f);

        GameObject audioObj = Obj("AudioManager");
        Sound(audioObj).loop = true;
        AudioManager audio = audioObj.AddComponent<AudioManager>();
        audio.ForestMainBGM = "ForestMain";
        audio.PuzzleMainBGM = "PuzzleMain";
        audio.RainPuzzleBGM = "RainPuzzle";
        audio.FlashbackBGM = "Flashback";
        audio.AfterRainBGM = "AfterRain";
        audio.ForestDreamStartSFX = "ForestDreamStart";
        // Each BGM string above names one of these clips exactly.
        audio.BGMs = Clips("ForestMain", "PuzzleMain", "RainPuzzle", "Flashback", "AfterRain");
        audio.SFXs = Clips(SFXNames);
        audio.AnimalSounds = Clips("Owl", "Cricket", "Frog");
        audio.AmbientSound = Sound(Obj("Ambience", audioObj), "ForestAmbience");
        audio.AmbientSound.loop = true;
        // The looping ambience starts silent.
        audio.AmbientSound.volume = 0f;
        audio.SFXAudioSource = Sound(Obj("SFX", audioObj));
        GameObject animals = Obj("AnimalSound", audioObj);
        // The AudioSource is added before AnimalSound, because AnimalSound.Awake looks it up on
        // the same object.
        Sound(animals);
        audio.AnimalSFXSource = animals.AddComponent<AnimalSound>();

        GameObject ghost = Obj("GhostGirl", null, 2f, 0f, 1f);
        ghost.AddComponent<Animator>();
        ghost.AddComponent<GhostGirl>().ModelRenderer = Render(Obj("GhostModel", ghost));
        Obj("EnergyManager").AddComponent<EnergyManager>();
        GameObject globalLight = Obj("GlobalLight");
        globalLight.AddComponent<Light>();
        globalLight.AddComponent<Animator>();

        PuzzleData data = Obj("PuzzleData").AddComponent<PuzzleData>();
        // One EventInfo per Maps entry, in the same order, so EventInfos[i] has the coordinate of
        // map ID i.
        data.EventInfos = Maps.Select(m => new EventInfo { Coord = new WorldCoordinate { X = m.x, Z = m.z } }).ToArray();
        data.EventGroundCoords = EventGrounds.Select(e => new WorldCoordinate { X = e.x, Z = e.z }).ToArray();

        GameObject generatorObj = Obj("GroundGenerator");
        GroundGenerator generator = generatorObj.AddComponent<GroundGenerator>();
        generator.Target = player;
        PoolManager Pool(string name, params GameObject[] prefabs)
        {
            // Each pool is a child of the generator object.
            PoolManager pool = Obj(name, generatorObj).AddComponent<PoolManager>();
            pool.Prefabs = prefabs;
            return pool;
        }
        generator.GeneralPool = Pool("GeneralPool", GeneralGround());
        // The order matches Maps. MindsPuzzle is map 0 at (0, 2), RainPuzzle is map 5 at (0, 12),
        // and FlashbackGround is map 6 at (0, 14).
        generator.PuzzlePool = Pool("PuzzlePool", MindsPuzzle(), DoorStage2Puzzle(), FootstepPuzzle(), HighwayPuzzle(),
            LookAtMePuzzle(), RainPuzzle(endText), FlashbackGround());
        // The order matches EventGrounds: the butterfly tree at (1, 1), the high camera zone at
        // (-1, 1) and the low one at (-1, 3).
        generator.EventPool = Pool("EventPool", ButterflyTree(), CameraZone("HighCameraZone", CameraAnimator.State.High),
            CameraZone("LowCameraZone", CameraAnimator.State.Low));
    }

    static GameObject EventGroundRoot(string name, EventGround.State state, out EventGround ground)
    {
        GameObject root = Prefab(name);
        // Every puzzle ground is tagged EventGround and carries an EventGround that records which
        // state it puts the game in.
        root.tag = "EventGround";
        ground = root.AddComponent<EventGround>();
        ground.EventGroundState = state;
        return root;
    }

    // Door i of a row stands at x = (i - (count - 1) / 2) * 3.5 on the tile's centre line, under a
    // row object of its own (the highway slides the rows).
    static T[] DoorRow<T>(GameObject root, EventGround ground, int count) where T : OpenableObject
    {
        var doors = new T[count];
        for (int i = 0; i < count; i++)
        {
            // With 6 doors, (count - 1) / 2 is 2.5, so the rows run from -8.75 to 8.75 in steps of
            // 3.5. With 10 doors they run from -15.75 to 15.75.
            GameObject row = Obj("DoorRow" + i, root, (i - (count - 1) / 2f) * 3.5f);
            GameObject door = Obj("Door" + i, row);
            doors[i] = door.AddComponent<T>();
            doors[i].InteractionLookTarget = door;
            Box(door, 3f);
            Render(Obj("DoorMesh", door)).shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        }
        // Replaces any Openables the ground already had with exactly these doors.
        ground.Openables = doors;
        return doors;
    }

    // The ending sits at door 0 (and moves with it) with a trigger and the light that InitEnding brings up.
    static T Ending<T>(EventGround ground, GameObject door0) where T : EndingBehaviour
    {
        // A child of door 0, one unit behind it, so it moves with that door.
        GameObject go = Obj("Ending", door0, 0f, 0f, -1f);
        Box(go, 2f);
        Sound(go);
        Lamp(go, "DoorLight", 0f);
        T ending = go.AddComponent<T>();
        ending.GroundOwner = ground;
        // The link runs both ways: the ground knows its ending and the ending knows its ground.
        ground.EndingObj = ending;
        ending.EndingCameraTarget = Obj("EndingCameraTarget", go, 0f, 3f, 2f);
        // The event girl and her mask start inactive, two units in front of the ending.
        ending.EventGirl = Obj("EventGirl", go, 0f, 0f, 2f, false);
        ending.EventGirl.AddComponent<Animator>();
        SetField(ending, "EventGirlMask", Obj("EventGirlMask", go, 0f, 0f, 2f, false));
        return ending;
    }

    static GameObject MindsPuzzle()
    {
        GameObject root = EventGroundRoot("MindsPuzzle", EventGround.State.Puzzle, out EventGround ground);
        // The men's door stands six units left of centre and the girl's door six units right.
        GameObject menDoorObj = Obj("MenDoor", root, -6f);
        Box(menDoorObj, 3f);
        MenDoorController menDoor = menDoorObj.AddComponent<MenDoorController>();
        menDoor.InteractionLookTarget = menDoorObj;
        menDoor.GroundOwner = ground;
        // The minds' container starts inactive, eight units in front of the men's door. Its
        // children at x -3, 0 and 3 end up at x -9, -6 and -3 within the tile.
        menDoor.Minds = Obj("Minds", root, -6f, 0f, -8f, false);
        CarriableMind Mind(string name, float x)
        {
            GameObject mind = Obj(name, menDoor.Minds, x);
            Box(mind, 1.5f);
            Render(mind, "MindGlow").sharedMaterials[0].SetFloat("_Opacity", 1f);
            // Each mind carries its own light, which starts at intensity 0.
            Lamp(mind, "MindLight", 0f);
            return mind.AddComponent<CarriableMind>();
        }
        CarriableMind mind1 = Mind("MindSource1", -3f), mind2 = Mind("MindSource2", 0f), mind3 = Mind("MindSource3", 3f);

        GameObject girlDoorObj = Obj("GirlDoor", root, 6f);
        Box(girlDoorObj, 3f);
        GirlDoorController girlDoor = girlDoorObj.AddComponent<GirlDoorController>();
        girlDoor.InteractionLookTarget = girlDoorObj;
        girlDoor.CameraTarget = Obj("GirlDoorCameraTarget", girlDoorObj, 0f, 2f, 0f);
        girlDoor.door0 = new AudioClip("girl_door_0");
        girlDoor.door1 = new AudioClip("girl_door_1");
        girlDoor.door2 = new AudioClip("girl_door_2");
        // The minds are brought in the order 3, 2, 1 and open the girl door -15, -27, then -78 degrees.
        menDoor.FirstMind = mind3;
        // MindSource2 and MindSource1 are the girl door's second and third minds. MindSource3 is
        // the men's door's first.
        girlDoor.Mind2 = mind2;
        girlDoor.Mind3 = mind1;
        // The leaf is a child object of the girl door.
        menDoor.GirlDoorTransform = Obj("GirlDoorLeaf", girlDoorObj);
        ground.Openables = new OpenableObject[] { menDoor, girlDoor };
        // This ending sits at the girl's door, not at the men's.
        Ending<Stage1EndingBehaviour>(ground, girlDoorObj);
        return root;
    }

    static GameObject DoorStage2Puzzle()
    {
        GameObject root = EventGroundRoot("DoorStage2Puzzle", EventGround.State.Puzzle, out EventGround ground);
        DoorStage2[] doors = DoorRow<DoorStage2>(root, ground, 6);
        // Door IDs run 0 to 5 from left to right.
        for (int i = 0; i < doors.Length; i++) { doors[i].ID = i; doors[i].GroundOwner = ground; }
        Ending<DoorStage2EndingBehaviour>(ground, doors[0].gameObject);
        return root;
    }

    static GameObject FootstepPuzzle()
    {
        GameObject root = EventGroundRoot("FootstepPuzzle", EventGround.State.Puzzle, out EventGround ground);
        FootstepDoor[] doors = DoorRow<FootstepDoor>(root, ground, 10);
        for (int i = 0; i < doors.Length; i++)
        {
            doors[i].DoorID = i;
            doors[i].GroundOwner = ground;
            // Each door's footsteps start two units in front of it, and the particle system sits
            // on that same object.
            GameObject steps = Obj("Footsteps", doors[i].gameObject, 0f, 0f, 2f);
            doors[i].FootStepComp = steps.AddComponent<FootstepGenerator>();
            doors[i].FootStepComp.PS = steps.AddComponent<ParticleSystem>();
        }
        Ending<FootstepEndingBehaviour>(ground, doors[0].gameObject);
        return root;
    }

    static GameObject HighwayPuzzle()
    {
        GameObject root = EventGroundRoot("HighwayPuzzle", EventGround.State.Puzzle, out EventGround ground);
        HighwayDoor[] doors = DoorRow<HighwayDoor>(root, ground, 6);
        for (int i = 0; i < doors.Length; i++)
        {
            doors[i].ID = i;
            doors[i].GroundOwner = ground;
            doors[i].groundParticle = Obj("GroundDust", doors[i].gameObject).AddComponent<ParticleSystem>();
            // Each door carries a number object two units up, named by its index.
            doors[i].NumberGO = Obj("Number" + i, doors[i].gameObject, 0f, 2f, 0f);
        }
        GameObject highwayObj = Obj("Highway", root);
        Sound(highwayObj, "HighwaySlide").loop = true;
        Highway highway = highwayObj.AddComponent<Highway>();
        highway.GroundOwner = ground;
        // The highway's sideways movement stays between x -6 and 6.
        highway.MovementXLow = -6f;
        highway.MovementXHigh = 6f;
        GameObject switchObj = Obj("HighwaySwitch", root, 0f, 0f, -8f);
        Box(switchObj, 2f);
        Sound(switchObj);
        Render(switchObj, "SwitchGlow").sharedMaterials[0].SetFloat("_RimPower", 2f);
        HighwayTrigger trigger = switchObj.AddComponent<HighwayTrigger>();
        // The switch's light starts at intensity 0.
        trigger.shadowmaker = Lamp(switchObj, "SwitchLight", 0f);
        trigger.HighwayComp = highway;
        trigger.TurnOnSwitchClip = new AudioClip("SwitchOn");
        Ending<HighwayEnding>(ground, doors[0].gameObject);
        return root;
    }

    static GameObject LookAtMePuzzle()
    {
        GameObject root = EventGroundRoot("LookAtMePuzzle", EventGround.State.Puzzle, out EventGround ground);
        LookAtMeSystem system = Obj("LookAtMeSystem", root).AddComponent<LookAtMeSystem>();
        DoorLookAtMe[] doors = DoorRow<DoorLookAtMe>(root, ground, 6);
        for (int i = 0; i < doors.Length; i++) { doors[i].ID = i; doors[i].GroundOwner = ground; doors[i].PuzzleSystem = system; }
        system.Doors = doors;
        // One texture per door, named DoorTexture0 to DoorTexture5.
        system.CharacterTextures = Enumerable.Range(0, doors.Length).Select(i => new Texture { name = "DoorTexture" + i }).ToArray();
        SetField(Ending<LookAtMeEndingBehaviour>(ground, doors[0].gameObject), "PuzzleSystem", system);
        return root;
    }

    static GameObject RainPuzzle(Text endText)
    {
        GameObject root = EventGroundRoot("RainPuzzle", EventGround.State.RainPuzzle, out EventGround ground);
        GameObject systemObj = Obj("RainSystem", root);
        RainPuzzleSystem system = systemObj.AddComponent<RainPuzzleSystem>();
        DoorRain[] doors = DoorRow<DoorRain>(root, ground, 6);
        for (int i = 0; i < doors.Length; i++) { doors[i].ID = i; doors[i].GroundOwner = ground; doors[i].PuzzleSystem = system; }
        system.doors = doors;
        system.GroundOwner = ground;
        system.LightAnims = new[] { Obj("LampLight0", root).AddComponent<Animator>(), Obj("LampLight1", root).AddComponent<Animator>() };
        ParticleSystem Particles(string name, float zMin, float zMax)
        {
            ParticleSystem ps = Obj(name, systemObj).AddComponent<ParticleSystem>();
            ParticleSystem.VelocityOverLifetimeModule vel = ps.velocityOverLifetime;
            // TwoConstants picks each particle's z speed between the two values. Rain0 moves at -1
            // to -0.5 units per second.
            vel.z = new ParticleSystem.MinMaxCurve { mode = ParticleSystemCurveMode.TwoConstants, constantMin = zMin, constantMax = zMax };
            return ps;
        }
        system.Rains = new[] { Particles("Rain0", -1f, -0.5f), Particles("Rain1", -1.2f, -0.6f) };
        system.StormSky = Particles("StormSky", 0f, 0f);
        system.Fog = Particles("Fog", 0f, 0f);
        system.GroundWater = Particles("GroundWater", 0f, 0f);
        // StormSky is not in Effects. Effects holds only the two rain systems, the fog and the
        // ground water.
        system.Effects = system.Rains.Concat(new[] { system.Fog, system.GroundWater }).ToArray();
        system.SFXThunder = Sound(Obj("Thunder", systemObj), "Thunder");
        system.SFXDistbomb = Sound(Obj("DistantBoom", systemObj), "DistantBoom");
        system.SFXRaining = Sound(Obj("Raining", systemObj), "Raining");
        system.SFXDoorShatters = Sound(Obj("DoorShatters", systemObj), "DoorShatters");
        PuzzleHelper helper = Obj("RainHelper", root).AddComponent<PuzzleHelper>();
        helper.System = system;
        helper.GroundOwner = ground;
        RainEndingBehaviour ending = Ending<RainEndingBehaviour>(ground, doors[0].gameObject);
        ending.PuzzlePointer = system;
        // The end text comes from the forest builder, so it lives outside the pooled prefab.
        ending.EndText = endText;
        return root;
    }

    // The map after the rain puzzle: a flashback ground with the story door and its zone sound.
    static GameObject FlashbackGround()
    {
        GameObject root = EventGroundRoot("FlashbackGround", EventGround.State.Flashback, out EventGround ground);
        // The story door and its 24-unit sound zone share one spot, 12 units behind the tile
        // centre.
        GameObject doorObj = Obj("StoryDoor", root, 0f, 0f, -12f);
        Box(doorObj, 3f);
        Story01 door = doorObj.AddComponent<Story01>();
        door.InteractionLookTarget = doorObj;
        ground.Openables = new OpenableObject[] { door };
        GameObject zone = Obj("StoryZone", root, 0f, 0f, -12f);
        Box(zone, 24f);
        Sound(zone).loop = true;
        // The zone's handler is tied to the story door.
        zone.AddComponent<StorySoundHandler>().Door = door;
        return root;
    }

    static GameObject ButterflyTree()
    {
        // Tagged EventGround like the puzzle grounds, but it has no EventGround component.
        GameObject root = Prefab("ButterflyTree");
        root.tag = "EventGround";
        Box(root, 6f);
        Sound(root, "ButterflySting");
        Sound(Obj("ButterflySound", root), "ButterflyWings");
        ButterFlyController tree = root.AddComponent<ButterFlyController>();
        tree.butterflies = Enumerable.Range(0, 3).Select(i =>
        {
            // Three butterfly systems at x -1, 0 and 1, one unit up, each rising at 2 units per
            // second.
            ParticleSystem ps = Obj("Butterflies" + i, root, i - 1f, 1f).AddComponent<ParticleSystem>();
            ParticleSystem.VelocityOverLifetimeModule vel = ps.velocityOverLifetime;
            vel.y = 2f;
            return ps;
        }).ToArray();
        // One ParticleSurfCurve per butterfly system, in the same order as butterflies.
        tree.vels = tree.butterflies.Select(b => b.gameObject.AddComponent<ParticleSurfCurve>()).ToArray();
        GameObject treeLight = Obj("TreeLight", root, 0f, 4f, 0f);
        treeLight.AddComponent<Light>();
        tree.TreeLight = treeLight.AddComponent<PulseLight>();
        return root;
    }

    static GameObject CameraZone(string name, CameraAnimator.State state)
    {
        GameObject root = Prefab(name);
        root.tag = "EventGround";
        root.AddComponent<CameraAnimator>().CameraTargetState = state;
        // A 10-unit trigger.
        Box(root, 10f);
        return root;
    }

    static GameObject GeneralGround()
    {
        GameObject root = Prefab("Ground");
        GameObject terrain = Obj("Terrain", root);
        var mesh = new Mesh { name = "GroundGrid" };
        // 30 x 30 grid over the 40-unit tile.
        mesh.vertices = Enumerable.Range(0, 900).Select(i => new Vector3(-20f + (i % 30) * 40f / 29f, 0f, -20f + (i / 30) * 40f / 29f)).ToArray();
        terrain.AddComponent<MeshFilter>().mesh = mesh;
        TerranNoise noise = terrain.AddComponent<TerranNoise>();
        // Placeholder heat map: red values spread evenly over 0..1 so that every plant band occurs.
        var heat = new Texture2D(30, 30) { name = "HeatMap" };
        // 37 and 100 share no factor, so each 100 consecutive pixels take every red value from
        // 0.00 to 0.99 once. Pixel 1 is 0.37 and pixel 3 is 0.11.
        heat.SetPixels(Enumerable.Range(0, 900).Select(i => new Color((i * 37 % 100) / 100f, 0f, 0f)).ToArray());
        noise.HeatMap = heat;
        // Each plant is a prefab with a single material named after it.
        GameObject Plant(string name) { GameObject p = Prefab(name); Render(p); return p; }
        noise.Tree = new[] { Plant("Tree") };
        noise.Bush = new[] { Plant("SmallBush0"), Plant("SmallBush1"), Plant("SmallBush2"), Plant("BigBush0"), Plant("BigBush1") };
        noise.FlockCtrl = Prefab("Flock");
        noise.FlockCtrl.AddComponent<FlockController>();
        noise.StoryPropParent = Obj("StoryProps", terrain);
        noise.StoryZDepths = new[] { -100, 1, 4, 7, 10, 13 };
        noise.PropEnergyParticleObject = Prefab("PropEnergy");
        noise.PropEnergyParticleObject.AddComponent<ParticleSystem>();
        noise.Story1Props = new[] { Plant("StoryProp1") };
        noise.Story2Props = new[] { Plant("StoryProp2") };
        noise.Story3Props = new[] { Plant("StoryProp3") };
        noise.Story4Props = new[] { Plant("StoryProp4") };
        noise.Story5Props = new[] { Plant("StoryProp5") };
        noise.StoryPropsPositionsParent = Obj("PropSpots", terrain);
        // The story-prop spots are two children of PropSpots, on opposite sides of the tile.
        Obj("Spot0", noise.StoryPropsPositionsParent, -8f, 0f, 5f);
        Obj("Spot1", noise.StoryPropsPositionsParent, 9f, 0f, -6f);
        return root;
    }
}
