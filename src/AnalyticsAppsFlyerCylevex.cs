/*
 * Forwards an event to AppsFlyer. Each parameter value is converted to its ToString text, because
 * trackRichEvent takes string values. Any exception, such as one from a null value, is swallowed,
 * and the event is dropped.
 */
using UnityEngine;
using System.Collections.Generic;


public class AnalyticsAppsFlyerCylevex {

    public static void LogEvent(string eventName, Dictionary<string, object> data) {
        try {
            Dictionary<string, string> appsFlyerParameters = new Dictionary<string, string>();
            foreach (var param in data) {
                appsFlyerParameters.Add(param.Key, param.Value.ToString());                
            }            
            AppsFlyer.trackRichEvent(eventName, appsFlyerParameters);
        } catch {
        }
    }

   
}
