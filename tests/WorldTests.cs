/*
 * Builds extra objects into the fresh level by hand and checks the environment and interface
 * scripts: the ship, the water and rotation, the GDPR pop-up, GUI texts and buttons, and the
 * platform loader with its panels and pauser. Objects are made with Program.Make and wired up
 * through public fields. PlatformLoader is the exception: its non-public fields are filled by
 * reflection through Set before any frame runs. Time.timeScale, read as a global, tells a paused
 * game from a running one.
 */
using System.IO;
using App.Environment;
using App.Gdpr;
using App.Gui;
using App.InputHandling;
using App.Platforms;
using App.Util;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class WorldTests : LevelTest {
    [Fact]
    public void Ship_sails_between_its_targets_further_with_the_player_aboard_and_stops_with_its_captain_dead() {
        // The captain needs only Health. The ship is a gravity-free box on the ground layer,
        // tagged Ship, that starts at x 10 heading right, with targets at x 5, 14 and 30.
        var captain = Program.Make("Captain", Vector3.zero).AddComponent<Health>();
        var ship = Program.Make("Ship", new Vector3(10, 2), null, "Ship");
        ship.layer = Program.GroundLayer;
        Program.Body(ship).gravityScale = 0;
        Program.Box(ship, 3, 0.5f);
        var script = ship.AddComponent<Ship>();
        script.target1 = Program.Make("Target1", new Vector3(5, 0)).transform;
        script.target2 = Program.Make("Target2", new Vector3(14, 0)).transform;
        script.target3 = Program.Make("Target3", new Vector3(30, 0)).transform;
        script.goingRight = true;
        script.captainHealth = captain;

        // Without the player aboard, the ship turns back within 3 s, before x 17. With the player
        // standing on its deck at height 2.5, it next turns only past x 30, still at a height of
        // 2.
        Wait(3f);
        Assert.False(script.goingRight);
        Assert.True(ship.transform.position.x < 17);
        Place(player, ship.transform.position.x, 2.5f);
        WaitUntil(() => script.goingRight);
        WaitUntil(() => !script.goingRight);
        Assert.True(ship.transform.position.x > 30);
        Assert.Equal(2f, ship.transform.position.y);

        // Once the captain is dead, the ship's velocity is zero within 1.1 s.
        captain.ApplyDamage(1);
        Wait(1.1f);
        Assert.Equal(Vector2.zero, ship.GetComponent<Rigidbody2D>().velocity);
    }

    [Fact]
    public void Water_bobs_and_objects_rotate() {
        // At speed 360, the water set at y -2 must reach -2.2 and -1.8, a swing of 0.2 each way.
        // The wheel, turning at 90, must end 90 degrees round z.
        var waver = Program.Make("Water", new Vector3(0, -2)).AddComponent<WaterWaver>();
        waver.speed = 360;
        var rotator = Program.Make("Wheel", Vector3.zero).AddComponent<RotateObject>();
        rotator.axis = new Vector3(0, 0, 1);
        rotator.rate = 90;
        // lowest starts above and highest below any height the water reaches, so the first sample
        // replaces both.
        float lowest = 0, highest = -4;
        for (var i = 0; i < 50; i++) {
            Wait(0.02f);
            lowest = Mathf.Min(lowest, waver.transform.position.y);
            highest = Mathf.Max(highest, waver.transform.position.y);
        }
        Assert.Equal(-2.2f, lowest, 2);
        Assert.Equal(-1.8f, highest, 2);
        Assert.Equal(90f, rotator.transform.rotation.eulerAngles.z, 0);
    }

    /// <summary>
    /// Builds a selector for the given platform, an inactive pop-up whose accept button is pointed
    /// at it, and the activator, which is given both.
    /// </summary>
    private static GameObject AddGdprPopUp(PlatformType platform) {
        var selector = ScriptableObject.CreateInstance<PlatformSelector>();
        selector.platform = platform;
        var popUp = Program.Make("GdprPopUp", Vector3.zero);
        popUp.AddComponent<AcceptGdprButton>().popUp = popUp;
        popUp.SetActive(false);
        var activator = Program.Make("Gdpr", Vector3.zero).AddComponent<GdprPopUpActivator>();
        activator.platformSelector = selector;
        activator.popUp = popUp;
        return popUp;
    }

    [Fact]
    public void Gdpr_popup_on_web_stops_time_until_accepted() {
        // On web with no stored acceptance, the pop-up shows and the time scale drops to about
        // zero. Clicking accept hides it, sets the time scale back to 1 and stores the
        // gdpr-accepted key.
        var popUp = AddGdprPopUp(PlatformType.Web);
        Wait(0.02f);
        Assert.True(popUp.activeSelf);
        Assert.True(Time.timeScale < 0.001f);

        popUp.GetComponent<AcceptGdprButton>().OnPointerClick(new PointerEventData());
        Assert.False(popUp.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(PlayerPrefs.HasKey("gdpr-accepted"));
    }

    [Theory]
    [InlineData(PlatformType.Mobile, false)]
    [InlineData(PlatformType.Web, true)]
    public void Gdpr_popup_stays_hidden_on_mobile_or_once_accepted(PlatformType platform, bool accepted) {
        // Both cases, mobile and a web player who has already accepted, must leave the pop-up
        // hidden and time running.
        if (accepted) {
            PlayerPrefs.SetInt("gdpr-accepted", 1);
        }
        var popUp = AddGdprPopUp(platform);
        Wait(0.1f);
        Assert.False(popUp.activeSelf);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void Gui_bar_follows_the_boss_texts_hide_and_count_down_and_buttons_hide() {
        // The bar is made with a RectTransform, so its anchorMin can be compared with the viewport
        // point of BarPoint under the main camera.
        var bar = new GameObject("BossBar", typeof(RectTransform)).AddComponent<BossHealthBar>();
        bar.healthBarPosition = Program.Make("BarPoint", new Vector3(2, 3)).transform;
        Program.Make("Checkpoint", Vector3.zero).AddComponent<CheckpointText>().hideDelay = 0.5f;
        var text = Program.Make("CountDown", Vector3.zero).AddComponent<Text>();
        text.gameObject.AddComponent<CountDownText>();
        var button = Program.Make("Close", Vector3.zero).AddComponent<HideObjectButton>();
        button.hideObject = Program.Make("Window", Vector3.zero);

        Wait(0.1f);
        Assert.Equal((Vector2)UnityEngine.Camera.main.WorldToViewportPoint(new Vector3(2, 3)), ((RectTransform)bar.transform).anchorMin);
        // The countdown starts at 0:30, reads 0:29 after 1.1 s and stops at 0:00 thirty seconds
        // later. The checkpoint text, with a hide delay of 0.5, is gone by the second check.
        Assert.Equal("0:30", text.text);
        Assert.NotNull(Object.FindObjectOfType<CheckpointText>());
        Wait(1f);
        Assert.Null(Object.FindObjectOfType<CheckpointText>());
        Assert.Equal("0:29", text.text);
        Wait(30f);
        Assert.Equal("0:00", text.text);

        // Clicking the button deactivates the window it was given.
        button.OnPointerClick(new PointerEventData());
        Assert.False(button.hideObject.activeSelf);
    }

    /// <summary>
    /// Writes a non-public instance field by name. GetField returns null for a name that does not
    /// exist, so a wrong name ends in a NullReferenceException here.
    /// </summary>
    private static void Set(object target, string field, object value) {
        target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);
    }

    // The platform objects: the loader and what it sets up, the pad, the pauser and its panels.
    private static (GameObject game, GameObject pause, Transform parliament, GameObject web, GameObject mobile) AddPlatform(PlatformType platform) {
        // The pad, the two panels with the pause panel hidden, the panel manager, the pauser and
        // every object the loader acts on all exist before Wait lets a frame run.
        var selector = ScriptableObject.CreateInstance<PlatformSelector>();
        selector.platform = platform;
        Program.Make("Pad", Vector3.zero).AddComponent<MobileInput>();
        var game = Program.Make("GamePanel", Vector3.zero);
        var pause = Program.Make("PausePanel", Vector3.zero);
        game.AddComponent<Panel>().type = PanelType.Game;
        pause.AddComponent<Panel>().type = PanelType.Pause;
        pause.SetActive(false);
        Program.Make("Panels", Vector3.zero).AddComponent<PanelsManager>().panels = new[] { game.GetComponent<Panel>(), pause.GetComponent<Panel>() };
        Program.Make("Pauser", Vector3.zero).AddComponent<Pauser>();
        var loader = Program.Make("PlatformLoader", Vector3.zero).AddComponent<PlatformLoader>();
        var parliament = Program.Make("Parliament", Vector3.zero).transform;
        var web = Program.Make("WebRestore", Vector3.zero);
        var mobile = Program.Make("MobileRestore", Vector3.zero);
        Set(loader, "selector", selector);
        Set(loader, "mobileParlamentYOffset", 2f);
        Set(loader, "parlament", parliament);
        Set(loader, "loadingScreenAutoHide", Program.Make("Loading", Vector3.zero).AddComponent<AutoHide>());
        Set(loader, "webRestoreLifesButton", web);
        Set(loader, "mobileRestoreLifesButton", mobile);
        return (game, pause, parliament, web, mobile);
    }

    [Fact]
    public void Platform_mobile_moves_the_camera_and_parliament_and_shows_its_button() {
        // On mobile the camera follower's extra offset is -1.29 and the parliament sits at the 2
        // given as its offset. The mobile restore button shows, the pad remains and time keeps
        // running.
        var platform = AddPlatform(PlatformType.Mobile);
        Wait(0.02f);
        Assert.Equal(-1.29f, GameObject.FindWithTag("CameraContainer").GetComponent<App.Camera.SimpleCameraFollower>().extraMobileYOffset);
        Assert.Equal(2f, platform.parliament.position.y);
        Assert.True(platform.mobile.activeSelf);
        Assert.False(platform.web.activeSelf);
        Assert.NotNull(Object.FindObjectOfType<MobileInput>());
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void Platform_web_hides_the_pad_and_loading_screen_pauses_and_asks_for_an_ad() {
        var platform = AddPlatform(PlatformType.Web);
        // Console output is captured only for the frame in which the loader runs, so the ad
        // request that writes "interstitial" can be checked. The old writer is restored before any
        // assertion could fail.
        Program.Make("Ads", Vector3.zero).AddComponent<App.Advertising.AdManager>();
        var output = new StringWriter();
        var console = System.Console.Out;
        System.Console.SetOut(output);
        Wait(0.02f);
        System.Console.SetOut(console);
        // On web the pad and the loading screen are gone, time is paused and the pause panel
        // replaces the game panel.
        Assert.Null(Object.FindObjectOfType<MobileInput>());
        Assert.True(platform.web.activeSelf);
        Assert.False(platform.mobile.activeSelf);
        Assert.Null(Object.FindObjectOfType<AutoHide>());
        Assert.True(Time.timeScale < 0.001f);
        Assert.True(platform.pause.activeSelf);
        Assert.False(platform.game.activeSelf);
        Assert.Contains("interstitial", output.ToString());
    }

    [Fact]
    public void Pause_stops_time_and_resume_brings_back_the_panel_before() {
        // Pause shows the pause panel with time near zero. Resume sets time back to 1 and brings
        // back the game panel that was showing before.
        var (game, pause, _, _, _) = AddPlatform(PlatformType.Mobile);
        Wait(0.02f);
        var pauser = Object.FindObjectOfType<Pauser>();
        pauser.Pause();
        Assert.True(Time.timeScale < 0.001f);
        Assert.True(pause.activeSelf);
        Assert.False(game.activeSelf);
        pauser.Resume();
        Assert.Equal(1f, Time.timeScale);
        Assert.True(game.activeSelf);
        Assert.False(pause.activeSelf);
    }
}
