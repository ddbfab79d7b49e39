// A plain stand-in of Unity Ads, an ad service: it prints one line for each ad it shows or hides, and nothing more.
using System;

namespace UnityEngine.Advertisements {

    public static class Advertisement {
        public static void Initialize(string gameId, bool testMode = false) { }

        public static void Show(string placementId) {
            Console.WriteLine("Ad shown: " + placementId);
        }

        public static class Banner {
            public static void Show(string placementId) {
                Console.WriteLine("Banner shown: " + placementId);
            }

            public static void Hide() {
                Console.WriteLine("Banner hidden");
            }
        }
    }
}
