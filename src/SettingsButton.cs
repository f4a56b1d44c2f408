/*
 * Opening settings sets Main.isGamePaused before showing the popup; the other button loads
 * SceneMap when in the arena and ScenePlay otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsButton : MonoBehaviour {
	public void OpenSettingsButtons()
	{
        Main.isGamePaused = true;
		SingletonePopupMain.Instance.ShowSettingsPopup();
	}

    public void GoToPlayScene()
    {
        if (SceneArena.inArenaFlag)
            LoadingScene.LoadScene("SceneMap");
        else
            LoadingScene.LoadScene("ScenePlay");
    }
}
