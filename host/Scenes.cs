// The host's scene table: each scene's builder creates its root objects with the game's own components and
// sets what a blank placeholder can't give; the placeholders fill the rest before Awake runs.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
	public static class Scenes
	{
		/// <summary>The first scene in the build (index 0): it holds ResourceLoadingScene.</summary>
		public const string First = "SceneWelcome";

		public static void Register()
		{
			SceneManager.Builders.Clear();
			Add(First, BuildFirst);
		}

		static void Add(string name, Action build)
		{
			SceneManager.Builders[name] = () =>
			{
				build();
				Placeholders.FillScene(name);
			};
		}

		static void BuildFirst()
		{
			Camera();
			GameObject canvas = new GameObject("Canvas", typeof(RectTransform));
			GameObject loading = new GameObject("ResourceLoadingScene");
			loading.transform.SetParent(canvas.transform);
			loading.AddComponent<ResourceLoadingScene>();
		}

		static void Camera()
		{
			GameObject cam = new GameObject("Main Camera");
			cam.tag = "MainCamera";
			cam.AddComponent<UnityEngine.Camera>();
			cam.transform.position = new Vector3(0f, 0f, -10f);
		}
	}
}
