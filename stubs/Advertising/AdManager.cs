// Stand-in for the ad service, which is not on these machines: it shows no ad, and says when one is asked for.
using UnityEngine;

namespace App.Advertising {
    public class AdManager : MonoBehaviour {
        public void FakeInterstitial() {
            System.Console.WriteLine("AdManager stand-in: asked for an interstitial; no ad shown");
        }
    }
}
