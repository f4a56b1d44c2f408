using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Explains what a question mark on the map unlocked (a new ball or level type). Closing it opens
/// level play for the next level, as the booster unlock popup does.
/// </summary>
public class QuestionPopup : Popup
{
    public Text title;
    public Text description;

    public void OnShow(int levelNum)
    {
        // levelNum is a key of GameSettings.questionMarkUnlocks (a count of cleared levels).
        title.text = Language.Get(GameSettings.questionMarkUnlocks[levelNum].headerText);
        description.text = Language.Get(GameSettings.questionMarkUnlocks[levelNum].tutorialText);
        GetComponent<Animator>().Play("BoosterUnlocked_in");
        SingletoneFXManager.instance.PlaySoundFX("winPopup");
    }

    public void BtnOk()
    {
        ClosePopup();
    }

    public override void ClosePopup()
    {
        GetComponent<Animator>().Play("BoosterUnlocked_out");
    }

    public override void OnClosePopup()
    {
        SingletonePopupMain.Instance.HideQuestionPopup();
        SingletonePopupMain.Instance.ShowLevelPlayPopup(myUser.LevelsScores.Count, "SelectLevel");
    }
}
