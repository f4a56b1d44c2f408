/*
 * Declares AnalyticsWeb as a subclass of SingletoneAnalytics that adds no members of its own.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DarkTonic.MasterAudio;
using UnityEngine.Networking;
using Firebase.Analytics;
using UnityEngine.Analytics;
using Facebook.Unity;
using Firebase.Messaging;



public class AnalyticsWeb : SingletoneAnalytics {
}
