/*
 * Grows an Image's fill toward increaseToSize at 0.4 per second once the delay passes.
 * SetScrollBarAnim resets the fill and starts the animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestsPopupProgressAnim : MonoBehaviour {

	public bool playAnim = false;
	public float increaseToSize = 0f; 
	float passedTime = 0;
	float playDelayTimeAnim; 
	public Image fill;

	void Update () {
		passedTime += Time.deltaTime;
		if (playAnim && passedTime > playDelayTimeAnim) {
			if (fill.fillAmount < increaseToSize) {
				fill.fillAmount += Time.deltaTime * 0.4f;
			} else {
				playAnim = false;
				fill.fillAmount = increaseToSize;
			}
		}
	}


	public void SetScrollBarAnim(float playDelayTime)
	{
		// -1 hides the whole object, and 0 shows an empty bar with no animation.
		if (increaseToSize == -1) {
			gameObject.SetActive (false);
			return;
		} else if (increaseToSize == 0) {
			fill.fillAmount = 0;
			return;
		}
		fill.fillAmount = 0;
		playDelayTimeAnim = playDelayTime;
		playAnim = true;	
	}
}
