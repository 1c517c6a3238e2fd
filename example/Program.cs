// The start. Unity would load a scene and call the scripts; here Program builds one small level in code, the
// way the scene would hold it, and runs it on the engine stand-in's frame loop, on keys typed one line at a time:
// a key (Right, Left, Jump, Kick, Shot or Wait) and a number of frames. The tests build on BuildLevel too.
using System;
using App.Animations;
using App.Enemy;
using App.InputHandling;
using App.Player;
using App.Util;
using App.Util.Talking;
using App.Weapon;
using Assets.Scripts.App.Util;
using UnityEngine;
using UnityEngine.UI;

public static class Program {
    public static void Main() {
        var player = BuildLevel();
        var health = player.GetComponent<Health>();
        var catHealth = GameObject.FindWithTag("Cat").GetComponent<Health>();
        string line;
        while ((line = Console.ReadLine()) != null) {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length != 2 || !int.TryParse(words[1], out var frames) || !Enum.TryParse(words[0], out InputCode code) && words[0] != "Wait") {
                Console.WriteLine("type a key (Right, Left, Jump, Kick, Shot or Wait) and a number of frames, as: Right 60");
                continue;
            }
            Hold(words[0] == "Wait" ? (KeyCode?)null : InputHandler.Key(code), frames);
            Console.WriteLine("player at {0} health {1:0.##} lives {2} money {3}; cat health {4}", player.transform.position,
                health.CurrentHealth, player.GetComponent<PlayerController>().lifeCount, player.GetComponent<Inventory>().HasMoney ? "yes" : "no",
                catHealth == null ? "gone" : catHealth.CurrentHealth.ToString("0.##"));
        }
    }

    public static void Hold(KeyCode? key, int frames) {
        if (key.HasValue) {
            Input.SetKey(key.Value, true);
        }
        for (var i = 0; i < frames; i++) {
            Engine.Frame();
        }
        if (key.HasValue) {
            Input.SetKey(key.Value, false);
        }
    }

    // The level's layers beside Default (0), which holds the other characters; 17 (what HideKalinakTrigger hides: our
    // men) and 18 (where HealthDamageInteraction puts the dead) are the scripts' own.
    public const int GroundLayer = 8, FeetLayer = 9, KickZoneLayer = 10, PickupLayer = 11, BulletLayer = 12, PlayerLayer = 13;

    // The level: the player and what his scripts find, ground, money and a heal box on the way right, a cat further on.
    public static GameObject BuildLevel() {
        // the physics settings' layer matrix: feet meet only what can be stood on, a kick only who can be hit, and our
        // men walk through the player (Kalinak takes the money from within 0.7 of him)
        for (var layer = 0; layer < 32; layer++) {
            Physics2D.IgnoreLayerCollision(FeetLayer, layer, layer != GroundLayer);
            Physics2D.IgnoreLayerCollision(KickZoneLayer, layer, layer != 0 && layer != 17);
        }
        Physics2D.IgnoreLayerCollision(PlayerLayer, 17);
        var player = Character("Player", new Vector3(0, 0.5f), true);
        player.layer = PlayerLayer;
        player.GetComponent<HealthDamageInteraction>().destroy = false;
        var sprite = player.transform.GetChild(0);
        var zone = Make("KickZone", new Vector3(0.9f, 0.1f), sprite);
        zone.layer = KickZoneLayer;
        Box(zone, 0.8f, 0.6f, true);
        zone.AddComponent<StayableAttackZone>();
        var fight = player.AddComponent<FightController>();
        fight.missAudioSource = player.AddComponent<AudioSource>();
        fight.strikeAudioSource = player.AddComponent<AudioSource>();
        fight.missClips = new[] { new AudioClip { name = "miss" } };
        fight.strikeClips = new[] { new AudioClip { name = "strike" } };
        var bullet = Make("Bullet", Vector3.zero);
        bullet.SetActive(false);
        bullet.layer = BulletLayer;
        Body(bullet).bodyType = RigidbodyType2D.Kinematic;
        Box(bullet, 0.3f, 0.3f, true);
        bullet.AddComponent<Bullet>();
        AddShotController(player, bullet, 1.5f);
        player.GetComponent<CharacterController2d>().jumpTalk = Line("Hop!");
        player.AddComponent<PlayerTalker>().matovicReplies = new[] { Line("Nonsense!"), Line("Says who?") };
        player.AddComponent<Inventory>();
        var heal = player.AddComponent<HealManager>();
        heal.healTalkerItem = Line("Much better.");
        heal.healGui = Make("HealGui", Vector3.zero);
        heal.healGui.SetActive(false);
        var necktie = Make("Necktie", new Vector3(0, 0.2f), sprite);
        var controller = player.AddComponent<PlayerController>();
        controller.spriteAnimator = player.GetComponent<HitHandler>().spriteAnimator;
        controller.idleSequence = Sprites("player-idle");
        controller.walkSequence = Sprites("player-walk");
        controller.kickSequence = Sprites("player-kick");
        controller.jumpSequence = Sprites("player-jump");
        controller.necktieRenderers = new[] { necktie.AddComponent<SpriteRenderer>() };
        controller.necktieJoint = necktie.AddComponent<HingeJoint2D>();
        controller.kickEffect = Make("KickEffect", new Vector3(0.9f, 0.1f), sprite);
        controller.kickEffect.SetActive(false);

        Make("Boss", new Vector3(200, 0.5f), null, "Boss").AddComponent<Health>();
        Make("Input", Vector3.zero).AddComponent<InputHandler>();
        var audio = Make("CommonAudio", Vector3.zero);
        audio.AddComponent<AudioSource>();
        var common = audio.AddComponent<CommonAudio>();
        common.collectMoneyClip = new AudioClip { name = "collect-money" };
        common.spendMoneyClip = new AudioClip { name = "spend-money" };
        var cameraContainer = Make("CameraContainer", Vector3.zero, null, "CameraContainer");
        var follower = cameraContainer.AddComponent<App.Camera.SimpleCameraFollower>();
        follower.target = player.transform;
        follower.offset = new Vector3(0, 1, -10);
        Make("Main Camera", Vector3.zero, cameraContainer.transform, "MainCamera").AddComponent<Camera>();

        Box(Make("Ground", new Vector3(50, -1)), 200, 2).gameObject.layer = GroundLayer;
        Box(Make("Money", new Vector3(3, 0.5f), null, "Money"), 0.5f, 0.5f, true).gameObject.layer = PickupLayer;
        Box(Make("HealBox", new Vector3(6, 0.5f), null, "HealBox"), 0.5f, 0.5f, true).gameObject.layer = PickupLayer;

        var cat = Character("Cat", new Vector3(30, 0.5f), false);
        var catZone = Make("CatAttackZone", new Vector3(-0.7f, 0), cat.transform.GetChild(0), "LookForRoot");
        Box(catZone, 0.6f, 0.8f, true);
        catZone.AddComponent<AttackZone>();
        catZone.AddComponent<MyRoot>().myRoot = cat.transform;
        var catScript = cat.AddComponent<Cat>();
        catScript.spriteAnimator = cat.GetComponent<HitHandler>().spriteAnimator;
        catScript.idleSequence = Sprites("cat-idle");
        catScript.walkSequence = Sprites("cat-walk");
        catScript.throwSequence = Sprites("cat-throw");
        catScript.attackSequence = Sprites("cat-attack");
        catScript.tornado = Make("Tornado", Vector3.zero, cat.transform);
        catScript.tornado.SetActive(false);
        catScript.meowTalks = new[] { Line("Meow.") };
        catScript.noNoTalk = Line("No, no!");
        catScript.attackTalk = Line("Hiss!");
        return player;
    }

    // A walking character: body and box, a sprite child with its animator, a Grounder trigger under the feet,
    // CharacterController2d, Health, HitHandler, HealthDamageInteraction and a Talker. Its drag brings it to rest
    // within about a second, and its speed changes fast enough to reach maxMoveVelocity against that drag.
    public static GameObject Character(string name, Vector3 position, bool right) {
        var character = Make(name, position, null, name);
        Body(character).drag = 5;
        Box(character, 1, 1);
        var sprite = Make(name + "Sprite", Vector3.zero, character.transform);
        var renderer = sprite.AddComponent<SpriteRenderer>();
        var feet = Make(name + "Feet", new Vector3(0, -0.5f), character.transform);
        feet.layer = FeetLayer;
        Box(feet, 0.8f, 0.2f, true);
        feet.AddComponent<Grounder>();
        var move = character.AddComponent<CharacterController2d>();
        move.handleOrientation = true;
        move.velocityChangeSpeed = 30;
        move.spriteIsRight = move.initRight = right;
        move.spriteTransform = sprite.transform;
        character.AddComponent<Health>();
        var hitHandler = character.AddComponent<HitHandler>();
        hitHandler.spriteAnimator = sprite.AddComponent<SpriteAnimator>();
        hitHandler.kickThrowVelocity = new Vector2(4, 0);
        hitHandler.tornadoThrowVelocity = new Vector2(4, 0);
        hitHandler.bulletThrowVelocity = new Vector2(2, 0);
        var interaction = character.AddComponent<HealthDamageInteraction>();
        interaction.spriteRenderer = renderer;
        interaction.spriteRenderers = new[] { renderer };
        AddTalker(character);
        return character;
    }

    public static GameObject Make(string name, Vector3 localPosition, Transform parent = null, string tag = "Untagged") {
        var made = new GameObject(name) { tag = tag };
        made.transform.SetParent(parent, false);
        made.transform.localPosition = localPosition;
        return made;
    }

    public static BoxCollider2D Box(GameObject owner, float width, float height, bool trigger = false) {
        var box = owner.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    public static Rigidbody2D Body(GameObject owner) {
        return owner.AddComponent<Rigidbody2D>();
    }

    public static Sprite[] Sprites(string name) {
        return new[] { new Sprite { name = name + "-1" }, new Sprite { name = name + "-2" } };
    }

    public static TalkerItem Line(string text) {
        var line = ScriptableObject.CreateInstance<TalkerItem>();
        line.text = text;
        line.clip = new AudioClip { name = text };
        return line;
    }

    // A Talker with its speech bubble, the bubble's three anchors and a voice.
    public static Talker AddTalker(GameObject owner) {
        var talker = owner.AddComponent<Talker>();
        talker.bubble = Make(owner.name + "Bubble", new Vector3(0, 1), owner.transform);
        talker.bubbleText = talker.bubble.AddComponent<Text>();
        talker.bubble.SetActive(false);
        talker.bubbleAnchors = new[] {
            Make("SideAnchor", new Vector3(0.3f, 1), owner.transform).transform,
            Make("BackAnchor", new Vector3(-0.3f, 1), owner.transform).transform,
            Make("FrontAnchor", new Vector3(0, 1.2f), owner.transform).transform };
        talker.voiceAudioSource = owner.AddComponent<AudioSource>();
        return talker;
    }

    // A ShotController with its shot points, side and front, firing the given bullet prefab.
    public static ShotController AddShotController(GameObject owner, GameObject bulletPrefab, float reach) {
        var shot = owner.AddComponent<ShotController>();
        shot.bulletPrefab = bulletPrefab;
        shot.leftShotPoint = Make("LeftShotPoint", new Vector3(-reach, 0.2f), owner.transform).transform;
        shot.rightShotPoint = Make("RightShotPoint", new Vector3(reach, 0.2f), owner.transform).transform;
        shot.leftFrontShotPoint = Make("LeftFrontShotPoint", new Vector3(-0.3f, reach), owner.transform).transform;
        shot.rightFrontShotPoint = Make("RightFrontShotPoint", new Vector3(0.3f, reach), owner.transform).transform;
        return shot;
    }
}
