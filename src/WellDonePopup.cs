using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tutorial step that praises the player. It appears after the step's delay, and closing it lets
/// the tutorial go on to its next step.
/// </summary>
public class WellDonePopup : Popup
{
    public Text wellDoneText;
    public GameObject popupRoot;

    public void OnShow(float delayTime)
    {
        popupRoot.SetActive(false);
        StartCoroutine(DelayShow(delayTime));
    }

    private IEnumerator DelayShow(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);

        popupRoot.SetActive(true);
        wellDoneText.text = Language.Get("well_done");
        GetComponent<Animator>().Play("Welcome_in");
        SingletoneFXManager.instance.PlaySoundFX("winPopup");
    }

    public void BtnContinue()
    {
        ClosePopup();
    }

    public override void ClosePopup()
    {
        GetComponent<Animator>().Play("Popup_template_out");
    }

    public override void OnClosePopup()
    {
        SingletonePopupMain.Instance.HideWellDonePopup();
        Main.instance.tutorialManager.IncreseTutorialSteps();
    }
}
