using UnityEngine;
using System.Collections;


namespace FenbeNia
{
	/// <summary>
	/// Scene singleton holding the shared popup, the loading bar and the scene-start fade, plus
	/// debug-only cheat buttons drawn with the immediate-mode GUI.
	/// </summary>
	public class UIFramework : PrinoToSingletonGameObject<UIFramework>
	{
		/// <summary>
	    /// The mini popup OK callback routine.
		/// 작은 팝업 확인 시 사용할 콜백 루틴.
	    /// </summary>
		private Del okDel;
		/// <summary>
		/// Passed unchanged to okDel when the popup closes with OK.
		/// </summary>
		private object obj;

		/// <summary>
	    /// The popup object.
		/// 팝업 게임오브젝트.
	    /// </summary>
		public GameObject popup;
		/// <summary>
	    /// The popup skin object.
		/// 팝업 스킨 게임오브젝트.
	    /// </summary>
		public GameObject popupSkin;
		/// <summary>
	    /// The label object.
		/// 레이블 게임오브젝트.
	    /// </summary>
		public GameObject label;
		/// <summary>
	    /// The button objects.
		/// 버튼 게임오브젝트 배열.
	    /// </summary>
		public GameObject[] btn;
		/// <summary>
	    /// The lit rot ani object.
		/// 돌아가는 불빛 스크라이트 객체.
	    /// </summary>
		public GameObject litRotAni;

		/// <summary>
	    /// The loading UI object.
		/// 로딩 UI 게임오브젝트.
	    /// </summary>
		public UIProgressBar loading;
		/// <summary>
	    /// The loading sprite UI object.
		/// 로딩 스프라이트 UI 게임오브젝트.
	    /// </summary>
		public GameObject loadingSprite;
		/// <summary>
	    /// The Bg alpha Scene Start. Used when moving a scene.
		/// 알파 배경 씬 시작. 씬 이동 시 사용함.
	    /// </summary>
		public GameObject bgAlphaSceneStart;

		private Vector2 scrollViewVector = Vector2.zero;

		/// <summary>
		/// Button Type.
		/// </summary>
		public enum ButtonType
		{
			/// <summary>
			/// The 1. OK.
			/// </summary>
			one = 0,	// 1 버튼
			/// <summary>
			/// The 2. OK, NO.
			/// </summary>
			two = 1,	// 2 버튼
		}

		/// <summary>
		/// Raises the click event.
		/// </summary>
		/// <param name="gui">Graphical User Interface Object.</param>
		public void OnClick(GameObject gui) 
		{
			print ("[ PrinoTo F/W Log ] " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " : " + gui.name);

			// Objects with an empty name are ignored; only the two popup button names below close
			// the popup.
			if (gui.name == string.Empty)
			{

			}
			else if (gui.name == "PRINOTO_PopupOk")
			{
				ClosePopup(true);
			}
			else if (gui.name == "PRINOTO_PopupCancel")
			{
				// Cancel closes without calling okDel.
				ClosePopup(false);
			}
		}

		/////////////////////////////////////////////////////////
		///                        LIFECYCLE                             ///
		/////////////////////////////////////////////////////////
		/// <summary>
		/// Raises the GUI event.
		/// </summary>
		void OnGUI() 
		{
			// The cheat buttons are drawn only in debug builds. They sit in a 200x100 block at the
			// top-right corner.
			if (Util.IsDebugBuild(true))
			{
				// Gold
				if (GUI.Button(new Rect(Screen.width-100, 0, 100, 50), "++Gold"))
				{
					// Index 0 is the currency that event rewards also add to. The HUD is refreshed
					// only when a UI_Ingame exists.
					PDataBase.asset[(int)AssetInfo.Type.gold].Value += 10000;
					if (FindObjectOfType<UI_Ingame>())
					{
						FindObjectOfType<UI_Ingame>().UpdateHUD();
					}
				}
				// Cash
				if (GUI.Button(new Rect(Screen.width-100, 50, 100, 50), "++Cash"))
				{
					// No HUD refresh happens here, so the new value shows after the next update.
					PDataBase.asset[(int)AssetInfo.Type.cash].Value += 10000;
				}
				// EXP
				if (GUI.Button(new Rect(Screen.width-200, 0, 100, 50), "++EXP"))
				{
					UI_Ingame ui = FindObjectOfType<UI_Ingame>();
					if (ui)
					{
						// Adds to the item on the currently selected tab, then redraws the main
						// info.
						PData.itemData[ui.curTab].Exp += 500;
						ui.Main_UpdateInfo();
					}
				}
				// Fever
				if (GUI.Button(new Rect(Screen.width-200, 50, 100, 50), "FEVER MODE"))
				{
					UI_Ingame ui = FindObjectOfType<UI_Ingame>();
					if (ui)
					{
						// Fills the counter to Constants.feverCnt before the call, so fever starts
						// at once.
						ui.main_feverCnt = Constants.feverCnt;
						ui.Main_AddItemFever();
					}
				}
			}
		}

		////////////////////////////////////////
		public void OpenPopup (string text, ButtonType type = ButtonType.one, Del okDel = null, object obj = null, bool ani = false) 
		{
			// Each call replaces the previous callback and argument, so only the latest popup's OK
			// handler runs.
			this.okDel = okDel;
			this.obj = obj;
			
			// Every button set is hidden first, then only the one at index (int)type is shown.
			// This requires btn[0] to be the one-button set and btn[1] the two-button set.
			foreach (GameObject g in btn) 
			{
				g.SetActive(false);
			}
			
			popup.SetActive(true);
			popupSkin.SetActive(true);
			label.SetActive(true);
			label.GetComponent<UILabel>().text = text;
			btn[(int)type].SetActive(true);
			if (ani)
			{
				// The animation is only switched on here. ClosePopup switches it off again.
				litRotAni.SetActive(true);
			}
		}
		
		/// <summary>
		/// Hides the popup root. okDel runs only when ok is true and a callback was given, and it
		/// runs after the popup is hidden, so the callback can open a new popup.
		/// </summary>
		public void ClosePopup (bool ok = false) 
		{
			popup.SetActive(false);
			if (litRotAni.activeSelf)
			{
				litRotAni.SetActive(false);
			}
			if (ok && okDel != null) 
			{
				okDel(obj);
			}
		}

		/// <summary>
		/// Coroutine that shows the bar's parent and sets its value. The parent is hidden only when
		/// setInactive is true and the value is exactly 1, after about one frame, so a full bar can
		/// be drawn once.
		/// </summary>
		public IEnumerator Loading (float value, bool setInactive = false)
		{
			GameObject loadingParent = loading.transform.parent.gameObject;
			if (loadingParent.activeSelf == false)
				loadingParent.SetActive(true);
			
			loading.value = value;
			
			if (setInactive && loading.value == 1f)
			{
				yield return new WaitForSeconds(0.001f);
				loadingParent.SetActive(false);
			}
		}

		////////////////////////////////////////
		public void SceneStartAni ()
		{
			bgAlphaSceneStart.SetActive(true);
		}
	}
}
