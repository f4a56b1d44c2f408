// The popup layer of SceneLoading: SingletonePopupMain on its canvas with one object per popup field, each
// carrying its popup component and its own Animator (the out clip's event closes it).
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static class Popups
	{
		public static void Build()
		{
			GameObject canvas = Scenes.Obj("PopupCanvas");
			canvas.AddComponent<RectTransform>();
			canvas.AddComponent<CanvasScaler>();
			SingletonePopupMain main = canvas.AddComponent<SingletonePopupMain>();
			foreach (FieldInfo f in typeof(SingletonePopupMain).GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				Type t = f.FieldType;
				if (!typeof(MonoBehaviour).IsAssignableFrom(t)) continue;
				GameObject popup = Scenes.Obj(f.Name, canvas.transform);
				popup.AddComponent<RectTransform>();
				popup.AddComponent<Animator>();
				f.SetValue(main, popup.AddComponent(t));
			}
		}
	}
}
