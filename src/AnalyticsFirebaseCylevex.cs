/*
 * Sends an event to Firebase Analytics. Each dictionary entry becomes one Parameter carrying the
 * value's ToString text, in an array sized to the entry count. Any exception raised while building
 * or logging is swallowed.
 */
using UnityEngine;
using System.Collections.Generic;

using Firebase;
using Firebase.Analytics;

public class AnalyticsFirebaseCylevex {

    public static void LogEvent(string eventName, Dictionary<string, object> parameters) {
        try {
            FirebaseAnalytics.LogEvent(eventName, GetFirebaseParameters(parameters));
        }catch {
        }
    }

    static Parameter[] GetFirebaseParameters(Dictionary<string, object> parameters) {
        Parameter[] firebaseParameters = new Parameter[parameters.Count];
        var counter = 0;
        foreach (var param in parameters) {
            firebaseParameters[counter] = new Parameter(param.Key, param.Value.ToString());
            ++counter;
        }
        return firebaseParameters;
    }

}
