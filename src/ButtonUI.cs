/*
 * Plays the click sound when a pointer goes down on an interactable Button. If the object has no
 * Button, an interactable Toggle on it plays the sound instead. Pointer enter does nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonUI : MonoBehaviour, IPointerEnterHandler, IPointerDownHandler
{
	public void OnPointerEnter(PointerEventData ped)
	{
	}

	public void OnPointerDown(PointerEventData ped)
	{
		if (base.GetComponent<Button>() != null)
		{
			if (base.GetComponent<Button>().interactable)
			{
				SingletoneFXManager.instance.PlaySoundFX("btn_click");
			}
		}
		else if (base.GetComponent<Toggle>() != null && base.GetComponent<Toggle>().interactable)
		{
			SingletoneFXManager.instance.PlaySoundFX("btn_click");
		}
	}
}
