/*
 * Assembles a four-player match in code and drives it one fixed frame at a time from text
 * commands. Build resets Host and detaches every input device first, so no object, time or device
 * from an earlier run remains. The root objects are created inactive and wired, then activated
 * together, so every Awake and OnEnable sees fully assigned fields. Run turns one command into a
 * control change, a UI call or a run of frames. Each Frame steps Host and logs any change of the
 * flow's state to the writer, and wait also prints every player's faith and life.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using InControl;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds the arena from code as the scene would, attaches four controllers, and
/// runs the commands of a match (play, press, hold, release, stick, wait) at 60 frames a second.
/// </summary>
public class Arena
{
    /// <summary>
    /// One frame at 60 Hz; wait turns seconds into a frame count by dividing by it.
    /// </summary>
    public const float FrameTime = 1f / 60f;

    public MainGameFlow flow;
    public UIManager ui;
    public CharacterBehaviour[] players = new CharacterBehaviour[4];
    public InputDevice[] devices = new InputDevice[4];

    TextWriter output;
    /// <summary>
    /// The last state written, so Frame prints only changes; BuildScene sets it, so the starting
    /// state is never printed.
    /// </summary>
    MainGameFlow.FlowState lastState;

    public static Arena Build(TextWriter output)
    {
        // Must come before anything is created: it destroys the previous world and zeroes time and
        // input, so objects from an earlier arena stop receiving frames.
        Host.Reset();
        // Copied with ToArray because detaching changes the device collection while it is being
        // enumerated.
        foreach (InputDevice device in InputManager.Devices.ToArray())
            InputManager.DetachDevice(device);
        UnityEngine.SceneManagement.SceneManager.SetActiveScene(UnityEngine.SceneManagement.SceneManager.CreateScene("Arena"));

        Arena arena = new Arena();
        arena.output = output;
        arena.BuildScene();
        return arena;
    }

    // Objects are made inactive, filled in as the inspector would, then woken, as a scene loads.
    static GameObject Inactive(string name, Vector3 position)
    {
        // Inactive before any component is added, so no Awake runs until the fields are set.
        GameObject go = new GameObject(name);
        go.SetActive(false);
        go.transform.position = position;
        return go;
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        // The parent setter keeps the world pose, so the local position is reset afterwards to put
        // the child at its parent's origin.
        go.transform.parent = parent.transform;
        // A child of an inactive or prefab root inherits its state and wakes only with that root.
        go.transform.localPosition = Vector3.zero;
        return go;
    }

    static T Sphere<T>(GameObject go, float radius, bool trigger) where T : Component
    {
        SphereCollider collider = go.AddComponent<SphereCollider>();
        collider.radius = radius;
        collider.isTrigger = trigger;
        // The collider is added before T and T is returned for the caller to configure.
        return go.AddComponent<T>();
    }

    static Material GlowMaterial()
    {
        // A new instance on each call, so every pillar owns its material and a change to one
        // pillar's properties does not reach the others.
        Material material = new Material("PillarGlow");
        material.SetFloat("_Cutoff", 0.5f);
        material.SetColor("_Color", new Color(1, 1, 1, 0));
        return material;
    }

    void BuildScene()
    {
        // The camera sits 15 up and 12 back, tilted 50 degrees down towards the arena.
        GameObject cameraObject = Inactive("Main Camera", new Vector3(0, 15, -12));
        cameraObject.tag = "MainCamera";
        cameraObject.transform.eulerAngles = new Vector3(50, 0, 0);
        Camera camera = cameraObject.AddComponent<Camera>();
        cameraObject.AddComponent<CameraZoom>();
        // Added disabled, so it sends no OnEnable when the camera is activated.
        cameraObject.AddComponent<OnEnableTweenDepthOfField>().enabled = false;

        // Prefab assets: not in the scene until something instantiates them.
        GameObject effect = GameObject.Prefab("DamageEffect");
        // Prefab roots are kept out of the scene, so their components get no messages until
        // something instantiates them.
        effect.AddComponent<BulletEffectDamage>().m_duration = 0.5f;
        GameObject bullet = GameObject.Prefab("Bullet");
        Bullet bulletComponent = Sphere<Bullet>(bullet, 0.3f, true);
        bulletComponent.m_speed = 20;
        bulletComponent.m_timeBeforeDestroy = 1;
        bulletComponent.m_effectsPrefabs.Add(effect);
        // The visual child belongs to the prefab and is copied with it.
        bulletComponent.m_bulletVisual = Child(bullet, "Visual");
        GameObject bulletVisual = GameObject.Prefab("BulletVisual");
        GameObject impact = GameObject.Prefab("BulletImpact");
        GameObject apparition = GameObject.Prefab("ApparitionEffect");
        GameObject pickup = GameObject.Prefab("Pickup");
        GameObject possession = GameObject.Prefab("PossessionEffect");
        GameObject stepEffect = GameObject.Prefab("FaithStepEffect");
        GameObject monk = GameObject.Prefab("Monk");
        // The monk prefab carries the Monk tag, its copies included.
        monk.tag = "Monk";
        PossessedMonk monkComponent = Sphere<PossessedMonk>(monk, 0.5f, false);
        monkComponent.m_life = 3;
        monkComponent.m_faithGiven = 25;

        GameObject divinityObject = Inactive("Divinity", new Vector3(0, 0, 10));
        Divinity divinity = divinityObject.AddComponent<Divinity>();
        divinity.m_possessionEffect = possession;

        GameObject waves = Inactive("WaveManager", Vector3.zero);
        WaveManager waveManager = waves.AddComponent<WaveManager>();
        waveManager.m_monkPrefab = monk;
        waveManager.m_waveInterval = 2;
        // Spawn points are spread along x: i = 0..3 gives -6, -2, 2, 6, all at z = 6.
        for (int i = 0; i < 4; i++)
        {
            Transform point = Child(waves, "SpawnPoint" + i).transform;
            // Set after Child, so this is the world position.
            point.position = new Vector3(-6 + 4 * i, 0, 6);
            waveManager.m_spawnPoints.Add(point);
        }

        GameObject flowObject = Inactive("MainGameFlow", Vector3.zero);
        flow = flowObject.AddComponent<MainGameFlow>();
        flow.mainCamera = camera;
        flow.divinity = divinity;
        flow.waveManager = waveManager;
        flow.m_allPickups.Add(pickup);
        flow.m_divinityLife = 3;
        flow.m_divinitySpeedMultiplier = 1.5f;
        flow.m_divinitySpeedToReach = 2;
        // Each clip is one second of silence: 44100 zero samples at 44100 Hz.
        flow.firstLoop = Music(flowObject, "FirstLoop");
        flow.action1Loop = Music(flowObject, "Action1Loop");
        flow.action2Loop = Music(flowObject, "Action2Loop");
        // Neither object is in the scene list, so both stay inactive here.
        flow.m_divinityVisualToPlug = new GameObject[] { Inactive("DivinityVisual", Vector3.zero) };
        flow.m_divinityWeaponRoot = Inactive("DivinityWeapon", Vector3.zero);
        // The dash lives on the flow object and is registered with the flow as a boss skill.
        BossSkillDash dash = flowObject.AddComponent<BossSkillDash>();
        dash.m_durationPreHit = 0.1f;
        dash.m_durationActive = 0.3f;
        dash.m_durationPostHit = 0.2f;
        dash.m_dashSpeed = 150;
        flow.m_bossSkills.Add(dash);

        GameObject uiObject = Inactive("UI", Vector3.zero);
        ui = uiObject.AddComponent<UIManager>();
        ui.rootCameraPositionOrigin = Child(uiObject, "TitleCameraAnchor").transform;
        ui.rootCameraPositionOrigin.position = new Vector3(0, 5, -30);
        ui.blackFadeImage = Child(uiObject, "BlackFade").AddComponent<Image>();
        ui.blackFadeImage.color = new Color(0, 0, 0, 0);
        ui.m_blackStripesFadeInTime = 0.25f;
        ui.m_blackStripesFadeOutTime = 0.25f;
        ui.m_blackStripesPauseTime = 0.5f;
        ui.m_menusRoot = Child(uiObject, "Menus");
        ui.m_menuTitleRoot = Child(ui.m_menusRoot, "Title");
        ui.m_menuPlayRoot = Child(ui.m_menusRoot, "Play");
        ui.m_menuCreditsRoot = Child(ui.m_menusRoot, "Credits");
        ui.m_menuHowToRoot = Child(ui.m_menusRoot, "HowTo");
        ui.m_menuGameOverRoot = Child(ui.m_menusRoot, "GameOver");
        ui.m_blackStripesRoot = Child(uiObject, "BlackStripes");
        ui.m_blackStripeTop = Child(ui.m_blackStripesRoot, "Top").AddComponent<Image>();
        ui.m_blackStripeBottom = Child(ui.m_blackStripesRoot, "Bottom").AddComponent<Image>();
        // Every menu except Title is hidden, so only the title menu shows when the UI wakes.
        foreach (GameObject menu in new[] { ui.m_menuPlayRoot, ui.m_menuCreditsRoot, ui.m_menuHowToRoot, ui.m_menuGameOverRoot, ui.m_blackStripesRoot })
            menu.SetActive(false);

        // Only these roots are activated at the end; children follow their root, and the list
        // order is the order in which they wake.
        List<GameObject> scene = new List<GameObject> { cameraObject, flowObject, uiObject, divinityObject, waves };
        for (int i = 0; i < 4; i++)
        {
            // Player i stands at the x of spawn point i, at z = 0; its pillar is at the same x, at
            // z = -4.
            GameObject playerObject = Inactive("Player" + i, new Vector3(-6 + 4 * i, 0, 0));
            // Gravity is off so the players stay on their plane.
            playerObject.AddComponent<Rigidbody>().useGravity = false;
            CharacterBehaviour player = Sphere<CharacterBehaviour>(playerObject, 0.5f, false);
            player.PlayerIndex = i;
            player.m_rootParent = Child(playerObject, "Root");
            player.m_weapon = Child(player.m_rootParent, "Weapon").AddComponent<Weapon>();
            player.m_weapon.m_bulletPrefab = bullet;
            player.m_weapon.m_trajectoryOffset = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0));
            player.m_weapon.curveFactor = 0.2f;
            // A 1.5 trigger sphere that starts disabled.
            player.m_godCollider = Child(playerObject, "GodCollider").AddComponent<SphereCollider>();
            player.m_godCollider.isTrigger = true;
            ((SphereCollider)player.m_godCollider).radius = 1.5f;
            player.m_godCollider.enabled = false;
            player.m_godTrailRenderer = Child(playerObject, "GodTrail").AddComponent<TrailRenderer>();
            player.m_godTrailRenderer.enabled = false;
            player.bulletVisual = bulletVisual.transform;
            player.bulletImpact = impact;
            player.apparitionEffect = apparition;
            players[i] = player;

            GameObject pillarObject = Inactive("Pillar" + i, new Vector3(-6 + 4 * i, 0, -4));
            Pillar pillar = pillarObject.AddComponent<Pillar>();
            pillar.characterAssociated = player;
            pillar.glowScale = Child(pillarObject, "Glow").transform;
            pillar.glowMeshRenderer = pillar.glowScale.gameObject.AddComponent<MeshRenderer>();
            // Set through sharedMaterials with a fresh material per pillar, so nothing is shared
            // between pillars.
            pillar.glowMeshRenderer.sharedMaterials = new Material[] { GlowMaterial() };
            pillar.onSoulCollectedCutoutValue = 0.1f;
            pillar.onFaithStep1VFXPrefab = stepEffect;
            pillar.onFaithStep2VFXPrefab = stepEffect;
            scene.Add(playerObject);
            scene.Add(pillarObject);

            // Device i is made together with player i, and commands address devices by that same
            // index.
            devices[i] = new InputDevice();
            InputManager.AttachDevice(devices[i]);
        }

        // Activation sends Awake then OnEnable to each component, children included, now that
        // every field is filled.
        foreach (GameObject go in scene)
            go.SetActive(true);
        // Read after activation, so any state set while waking counts as the start.
        lastState = flow.FlowSate;
    }

    static AudioSource Music(GameObject owner, string name)
    {
        AudioSource source = owner.AddComponent<AudioSource>();
        // No frame runs between these calls; a state change shows up on the next Frame.
        source.clip = new AudioClip(name, new float[44100], 44100);
        return source;
    }

    public void Frame()
    {
        // Host.Step runs the whole frame; the state is compared only afterwards.
        Host.Step(FrameTime);
        if (flow.FlowSate != lastState)
        {
            lastState = flow.FlowSate;
            output.WriteLine("state: " + lastState);
        }
    }

    /// <summary>
    /// Runs one command line; blank lines and lines starting with # are skipped.
    /// </summary>
    public void Run(string line)
    {
        // Extra spaces and tabs are dropped, so indented or spaced-out lines parse the same.
        string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        // Any first word that begins with # skips the line, so "#note" counts too.
        if (words.Length == 0 || words[0].StartsWith("#"))
            return;

        switch (words[0])
        {
            case "play":
                // Calls the menu handler directly without running a frame.
                ui.OnSelectPlay();
                break;
            case "press":
                // The control is pressed for exactly one frame, then released; the release takes
                // effect on the next frame.
                Control(words).SetPressed(true);
                Frame();
                Control(words).SetPressed(false);
                break;
            case "hold":
                // The control stays pressed until a release command, and no frame runs here.
                Control(words).SetPressed(true);
                break;
            case "release":
                Control(words).SetPressed(false);
                break;
            case "stick":
                // "stick 0 1 0" sets device 0's left stick to (1, 0); the value holds until
                // changed.
                devices[int.Parse(words[1])].LeftStick.Value = new Vector2(Number(words[2]), Number(words[3]));
                break;
            case "wait":
                // Rounded to whole frames: "wait 0.5" gives 0.5 / (1/60) = 30 frames, "wait 0.01"
                // gives 0.6, so 1 frame. A negative or very short wait runs none.
                int frames = (int)Math.Round(Number(words[1]) / FrameTime);
                for (int i = 0; i < frames; i++)
                    Frame();
                // Printed after the frames, even when no frame ran.
                foreach (CharacterBehaviour player in players)
                    output.WriteLine("player " + player.PlayerIndex + ": faith " + player.m_faith + ", life " + player.m_lifeCurrent);
                break;
            default:
                // Missing or unparsable arguments in the known commands throw too, from indexing
                // or parsing.
                throw new ArgumentException("unknown command: " + line);
        }
    }

    InputControl Control(string[] words)
    {
        // words[1] selects the device and words[2] must match an InputControlType name exactly, or
        // Enum.Parse throws.
        return devices[int.Parse(words[1])].GetControl(Enum.Parse<InputControlType>(words[2]));
    }

    static float Number(string word)
    {
        // Invariant culture, so "0.5" parses the same whatever the machine's locale.
        return float.Parse(word, System.Globalization.CultureInfo.InvariantCulture);
    }
}
