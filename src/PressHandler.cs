/*
 * Fires OnPress when a pointer goes down on this object, so listeners run on press rather than on
 * a click.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PressHandler : MonoBehaviour, IPointerDownHandler {
    //Variables
    public ButtonPressEvent OnPress = new ButtonPressEvent();

    //Functions
    public void OnPointerDown(PointerEventData eventData) {
        OnPress.Invoke();
    }

    [System.Serializable]
    public class ButtonPressEvent : UnityEngine.Events.UnityEvent { }
}
