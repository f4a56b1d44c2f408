/*
 * Keeps A/B test group names and one test-driven setting across sessions in PlayerPrefs, and asks
 * a web service for fresh assignments. InitABTestDefaults first restores the saved offer package
 * and groups. FetchAsync then sends device and player facts, plus the currently stored groups, to
 * SingletoneDBWebService. FetchAsyncCallback takes a result code for one test and, through two
 * helpers, writes the returned value and group both to static fields or GameSettings and to
 * PlayerPrefs. Groups must be loaded before fetching, because the fetch reports them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DarkTonic.MasterAudio;
using UnityEngine.Networking;
using Firebase.Analytics;
using UnityEngine.Analytics;
using Facebook.Unity;
using Firebase.Messaging;

public class ABTesting : MonoBehaviour {

	static string adTestAdsWaitTime = "adTestAdsWaitTime";	
	static string adTestInitialOffer = "adTestInitialOffer";	
	static string adTestPayingAds = "adTestPayingAds";
    static string abTestingGroupIsNewAds = String.Empty;   
    /// <summary>
    /// These group caches start empty and stay empty until they are loaded from PlayerPrefs or set
    /// by a result. The getters return them as they stand.
    /// </summary>
    static string abTestingGroupInitialOffer = String.Empty;
    static string abTestingGroupPaynigAds = String.Empty;

    public static string GetABGroupIsNew_Ads()
    {
        return abTestingGroupIsNewAds; 
    }
    public static string GetABGroup_InitialOffer()
    {
        return abTestingGroupInitialOffer;
    }
    public static string GetABGroup_PayingAds()
    {
        return abTestingGroupPaynigAds;
    }

    public static void InitABTestDefaults() {
		try{			
			// Falls back to the value already in GameSettings, so when nothing is saved the
			// setting is left unchanged.
			string intialOffer = PlayerPrefs.GetString ("w_initialOfferPackage", GameSettings.initialOfferPackage);
			//DEFAULT				
			GameSettings.initialOfferPackage = intialOffer;
            //AB test Group
            abTestingGroupInitialOffer = PlayerPrefs.GetString("w_abTestGroupInitialOffer", String.Empty);
            abTestingGroupPaynigAds = PlayerPrefs.GetString("w_abTestGroupPayingAds", String.Empty);                       
        }catch{
			CylevexDebug.LogError("InitABTestDefaults: Ads wait time fail to load");
		}		
		// Called outside the try, so the fetch still runs if reading the saved values fails.
		FetchAsync();
	}

    //TESTING SERVER CHECK
    static void FetchAsync()
    {
        // Without connectivity nothing is sent, and the restored values stay in use.
        if (Loading.CheckInternetConnectivity())
        {
            var userParams = new Dictionary<string, string>();
            //like uniqle id -> deviceid
            userParams.Add("deviceID", myUser.DeviceID);
            // Bool and int facts are sent as their ToString text, such as "True" or "3".
            userParams.Add("isNewPlayer", myUser.IsNewUser.ToString());
            //levels count
            userParams.Add("levelCount", myUser.LevelsScores.Count.ToString());
            //kandidat za initial offer
            userParams.Add("isCandidateInitialOffer", myUser.InitialOfferIsCandidateForTest().ToString());
            userParams.Add("isPayingUser", myUser.IsPayingUserForTest().ToString());

            // Maps each test name to the group stored for it, or to an empty string when no group
            // has been assigned yet.
            var testNameGroupName = new Dictionary<string, string>();
            testNameGroupName.Add(adTestInitialOffer, abTestingGroupInitialOffer);            
            testNameGroupName.Add(adTestPayingAds, abTestingGroupPaynigAds);           

            SingletoneDBWebService.Instance.ABFetchAsync(userParams, testNameGroupName);
        }
    }

    //Callback deo
    public static void FetchAsyncCallback(string testname, int callbackResult, Dictionary<string, object> resultValues) {
        // Stays 0 for code -1 and for unknown codes, so the final log then shows 0.
        int resultValue=0;
        switch (callbackResult) {
            case -1://Nema takvog testa
                CylevexDebug.Log("ABCallback nema takvog testa");
                break;
            case 0://DefaultValue
                CylevexDebug.Log("ABCallback 0");
                // resultValues must hold every key the chosen case reads. A missing key makes the
                // dictionary indexer throw.
                resultValue = Convert.ToInt32(resultValues["DefaultValue"]);
                SaveAndSetDefaultValueByTest(testname, resultValue);
                break;
            case 1://Nije ukljucen korisnik u test i aktivni je test
                    //ConfigValue
                CylevexDebug.Log("ABCallback 1");
                resultValue = Convert.ToInt32(resultValues["ConfigValue"]);
                SaveAndSetDefaultValueByTest(testname, resultValue);
                break;
            case 2://Ukljucen je u test i test je aktivan                
                CylevexDebug.Log("ABCallback 2");
                var groupName = Convert.ToString(resultValues["GroupName"]);
                resultValue = Convert.ToInt32(resultValues["ConfigValue"]);
                SaveAndSetDefaultValueByTest(testname, resultValue);
                SaveAndSetABTestGroupByName(testname, groupName);
                break;
            case 3://Ukljucen je u test i test NIJE aktivan
                //!DEFAULT!DefaultValue
                CylevexDebug.Log("ABCallback 3");
                var groupName3 = Convert.ToString(resultValues["GroupName"]);
                resultValue = Convert.ToInt32(resultValues["DefaultValue"]);
                SaveAndSetDefaultValueByTest(testname, resultValue);
                SaveAndSetABTestGroupByName(testname, groupName3);
                break;
            default:
                break;
        }

        CylevexDebug.Log("ABCallback Vrednost parametra "+ resultValue);
    }

    //Devine values by test
    static void SaveAndSetDefaultValueByTest(string testName, int defautValue) {
        // Matches only when testName equals the value of adTestInitialOffer. Any other test,
        // including adTestPayingAds, changes no setting.
        switch (testName) {
            case "adTestInitialOffer":
                GameSettings.initialOfferFailNum = defautValue;                
                // The value is written to PlayerPrefs as well as to GameSettings.
                PlayerPrefs.SetInt("w_initialOfferFailNum", defautValue);
                break;
            default:
                break;
        }
    }
    //Devine values by test
    static void SaveAndSetABTestGroupByName(string testName, string groupName) {
        // Memory and PlayerPrefs are updated together, so the next InitABTestDefaults restores
        // this group and FetchAsync reports it back.
        switch (testName) {
            case "adTestInitialOffer":
                abTestingGroupInitialOffer = groupName;
                PlayerPrefs.SetString("w_abTestGroupInitialOffer", groupName);
                break;
            case "adTestPayingAds":
                abTestingGroupPaynigAds = groupName;
                PlayerPrefs.SetString("w_abTestGroupPayingAds", groupName);
                break;
            default:
                break;
        }
    }

}
