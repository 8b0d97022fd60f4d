using UnityEngine;
using System.Collections;

namespace FenbeNia
{
	/// <summary>
	/// Loads scenes asynchronously and shows the progress on the UIFramework loading bar. Created
	/// on first use as its own root object, which survives the loads it starts.
	/// </summary>
	public class SceneManager : PrinoToSingletonNewGameObject<SceneManager>
	{
		/// <summary>
		/// True from LoadLevel until the requested scene has finished loading.
		/// </summary>
		public static bool isLoading { get; private set; }

		////////////////////////////////////////
		protected override void Awake()
		{
			base.Awake();
			// A non-additive load would otherwise destroy this object, and the load with it.
			if (this != null) DontDestroyOnLoad(gameObject);
		}

		////////////////////////////////////////
		/// <summary>
		/// Loads levelName, added to the open scene when add is true, otherwise replacing it.
		/// </summary>
		public void LoadLevel(string levelName, bool add)
		{
			print("[ PrinoTo F/W Log ] SceneManager LoadLevel : " + levelName + (add ? " (additive)" : string.Empty));
			isLoading = true;
			StartCoroutine(_LoadLevel(levelName, add));
		}

		IEnumerator _LoadLevel(string levelName, bool add)
		{
			AsyncOperation async = add ? Application.LoadLevelAdditiveAsync(levelName) : Application.LoadLevelAsync(levelName);

			while (!async.isDone)
			{
				ShowLoading(async.progress, false);
				yield return null;
			}

			isLoading = false;
			// A full bar is drawn once and then hidden.
			ShowLoading(1f, true);
		}

		/// <summary>
		/// Scenes without a loading bar simply load without showing progress.
		/// </summary>
		void ShowLoading(float value, bool setInactive)
		{
			UIFramework ui = UIFramework.Instance;
			if (ui != null && ui.loading != null)
			{
				StartCoroutine(ui.Loading(value, setInactive));
			}
		}
	}
}
