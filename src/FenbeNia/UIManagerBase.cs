/*
 * Base UI manager behind the game's singleton: Awake keeps the screen on, fixes the frame rate,
 * picks the localization language and swaps the shared font for that language's font. A stack of
 * integer UI ids tracks open layers: StartUI pushes, EndUI pops, GetCurUI peeks, and LoadLevel
 * clears the stack after asking SceneManager to load. Static helpers wrap AudioController, fill
 * grids one child per frame, parent particle instances, show one object of an array and toggle
 * main-camera input.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;


namespace FenbeNia
{
    public class UIManagerBase<T> : PrinoToSingletonNewGameObject<T> where T : PrinoToSingletonNewGameObject<T> 
    {
		public static bool isCameraInput { get; private set; }
        public int[] StackUI;
        /// <summary>
        /// Layer history of UI ids. It is replaced by an empty stack in Awake and on every
        /// LoadLevel, so ids never carry across a scene change.
        /// </summary>
        private Stack<int> stackUI;
        public SystemLanguage language = SystemLanguage.English;
        


        protected override void Awake() 
        {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            stackUI = new Stack<int>();
			isCameraInput = true;
            // vSync is turned off first because Unity ignores targetFrameRate while vSyncCount is
            // non-zero.
            QualitySettings.vSyncCount = 0;
			Application.targetFrameRate = 50;

			string lang = Application.systemLanguage.ToString();
			// 현재 지원하는 언어명이면 해당 언어로 설정
			if (lang == "English" || lang == "Japanese" || lang == "ChineseTraditional" || lang == "ChineseSimplified") Localization.language = lang;
			// 지원하지 않는 언어명이면 영어로 설정
			else Localization.language = "English";

			print("Localization.language:" + Localization.language);
            // The same language name builds the per-language font path. If the base font asset is
            // missing, this line throws.
            Resources.Load<UIFont>("New Font").replacement = Resources.Load<UIFont>("localization/" + Localization.language + "/font/New Font");
        }

        protected virtual void Start()
        {
        }

		protected virtual void Update()
		{
		}

        protected virtual void LoadLevel(string levelName, bool add) 
		{
            PrinoToSingletonNewGameObject<SceneManager>.Instance.LoadLevel(levelName, add);
            stackUI = new Stack<int>();
        }



        #region Audio
        public static void SetMusic(bool isOn) 
        {
            AudioController.EnableMusic(isOn);
        }
        public static void SetSFX(bool isOn) 
        {
            AudioController.MuteSound(!isOn);
        }
        /// <summary>
        /// With overlap false, the sound is skipped while the same id is still playing. Nothing
        /// happens when no AudioController exists or the id is null.
        /// </summary>
        public static void AudioPlay(string audioID, bool overlap = true) 
        {
            if(SingletonMonoBehaviour<AudioController>.DoesInstanceExist()) {
                if(audioID != null) {
                    if(overlap || !AudioController.IsPlaying(audioID)) {
                        AudioController.Play(audioID);
                    }
                }
            }
        }
        public static void AudioPlayMusic(string audioID) 
        {
			if(SingletonMonoBehaviour<AudioController>.DoesInstanceExist()) {
                if(audioID != null) {
                    AudioObject ao = AudioController.PlayMusic(audioID, 1f, 0f, 0f);
                    if(ao != null) { 
                        // Looping is forced on the returned source, so music started here repeats
                        // until stopped.
                        ao.primaryAudioSource.loop = true;
                    }
                }
            }
        }
        public static float GetPlayingAudioTime(string playingAudioID) {
            // Returns the length in seconds of the item's first sub-item clip, not a playback
            // position.
            return AudioController.GetAudioItem(playingAudioID).subItems[0].Clip.length;
        }
        public void AudioPauseMusic(float time, float fadeInOut = 0f) {
            // WaitForSeconds uses scaled time, so a time scale of zero keeps the music paused.
            StartCoroutine(_AudioPauseMusic(time, fadeInOut));
        }
        IEnumerator _AudioPauseMusic(float time, float fadeInOut) {
            AudioController.PauseMusic(fadeInOut);
            yield return new WaitForSeconds(time);
            AudioController.UnpauseMusic(fadeInOut);
        }
        #endregion


        #region Layer
        public void StartUI(int i) 
        {
            stackUI.Push(i);
            print("[ PrinoTo F/W Log ] Start UI : " + i);
		}

        /// <summary>
        /// Pop on an empty stack throws; the exception is printed and -1 returned, the same
        /// sentinel GetCurUI uses.
        /// </summary>
        public int EndUI() 
        {
            try {
                int popInt = stackUI.Pop();
                print("End UI : " + popInt);
                return popInt;
            } 
            catch(Exception e) {
                print(e);
                return -1;
            }
        }

        public int GetCurUI() 
        {
            try {
                return stackUI.Peek();
            } 
            catch(Exception e) {
                print(e);
                return -1;
            }
        }
        #endregion


        #region UI
		/// <summary>
		/// Adds one child per frame and repositions the grid after each, so a length of 5 takes 5
		/// frames. Wall-clock and game-time durations are printed at the end.
		/// </summary>
		public static IEnumerator AddGridChild(UIGrid grid, GameObject prefab, int length) 
		{
            DateTime dt = DateTime.Now;
            float time = Time.time;

			GameObject[] go = new GameObject[length];
			for(int i=0; i<length; i++) {
				go[i] = NGUITools.AddChild(grid.gameObject, prefab);
				grid.Reposition();
				yield return null;
			}

            print("AddGridChild() run time : " + (DateTime.Now - dt).TotalMilliseconds + "ms.");
            print("AddGridChild() run time : " + (Time.time - time) * 1000 + "ms.");
		}

        /// <summary>
        /// When parent is null, the instance is still returned, left unparented at the prefab's
        /// position.
        /// </summary>
        public static GameObject AddChildParticle(GameObject parent, GameObject prefab) {
            GameObject go = UnityEngine.Object.Instantiate(prefab);

            if(go != null && parent != null) 
			{
				Transform t = go.transform;
                t.parent = parent.transform;
                t.localPosition = Vector3.zero;
            }

            return go;
        }
        #endregion


        #region OnOff_GameObject

		public static void SetActive(GameObject[] arrGO, int index)
		{
			// 비활성화 처리
			foreach(GameObject go in arrGO)
				go.SetActive(false);
			
			// -1 leaves every object off. Any other index outside the array throws after all
			// objects are already off.
			if(index == -1) return;	
			
			// 활성화 처리
			arrGO[index].SetActive(true);
		}
		#endregion
		
		
		public static void CameraInput(bool on) 
		{
			// Without a camera tagged MainCamera, only an error is logged and isCameraInput keeps
			// its value.
			if(Camera.main) {
				Camera.main.GetComponent<UICamera>().useMouse = on;
				Camera.main.GetComponent<UICamera>().useTouch = on;
				isCameraInput = on;
			}
			else {
				Debug.LogError("No MainCamera(Tag).");
			}
		}
    }
}
