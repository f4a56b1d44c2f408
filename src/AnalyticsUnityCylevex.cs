/*
 * Passes an event straight to Unity Analytics and swallows any exception the call raises.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class AnalyticsUnityCylevex {

    public static void CustomEvent(string eventName, Dictionary<string, object> dictionary) {
        try {
            Analytics.CustomEvent(eventName, dictionary);
        } catch {
        }
    }

}
