using UnityEngine;
using System.Collections.Generic;
using Cylevex.MiniJSON;
using System;

public static class MetaDataLevels
{
    public static LevelData[] DeserializeLevelsDataFromJSON(TextAsset ta)
    {
        if (ta == null)
        {
            string path = "LevelsJSON/"
#if (UNITY_EDITOR || UNITY_ANDROID)
                                + "Android";
#else
                                + "iOS";
#endif
            path = path + "/" + "levelsData";
            ta = Resources.Load<TextAsset>(path);
        }
        Dictionary<string, object> dictTmp = (Dictionary<string, object>)Json.Deserialize(ta.ToString());
        LevelData[] arrData = new LevelData[MetaData.GetNumberOfAllLevels()];
        for (int i = 0; i < MetaData.GetNumberOfAllLevels(); ++i)
        {
            Dictionary<string, object> dict = (Dictionary<string, object>)(dictTmp["level" + (i + 1).ToString()]);

            List<object> levelDescriptionList = (List<object>)dict["levelDescription"];
            if (levelDescriptionList != null)
            {
                string allText = string.Empty;
                for (int j = 0; j < levelDescriptionList.Count; ++j)
                {
                    allText += Language.Get((string)levelDescriptionList[j]);
                }
                arrData[i].levelDescription = allText;
            }
            else
            {  
                arrData[i].levelDescription = string.Empty;
            }

            arrData[i].levelType = Convert.ToInt32(dict["levelType"]);
            arrData[i].bossLevel = Convert.ToBoolean(dict["bossLevel"]);

            List<object> scoreStarsList = (List<object>)dict["scoreStars"];
            arrData[i].scoreStars = MetaData.GetIntArray(scoreStarsList);
        }
        return arrData;
    }
}
