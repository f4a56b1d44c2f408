/*
 * Shows a treasure popup and remembers which level it was opened for. Closing it while the collect
 * button is enabled fires the Open animation trigger. The stored level is passed to the
 * booster-unlocked popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class TreasurePopup : Popup {
    public Button collectButton;
    private int curentLevelTreasure;

    public void OnShow(int levelNum)
    {
        curentLevelTreasure = levelNum;
    }

    public void HideTreasurePopup()
    {
        SingletonePopupMain.Instance.HideTreasurePopup();
    }

    public void ActivateCollectButton()
    {
        collectButton.interactable = true;
    }

    public void OpenTrasure()
    {
        gameObject.GetComponent<Animator>().SetTrigger("Open");
    }

    public void OpenBoosterPopup()
    {
        SingletonePopupMain.Instance.ShowBoosterUnlockedPopup(curentLevelTreasure);
    }

    public override void ClosePopup()
    {
        // Disabling the button right after triggering Open makes later close requests do nothing,
        // so Open fires at most once per activation.
        if(collectButton.interactable)
        {
            OpenTrasure();
            collectButton.interactable = false;
        }
    }

    public override void OnClosePopup()
    {
        if (collectButton.interactable)
        {
            OpenTrasure();
            collectButton.interactable = false;
        }
    }
}
