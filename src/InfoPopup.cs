/*
 * Shows a one-off message with a caller-chosen title, body text and body font size, playing in and
 * out animations and asking the popup manager to hide it once closed.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoPopup : Popup
{
	public Text title;

	public Text description;

	public Animator animator;

	public void ShowInfoPopup(string title, string description, int textSize)
	{
		Debug.Log("INFO");
		animator.Play("Info_in");
		this.title.text = title;
		this.description.text = description;
		this.description.fontSize = textSize;
		// Setting resizeTextMaxSize too keeps best-fit text from growing past the requested size.
		this.description.resizeTextMaxSize = textSize;
	}

	public override void ClosePopup()
	{
		animator.Play("Info_out");
	}

	public override void OnClosePopup()
	{
		SingletonePopupMain.Instance.HideInfoPopup();
	}
}
