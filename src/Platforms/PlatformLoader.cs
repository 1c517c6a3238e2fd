/*
 * Adapts the scene to the platform chosen in the selector asset. Awake fetches shared objects from
 * the ServiceLocator. On mobile it lowers the camera and shifts the parlament transform; on other
 * platforms it disables the mobile input object. Either way, exactly one of the two restore-lives
 * buttons is left active. Start hides the loading screen and pauses the game on web, then asks the
 * ad manager, if one was found, for a fake interstitial.
 */
using UnityEngine;

namespace App.Platforms {
    public class PlatformLoader : MonoBehaviour {
        [SerializeField] private PlatformSelector selector;
        [SerializeField] private float mobileCameraYOffset = -1.29f;
        [SerializeField] private float mobileParlamentYOffset;
        [SerializeField] private Transform parlament;
        [SerializeField] private App.Util.AutoHide loadingScreenAutoHide;
        [SerializeField] private GameObject webRestoreLifesButton;
        [SerializeField] private GameObject mobileRestoreLifesButton;

        private App.Camera.SimpleCameraFollower cameraFollower;
        private App.InputHandling.MobileInput mobileInput;
        private App.Util.Pauser pauser;
        private App.Advertising.AdManager adManager;

        private void Awake() {
            cameraFollower = ServiceLocator.GetGameObject("CameraContainer").GetComponentSafe<App.Camera.SimpleCameraFollower>();
            mobileInput = ServiceLocator.Get<App.InputHandling.MobileInput>();
            pauser = ServiceLocator.Get<App.Util.Pauser>();
            // Unlike the other lookups this one passes false, and Start checks adManager for null
            // before using it.
            adManager = ServiceLocator.Get<App.Advertising.AdManager>(false);

            if (selector.platform == PlatformType.Mobile) {
                cameraFollower.extraMobileYOffset = mobileCameraYOffset;
                // The offset is added rather than assigned, so it shifts the position the
                // transform already had in the scene; with the default of 0 nothing moves.
                parlament.position += Vector3.up * mobileParlamentYOffset;

                webRestoreLifesButton.SetActive(false);
                mobileRestoreLifesButton.SetActive(true);

            } else {
                mobileInput.gameObject.SetActive(false);

                webRestoreLifesButton.SetActive(true);
                mobileRestoreLifesButton.SetActive(false);
            }
        }

        private void Start() {
            // Web only: the loading screen's AutoHide component and its whole object are switched
            // off, and the game starts paused.
            if (selector.platform == PlatformType.Web) {
                loadingScreenAutoHide.enabled = false;
                loadingScreenAutoHide.gameObject.SetActive(false);

                pauser.Pause();
            }

            if (adManager != null) {
                adManager.FakeInterstitial();
            }
        }
    }
}
