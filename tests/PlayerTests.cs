/*
 * Drives the example level's player through key presses and direct calls, and checks walking,
 * jumping, kicking, shooting, taking damage, healing and picking up money. Each test starts from
 * the freshly built level it inherits from LevelTest. It advances frames with Program.Hold, Wait
 * or Press, then reads state back from the player's components. Several tests first disable the
 * cat's Cat script or move objects with Place, so that only the behaviour under test changes the
 * numbers being asserted.
 */
using App.Animations;
using App.Enemy;
using App.Player;
using App.Util;
using App.Weapon;
using Assets.Scripts.App.Util;
using UnityEngine;
using Xunit;

public class PlayerTests : LevelTest {
    /// <summary>
    /// These properties look up the component on every access, so they always read the objects of
    /// the level built for the running test.
    /// </summary>
    private PlayerController Controller => player.GetComponent<PlayerController>();
    private SpriteAnimator Animator => Controller.spriteAnimator;
    private Rigidbody2D Body => player.GetComponent<Rigidbody2D>();

    [Fact]
    public void Walk_speeds_up_to_the_limit_turns_animates_and_comes_to_rest() {
        // Sixty frames of the right arrow are expected to reach the walk speed limit of 5. A
        // precision of 0 compares the speed rounded to whole units.
        Program.Hold(KeyCode.RightArrow, 60);
        Assert.Equal(5f, Body.velocity.x, 0);
        Assert.True(player.transform.position.x > 3);
        Assert.Same(Controller.walkSequence, Animator.spriteSequence);

        // Five frames of the left arrow are enough to turn the player. The facing shows as a
        // negative x scale on the first child, not on the player itself.
        Program.Hold(KeyCode.LeftArrow, 5);
        Assert.False(player.GetComponent<CharacterController2d>().RightOrientation);
        Assert.True(player.transform.GetChild(0).localScale.x < 0);
        // After 1.5 s with no keys, the player must be back on the idle sequence and standing at y
        // 0.5, the height Place also uses by default.
        Wait(1.5f);
        Assert.Same(Controller.idleSequence, Animator.spriteSequence);
        Assert.Equal(0.5f, player.transform.position.y, 3);
    }

    [Fact]
    public void Jump_only_from_the_ground_not_a_pickup_and_lands() {
        Wait(0.1f);
        // Press holds Space for a single frame. A jump from the ground sets an upward speed of 5,
        // starts the jump sequence and makes the player say its line.
        Press(KeyCode.Space);
        Assert.Equal(5f, Body.velocity.y, 3);
        Assert.Same(Controller.jumpSequence, Animator.spriteSequence);
        Assert.Equal("Hop!", Said(player));

        Wait(0.3f);
        // Placing the player at x 3, 1.3 high, puts it in the air over the spot where
        // Money_is_picked_up_and_spent finds the money. Space there must be refused, so the body
        // is still falling.
        Place(player, 3, 1.3f);
        Wait(0.02f);
        Press(KeyCode.Space);
        Assert.True(Body.velocity.y < 0);
        // After 0.8 s the player is back at y 0.5, and Space jumps again at the full speed of 5.
        Wait(0.8f);
        Assert.Equal(0.5f, player.transform.position.y, 3);
        Press(KeyCode.Space);
        Assert.Equal(5f, Body.velocity.y, 3);
    }

    [Fact]
    public void Kick_hits_through_MyRoot_once_a_punch_not_a_pickup_and_pauses_after_three() {
        // With the Cat script off, max health 10 and no kick throw, the cat stays at x 2. Its
        // health then steps down by one point per kick that lands.
        cat.GetComponent<Cat>().enabled = false;
        cat.GetComponent<Health>().maxHealth = 10;
        cat.GetComponent<HitHandler>().kickThrowVelocity = Vector2.zero;
        Place(cat, 2);
        // From x 5 the kick reaches only the heal box. The box must still exist and no strike
        // sound may play.
        Place(player, 5);
        Wait(0.1f);
        var fight = player.GetComponent<FightController>();
        Press(KeyCode.Z);
        Wait(0.6f);
        Assert.NotNull(GameObject.FindWithTag("HealBox"));
        Assert.False(fight.strikeAudioSource.isPlaying);

        Place(player, 0);
        Wait(0.1f);
        // At x 0 the cat is in reach. The miss sound, the kick effect and the kick sequence start
        // at once, while the strike sound and the one point of damage follow within 0.3 s.
        Press(KeyCode.Z);
        Assert.True(fight.missAudioSource.isPlaying);
        Assert.True(Controller.kickEffect.activeSelf);
        Assert.Same(Controller.kickSequence, Animator.spriteSequence);
        Wait(0.3f);
        Assert.True(fight.strikeAudioSource.isPlaying);
        Assert.Equal(9f, cat.GetComponent<Health>().CurrentHealth, 3);

        // Three more presses, 0.3 s apart, take health only from 9 to 7, so one of these kicks
        // does not land.
        Press(KeyCode.Z);
        Wait(0.3f);
        Press(KeyCode.Z);
        Wait(0.3f);
        Press(KeyCode.Z);
        Wait(0.1f);
        Assert.Equal(7f, cat.GetComponent<Health>().CurrentHealth, 3);
    }

    [Fact]
    public void Shot_flies_the_way_the_player_faces_and_hits() {
        cat.GetComponent<Cat>().enabled = false;
        // One shot fired rightward at the cat at x 5 leaves it at 0.75 within a second. Unity's
        // overloaded == makes the destroyed bullet compare equal to null.
        Place(cat, 5);
        Wait(0.1f);
        Press(KeyCode.X);
        var bullet = Object.FindObjectOfType<Bullet>();
        Assert.True(bullet.GetComponent<Rigidbody2D>().velocity.x > 0);

        Wait(1f);
        Assert.Equal(0.75f, cat.GetComponent<Health>().CurrentHealth, 3);
        Assert.True(bullet == null);
    }

    [Fact]
    public void Being_hit_damages_throws_and_flashes_and_death_costs_a_life() {
        Wait(0.1f);
        var renderer = player.GetComponent<HealthDamageInteraction>().spriteRenderer;
        // A kick of 0.25 leaves the player at 0.75, throws it at -4 on x and paralyses its motion.
        // The sprite turns red 0.1 s later and is white again by 0.3 s.
        Assert.True(player.GetComponent<HitHandler>().HandleHit(0.25f, HitType.Kick, false));
        Assert.Equal(0.75f, PlayerHealth.CurrentHealth, 3);
        Assert.Equal(-4f, player.GetComponent<Rigidbody2D>().velocity.x, 3);
        Assert.True(player.GetComponent<HitHandler>().MotionParalyzed);
        Wait(0.1f);
        Assert.Equal(Color.red, renderer.color);
        Wait(0.2f);
        Assert.Equal(Color.white, renderer.color);

        // Damage of 1 on the remaining 0.75 is expected to leave lifeCount at 3.
        PlayerHealth.ApplyDamage(1);
        Assert.Equal(3, Controller.lifeCount);

        // A laser hit of 1 turns the cat black and puts it on layer 18 at once. The cat object
        // still exists at 2.9 s and is gone by 3.1 s.
        cat.GetComponent<HitHandler>().HandleHit(1, HitType.Laser);
        Assert.Equal(Color.black, cat.GetComponent<HealthDamageInteraction>().spriteRenderer.color);
        Assert.Equal(18, cat.layer);
        Wait(2.9f);
        Assert.False(cat == null);
        Wait(0.2f);
        Assert.True(cat == null);
    }

    [Fact]
    public void Heal_box_fills_health_again() {
        Wait(0.1f);
        // At half health the player moves onto the heal box expected at x 6. A tenth of a second
        // later health is full, the box is gone, the heal GUI shows and the player speaks.
        PlayerHealth.ApplyDamage(0.5f);
        Place(player, 6);
        Wait(0.1f);
        Assert.Equal(1f, PlayerHealth.CurrentHealth);
        Assert.Null(GameObject.FindWithTag("HealBox"));
        Assert.True(player.GetComponent<HealManager>().healGui.activeSelf);
        Assert.Equal("Much better.", Said(player));
    }

    [Fact]
    public void Money_is_picked_up_and_spent() {
        Wait(0.1f);
        // At x 3 the player takes the money. The money object is removed and the shared
        // CommonAudio source plays; SpendMoney then clears HasMoney.
        Place(player, 3);
        Wait(0.1f);
        var inventory = player.GetComponent<Inventory>();
        Assert.True(inventory.HasMoney);
        Assert.Null(GameObject.FindWithTag("Money"));
        Assert.True(Object.FindObjectOfType<CommonAudio>().GetComponent<AudioSource>().isPlaying);

        inventory.SpendMoney();
        Assert.False(inventory.HasMoney);
    }
}
