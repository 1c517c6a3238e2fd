/*
 * Scenario tests for the enemies. The tests add enemy components to objects in the inherited
 * level, where the cat, the player and PlayerHealth already exist. They then move game time
 * forward with Wait and WaitUntil and check velocities, positions, health, speech through Said,
 * and animator or sprite state. Delays and intervals are cut to tenths of a second so whole attack
 * cycles fit in a second or two. Many asserts rely on these timings, so changing one delay shifts
 * when the later checks must hold.
 */
using System.Linq;
using App.Enemy;
using App.Enemy.Boss;
using App.Enemy.Chmelar;
using App.Enemy.Danko;
using App.Enemy.Kalinak;
using App.Enemy.Kiska;
using App.Enemy.Matovic;
using App.Enemy.Sulik;
using App.Player;
using App.Spawn;
using App.Util;
using App.Weapon;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class EnemyTests : LevelTest {
    private Cat CatScript => cat.GetComponent<Cat>();
    /// <summary>
    /// The player's bullet prefab is reused as the projectile for the enemy shot controllers below.
    /// </summary>
    private GameObject BulletPrefab => player.GetComponent<ShotController>().bulletPrefab;

    [Fact]
    public void Cat_walks_to_the_player_jumps_tornado_attacks_and_stays_back() {
        // Placed at x 12, the cat is expected to move left towards the player within half a
        // second: negative x velocity and a left-facing controller.
        Place(cat, 12);
        Wait(0.5f);
        Assert.True(cat.GetComponent<Rigidbody2D>().velocity.x < 0);
        Assert.False(cat.GetComponent<CharacterController2d>().RightOrientation);

        var hitHandler = player.GetComponent<HitHandler>();
        // The tornado paralyses the player first and hurts later. While the player's body is
        // kinematic and the cat has hissed, health is still 1.
        WaitUntil(() => hitHandler.MotionParalyzed);
        Assert.Equal(RigidbodyType2D.Kinematic, player.GetComponent<Rigidbody2D>().bodyType);
        Assert.True(CatScript.tornado.activeSelf);
        Assert.Equal("Hiss!", Said(cat));
        Assert.Equal(1f, PlayerHealth.CurrentHealth);

        // About 1.1 s after the paralysis, the hit is expected within a further 0.2 s. It takes a
        // quarter of the health (1 to 0.75) and throws the player left at x velocity -4.
        Wait(1.1f);
        WaitUntil(() => PlayerHealth.CurrentHealth < 1, 0.2f);
        Assert.Equal(0.75f, PlayerHealth.CurrentHealth, 3);
        Assert.Equal(-4f, player.GetComponent<Rigidbody2D>().velocity.x, 3);
        // Once the cat lands, within one second, it is expected a tenth of a second later to move
        // right, away from the player.
        WaitUntil(() => cat.GetComponentInChildren<Grounder>().Grounded(), 1);
        Wait(0.1f);
        Assert.True(cat.GetComponent<Rigidbody2D>().velocity.x > 0);
    }

    [Fact]
    public void Cat_meows_and_throws_from_within_its_bounds() {
        // Setting both meow intervals to 0.2 lets the first "Meow." be checked at 0.2 s. The bound
        // at 10.5 and the final assert together expect the cat, placed at 10, to throw without
        // moving from x 10.
        CatScript.canShoot = true;
        CatScript.minMeowInterval = CatScript.maxMeowInterval = 0.2f;
        CatScript.maxLeftPosition = Program.Make("CatBound", new Vector3(10.5f, 0)).transform;
        Program.AddShotController(cat, BulletPrefab, 0.7f);
        Place(cat, 10);
        Wait(0.2f);
        Assert.Equal("Meow.", Said(cat));

        // While a thrown bullet exists, the animator is expected to show the throw sequence. The
        // bullet then lowers the player's health.
        WaitUntil(() => Object.FindObjectOfType<Bullet>() != null);
        Assert.Same(CatScript.throwSequence, CatScript.spriteAnimator.spriteSequence);
        WaitUntil(() => PlayerHealth.CurrentHealth < 1);
        Assert.Equal(10f, cat.transform.position.x, 3);
    }

    [Fact]
    public void Cat_dead_in_its_tornado_lets_the_player_go() {
        // At x 3 the cat reaches the player quickly. Killing it during the paralysis must free the
        // player and hide the tornado. Health is still full 1.5 s later, past the 1.1 s at which
        // the first test's hit lands, so the death also cancels the pending hit.
        Place(cat, 3);
        var hitHandler = player.GetComponent<HitHandler>();
        WaitUntil(() => hitHandler.MotionParalyzed);
        cat.GetComponent<Health>().ApplyDamage(1);
        Wait(0.1f);
        Assert.False(hitHandler.MotionParalyzed);
        Assert.False(CatScript.tornado.activeSelf);
        Wait(1.5f);
        Assert.Equal(1f, PlayerHealth.CurrentHealth);
    }

    [Fact]
    public void Cat_grows_and_lurks_until_the_player_is_close() {
        // The cat starts at half scale. After 2 s the grower is expected to have reached full
        // scale and disabled itself. The lurking setter is expected to have made the body static,
        // which keeps the cat at exactly x 5.
        cat.transform.localScale = new Vector3(0.5f, 0.5f, 1);
        var grower = cat.AddComponent<CatGrower>();
        cat.AddComponent<LurkingSetter>();
        Place(cat, 5);
        Wait(2f);
        Assert.Equal(Vector3.one, cat.transform.localScale);
        Assert.False(grower.enabled);
        Assert.Equal(RigidbodyType2D.Static, cat.GetComponent<Rigidbody2D>().bodyType);

        Assert.Equal(5f, cat.transform.position.x);

        // With the player moved to 3.5, the lurking is expected to end: the cat paralyses the
        // player within 0.5 s and ends left of x 5.
        Place(player, 3.5f);
        WaitUntil(() => player.GetComponent<HitHandler>().MotionParalyzed, 0.5f);
        Assert.True(cat.transform.position.x < 5);
    }

    [Fact]
    public void Chmelar_swings_his_legs_looks_aside_and_shakes() {
        // Leg, eyes and body are children of Edo at (10, 0.5), so only their local positions and
        // rotations are checked.
        var edo = Program.Make("Edo", new Vector3(10, 0.5f));
        var leg = Program.Make("Leg", Vector3.zero, edo.transform).AddComponent<ChmelarLeg>();
        leg.transform.localRotation = Quaternion.Euler(0, 0, 180);
        leg.speed = 40;
        leg.goingUp = true;
        var eyes = Program.Make("Eyes", Vector3.zero, edo.transform).AddComponent<ChmelarEyes>();
        eyes.sidePositionOffset = new Vector3(0.2f, 0);
        // Both first centre-stay durations are 0.1, so the eyes look aside early. At 0.6 s they
        // sit at the 0.2 side offset. They are expected back at exactly 0 by the time the leg
        // swings up again.
        eyes.firstMinStayCenterDuration = eyes.firstMaxStayCenterDuration = 0.1f;
        var body = Program.Make("Body", Vector3.zero, edo.transform).AddComponent<ChmelarShaker>();

        Wait(0.6f);
        Assert.False(leg.goingUp);
        Assert.Equal(196f, leg.transform.localRotation.eulerAngles.z, 0);
        Assert.Equal(0.2f, eyes.transform.localPosition.x, 3);
        Assert.Equal(Vector3.zero, body.transform.localPosition);
        WaitUntil(() => eyes.transform.localPosition.x == 0);
        Assert.True(leg.goingUp);

        // shaking is set through the class name, not the instance. The shaker is then expected to
        // move the body off zero but no more than 0.1 in x.
        ChmelarShaker.shaking = true;
        Wait(0.1f);
        Assert.NotEqual(Vector3.zero, body.transform.localPosition);
        Assert.True(Mathf.Abs(body.transform.localPosition.x) <= 0.1f);
    }

    [Fact]
    public void Danko_talks_near_the_player_and_pauses_less_once_the_player_is_on_the_ship() {
        var danko = Speaker("Danko", 3);
        var controller = danko.AddComponent<DankoController>();
        // Danko uses notify 5 and lost 8 on both sides.
        controller.talkerItems = new[] { Program.Line("One"), Program.Line("Two") };
        controller.leftDistances.notifyDistance = 5;
        controller.leftDistances.lostDistance = 8;
        controller.rightDistances = controller.leftDistances;

        // A line is expected within 0.1 s. Silence at 2.2 s and at 3.2 s shows the longer pause
        // while there is no ship.
        Wait(0.1f);
        var first = Said(danko);
        Assert.NotNull(first);
        Wait(2.1f);
        Assert.Null(Said(danko));
        Wait(1f);
        Assert.Null(Said(danko));

        // A kinematic box tagged Ship on the ground layer at the origin is expected to count as
        // the player being on the ship. Danko then speaks again within 0.1 s and with a different
        // line, showing the shorter pause.
        var ship = Program.Make("Ship", new Vector3(0, 0), null, "Ship");
        ship.layer = Program.GroundLayer;
        Program.Body(ship).bodyType = RigidbodyType2D.Kinematic;
        Program.Box(ship, 2, 0.5f);
        Wait(0.1f);
        Assert.NotNull(Said(danko));
        Assert.NotEqual(first, Said(danko));
    }

    [Fact]
    public void Kalinak_takes_the_money_rolls_it_snorts_Edo_and_runs_away() {
        // Edo stands at 11. The money roll is an inactive prefab whose animator starts only after
        // its 0.1 s delay.
        var edo = Program.Make("Edo", new Vector3(11, 0.5f));
        var roll = Program.Make("MoneyRoll", Vector3.zero);
        roll.AddComponent<Animator>().enabled = false;
        roll.AddComponent<MoneyRoll>().animationDelay = 0.1f;
        roll.SetActive(false);
        var kalinak = Program.Character("Kalinak", new Vector3(8, 0.5f), false);
        kalinak.layer = 17;
        var controller = kalinak.AddComponent<KalinakController>();
        controller.spriteAnimator = kalinak.GetComponent<HitHandler>().spriteAnimator;
        controller.idleSequence = Program.Sprites("kalinak-idle");
        controller.walkSequence = Program.Sprites("kalinak-walk");
        controller.snortSequence = Program.Sprites("kalinak-snort");
        controller.edo = edo.transform;
        controller.handContainer = Program.Make("Hand", Vector3.zero, kalinak.transform);
        controller.handContainer.SetActive(false);
        controller.moneyPrefab = roll;
        controller.moneyRollEntrance = Program.Make("Entrance", new Vector3(11, 0)).transform;
        // These shortened timings (0.3 s moves and delays, a 0.5 s roll, a 1 s snort, 0.5 s shake
        // and shrink delays) decide when each later assert can hold.
        controller.startMovingDelay = controller.moveLeftDuration = controller.showMoneyDelay = 0.3f;
        controller.rollDuration = 0.5f;
        controller.snortDuration = 1f;
        controller.edoShakeDelay = controller.edoShrinkDelay = 0.5f;
        Program.Box(Program.Make("HideKalinak", new Vector3(19, 0.5f)), 1, 3, true).gameObject.AddComponent<HideKalinakTrigger>();
        var body = kalinak.GetComponent<Rigidbody2D>();

        // With the player at 8, Kalinak stays still. After the player goes to 3 and back to 8, the
        // money is expected to be handed over: the inventory loses it and Kalinak can no longer be
        // hit.
        Place(player, 8);
        Wait(0.5f);
        Assert.Equal(Vector2.zero, body.velocity);
        Place(player, 3);
        Wait(0.1f);
        Place(player, 8);
        Wait(0.1f);
        Assert.False(player.GetComponent<Inventory>().HasMoney);
        Assert.True(kalinak.GetComponent<HitHandler>().PreventHit);
        // Kalinak first walks left, then right faster than 0.5, with the walk sequence.
        WaitUntil(() => body.velocity.x < 0);
        WaitUntil(() => body.velocity.x > 0.5f);
        Assert.Same(controller.walkSequence, controller.spriteAnimator.spriteSequence);

        // The spawned roll's animator is checked at 0.15 s, just past its 0.1 s delay. By the time
        // the hand container shows, the roll must be gone and Kalinak must be snorting and nearly
        // still.
        WaitUntil(() => Object.FindObjectOfType<MoneyRoll>() != null);
        var moneyRoll = Object.FindObjectOfType<MoneyRoll>();
        Wait(0.15f);
        Assert.True(moneyRoll.GetComponent<Animator>().enabled);
        WaitUntil(() => controller.handContainer.activeSelf);
        Assert.True(moneyRoll == null);
        Assert.Same(controller.snortSequence, controller.spriteAnimator.spriteSequence);
        Assert.True(kalinak.GetComponent<AudioSource>().isPlaying);
        Assert.True(Mathf.Abs(body.velocity.x) < 0.1f);
        // At 0.9 s into the snort, past the 0.5 s shake and shrink delays, the static leg speed
        // multiplier is expected at 6, the shaker is on and Edo is shrinking.
        Wait(0.9f);
        Assert.Equal(6f, ChmelarLeg.speedMultiplier);
        Assert.True(ChmelarShaker.shaking);
        Assert.True(edo.transform.localScale.x < 1);

        // After the snort Kalinak runs with max move velocity 15 until he deactivates. The hide
        // trigger is gone afterwards.
        WaitUntil(() => !controller.handContainer.activeSelf);
        Assert.Equal(15f, kalinak.GetComponent<CharacterController2d>().maxMoveVelocity);
        WaitUntil(() => !kalinak.activeSelf);
        Assert.Null(Object.FindObjectOfType<HideKalinakTrigger>());
    }

    [Fact]
    public void Our_man_dead_is_respawned() {
        var prefab = Program.Make("OurMan", Vector3.zero, null, "OurMan");
        prefab.AddComponent<Health>();
        prefab.AddComponent<OurManNotifier>().type = OurManType.Edo;
        prefab.SetActive(false);
        var respawner = Program.Make("Respawner", Vector3.zero).AddComponent<OurManRespawner>();
        // There are two prefabs and two spawn points: the respawner's own at the origin and one at
        // (20, 0.5).
        respawner.prefabs = new[] { prefab, prefab };
        respawner.spawnPoints = new[] { respawner.transform, Program.Make("Spawn", new Vector3(20, 0.5f)).transform };
        respawner.respawnDelay = 0.5f;
        var ourMan = Object.Instantiate(prefab, new Vector3(10, 0.5f), Quaternion.identity);

        // Waiting 0.6 s after the kill covers the 0.5 s respawn delay. Single requires exactly one
        // OurMan-tagged object other than the killed one, so a second respawn fails the test. The
        // expected position is the second spawn point.
        Wait(0.1f);
        ourMan.GetComponent<Health>().ApplyDamage(1);
        Wait(0.6f);
        var respawned = GameObject.FindGameObjectsWithTag("OurMan").Single(o => o != ourMan);
        Assert.Equal(new Vector3(20, 0.5f), respawned.transform.position);
        Assert.False(respawned.GetComponent<Health>().Dead());
    }

    [Fact]
    public void Kiska_desk_hits_the_player_once_an_attack_and_stops_when_she_dies() {
        var desk = Program.Make("Desk", new Vector3(0, 0.5f));
        Program.Box(desk, 1, 1);
        var deskAnimator = desk.AddComponent<Animator>();
        desk.AddComponent<DeskAttackZone>();
        // Kiska is a child of the desk and sits above it.
        var kiska = Program.Make("Kiska", new Vector3(0, 1), desk.transform);
        kiska.AddComponent<Health>();
        var kiskaHitHandler = kiska.AddComponent<HitHandler>();
        kiska.AddComponent<KiskaController>().attackInterval = 0.5f;
        deskAnimator.Play("Base Layer.KiskaAttack");

        // With a 0.5 s attack interval, there is no attack at 0.4 s. At 0.7 s the Attack flag is
        // on, Kiska can't be hit and health has dropped 0.34, from 1 to 0.66. At 1.1 s the flag is
        // off and health is unchanged, so one attack hits once.
        Wait(0.4f);
        Assert.False(deskAnimator.GetBool("Attack"));
        Assert.Equal(1f, PlayerHealth.CurrentHealth);
        Wait(0.3f);
        Assert.True(deskAnimator.GetBool("Attack"));
        Assert.True(kiskaHitHandler.PreventHit);
        Assert.Equal(0.66f, PlayerHealth.CurrentHealth, 3);
        Wait(0.4f);
        Assert.False(deskAnimator.GetBool("Attack"));
        Assert.False(kiskaHitHandler.PreventHit);
        Assert.Equal(0.66f, PlayerHealth.CurrentHealth, 3);

        // No Wait follows the kill, so the desk animator must be disabled by the death itself.
        kiska.GetComponent<Health>().ApplyDamage(1);
        Assert.False(deskAnimator.enabled);
    }

    [Fact]
    public void Matovic_shoots_talks_faces_the_player_and_the_player_answers() {
        var matovic = Speaker("Matovic", 5);
        var sprite = Program.Make("MatovicSprite", Vector3.zero, matovic.transform);
        var animator = matovic.AddComponent<MatovicAnimator>();
        animator.spriteRenderer = sprite.AddComponent<SpriteRenderer>();
        animator.spriteParent = sprite.transform;
        Program.AddShotController(matovic, BulletPrefab, 0.7f);
        var controller = matovic.AddComponent<MatovicController>();
        controller.talkItems = new[] { Program.Line("Never first"), Program.Line("Two"), Program.Line("Three") };
        controller.leftPlayerDistances.notifyDistance = 3;
        controller.leftPlayerDistances.lostDistance = 4;
        controller.leftPlayerDistances.startControlDistance = 8;
        controller.leftPlayerDistances.stopControlDistance = 10;

        Wait(1.4f);
        // Bullets are found by taking every untagged object and keeping those that carry a Bullet.
        var bullets = GameObject.FindGameObjectsWithTag("Untagged").Select(o => o.GetComponent<Bullet>()).Where(b => b != null).ToArray();
        Assert.All(bullets, b => Assert.True(b.GetComponent<Rigidbody2D>().velocity.y > 0));
        // After 1.4 s all bullets must be rising. Their x positions, rounded to one decimal, must
        // form exactly the set 4.7 and 5.3, 0.3 either side of the 5 given to Speaker. Distinct
        // makes this check the positions, not the number of bullets.
        Assert.Equal(new[] { 4.7f, 5.3f }, bullets.Select(b => (float)System.Math.Round(b.transform.position.x, 1)).Distinct().OrderBy(x => x));
        Assert.Equal(MatovicOrientation.Front, animator.Orientation);

        // The first line heard must not be "Never first". After Matovic falls silent the player
        // answers with one of two replies, and 1.7 s later Matovic is still quiet.
        WaitUntil(() => Said(matovic) != null);
        Assert.NotEqual("Never first", Said(matovic));
        WaitUntil(() => Said(matovic) == null);
        Assert.Contains(Said(player), new[] { "Nonsense!", "Says who?" });
        Wait(1.7f);
        Assert.Null(Said(matovic));

        // With the player at 3, Matovic is expected to turn to face left within 0.1 s.
        Place(player, 3);
        Wait(0.1f);
        Assert.Equal(MatovicOrientation.Left, animator.Orientation);
    }

    [Fact]
    public void Sulik_flies_at_shoots_at_talks_to_and_punches_the_player() {
        var sulik = Speaker("Sulik", 2.5f);
        Program.Box(sulik, 1, 1);
        var animator = sulik.AddComponent<Animator>();
        animator.Play("Base Layer.Idle");
        Program.AddShotController(sulik, BulletPrefab, 0.7f);
        sulik.AddComponent<Sulik>().shotInterval = 0.5f;
        var controller = sulik.AddComponent<SulikController>();
        controller.talkerItems = new[] { Program.Line("Hello") };
        controller.leftDistances.notifyDistance = 5;
        controller.leftDistances.lostDistance = 8;
        controller.leftDistances.attackDistance = 3;

        // At 0.1 s Sulik flies and says "Hello". By 0.8 s a shot, with a 0.5 s interval, has taken
        // a quarter: 1 to 0.75.
        Wait(0.1f);
        Assert.True(animator.GetBool("Fly"));
        Assert.Equal("Hello", Said(sulik));
        Wait(0.7f);
        Assert.Equal(0.75f, PlayerHealth.CurrentHealth, 3);

        // At 0.5, within the attack distance of 3, the punch takes a further 0.34 (0.75 to 0.41).
        // Killing Sulik disables the animator at once.
        Place(sulik, 0.5f);
        Wait(0.1f);
        Assert.Equal(0.41f, PlayerHealth.CurrentHealth, 3);
        sulik.GetComponent<Health>().ApplyDamage(1);
        Assert.False(animator.enabled);
    }

    [Fact]
    public void Boss_laser_hits_and_the_boss_death_ends_the_level() {
        var boss = GameObject.FindWithTag("Boss");
        var animator = boss.AddComponent<Animator>();
        var bossAudio = boss.AddComponent<AudioSource>();
        var renderer = boss.AddComponent<SpriteRenderer>();
        renderer.sortingOrder = 10;
        var interaction = boss.AddComponent<HealthDamageInteraction>();
        interaction.spriteRenderer = renderer;
        interaction.spriteRenderers = new[] { renderer };
        var death = boss.AddComponent<BossDeathManager>();
        death.loadingGui = Program.Make("Loading", Vector3.zero);
        death.loadingGui.SetActive(false);
        death.shakeDuration = death.outroDelay = 0.2f;
        death.decreaseLayerAmount = 5;
        var shake = GameObject.FindWithTag("MainCamera").AddComponent<App.Camera.CameraShakeBehaviour>();
        var music = Program.Make("Music", Vector3.zero).AddComponent<AudioSource>();
        music.gameObject.AddComponent<App.Audio.MusicManager>();
        music.Play();
        // A second cat at -5 is the laser's target once the laser is moved there.
        var secondCat = Program.Character("Cat", new Vector3(-5, 0.5f), false);
        var laser = Program.Make("Laser", new Vector3(0, 0.5f));
        Program.Box(laser, 0.5f, 3, true);
        laser.AddComponent<Laser>();

        // Within 0.1 s the laser at the origin halves the player's health, 1 to 0.5. Moved to -5,
        // it kills the second cat.
        Wait(0.1f);
        Assert.Equal(0.5f, PlayerHealth.CurrentHealth, 3);
        Place(laser, -5);
        Wait(0.1f);
        Assert.True(secondCat.GetComponent<Health>().Dead());

        // With no Wait in between, the boss's death must already have set Die, started its audio
        // and a permanent camera shake, and stopped the music. It must also have killed the
        // level's cat and left the player unable to die from 1 damage.
        boss.GetComponent<Health>().ApplyDamage(1);
        Assert.True(animator.GetBool("Die"));
        Assert.True(bossAudio.isPlaying);
        Assert.True(shake.permanentShake && shake.shake > 0);
        Assert.False(music.isPlaying);
        Assert.True(cat.GetComponent<Health>().Dead());
        PlayerHealth.ApplyDamage(1);
        Assert.False(PlayerHealth.Dead());
        // The sorting order drops by decreaseLayerAmount: 10 - 5 = 5.
        death.MoveToBackground();
        Assert.Equal(5, renderer.sortingOrder);

        Wait(0.3f);
        Assert.False(shake.permanentShake);
        Assert.False(death.loadingGui.activeSelf);
        Wait(0.2f);
        Assert.True(death.loadingGui.activeSelf);
        Assert.Equal("Outro", SceneManager.GetActiveScene().name);
    }
}
