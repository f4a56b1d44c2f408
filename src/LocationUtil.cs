/*
 * Resolves the player's country code as a coroutine. A code cached in PlayerPrefs under "Location"
 * is used as is. Otherwise the public IP is fetched first and then sent to a lookup service whose
 * reply is parsed. Both coroutines publish through the static MyIP and CountryCode fields, and the
 * result ends up in myUser.countryLocation, with "none" when nothing was found.
 */
using UnityEngine;
using System.Collections;

class LocationUtil
{
	public static string CountryCode;
    public static string MyIP;

	public static IEnumerator GetCountryCodeCoroutine()
	{
        MyIP = string.Empty;
		string loc = PlayerPrefs.GetString("Location", string.Empty);			
		if(!string.IsNullOrEmpty(loc))
		{
			CountryCode = loc;
		}
		else
		{
            yield return GetIpCoroutine();
            if (!string.IsNullOrEmpty(MyIP))
            {
                string url = "http://geoip.nekudo.com/api/" + MyIP + "/short";
                using (WWW www = new WWW(url))
                {
                    yield return www;
                    if (string.IsNullOrEmpty(www.error))
                    {
                        // no error during www call
                        string text = www.text;
                        // The reply is cut at the literal "code":" marker and the code runs up to
                        // the next quote; {"code":"XY"} yields XY. Only a parsed code is cached,
                        // so a "none" result is retried on the next run.
                        string[] textConvert = text.Split(new string[] { "\"code\":\"" }, System.StringSplitOptions.None);
                        if (textConvert.Length > 1)
                        {
                            CountryCode = textConvert[1].Split('\"')[0];
                            PlayerPrefs.SetString("Location", CountryCode);
                        }
                    }
                }
            }
		}
			
		if(string.IsNullOrEmpty(CountryCode)){
			CountryCode = "none";
		}
        myUser.countryLocation = CountryCode;
	}

    public static IEnumerator GetIpCoroutine()
    {
        MyIP = string.Empty;
        // Hosts are tried in order. An error moves on to the next host, and the first successful
        // reply ends the loop.
        string[] urls = { "http://checkip.amazonaws.com/", "http://icanhazip.com/" };
        foreach (string url in urls)
        {
            using (var www = new WWW(url))
            {
                yield return www;
                if (!string.IsNullOrEmpty(www.error))
                {
                    continue;
                }
                MyIP = www.text.Trim();
            }
            if (MyIP != null)
            {
                break;
            }
        }
    }
}
