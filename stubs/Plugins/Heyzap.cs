// Stand-in for the Heyzap ad service: it only records that its mediation test suite was asked for.
using UnityEngine;

namespace Heyzap {
    public static class HeyzapAds {
        public static int mediationTestSuiteRequests;

        public static void ShowMediationTestSuite() {
            mediationTestSuiteRequests++;
            Debug.Log("Heyzap: mediation test suite requested");
        }
    }
}
