// Stand-in for the Unity engine API (not the engine): Host is not Unity API. It is the part of the
// engine that runs the player loop, here driven by the example and the tests: frames, simulated time,
// key presses, immediate-mode GUI clicks, pause/resume/quit, scene building and prefabs.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Host
    {
        const float DefaultDeltaTime = 0.02f;

        // Simulated time of one frame.
        public static float DeltaTime = DefaultDeltaTime;

        // Called with the scene name when a scene loads (after a non-additive load destroyed every root
        // not kept by DontDestroyOnLoad); builds the scene's objects.
        public static Action<string> SceneLoader;

        // Names of the loaded scenes in load order.
        public static List<string> LoadedScenes { get; } = new List<string>();

        // URLs given to Application.OpenURL.
        public static List<string> OpenedUrls { get; } = new List<string>();

        // Destroys every object (scene, DontDestroyOnLoad and prefabs), clears coroutines, pending
        // Starts, scenes, key presses, GUI clicks and OpenedUrls, sets time and frame count to 0 and
        // resets the engine services (PlayerPrefs are read from disk again: a simulated restart).
        public static void Reset()
        {
            Engine.Reset();
            LoadedScenes.Clear();
            OpenedUrls.Clear();
            DeltaTime = DefaultDeltaTime;
            ServicesHost.Reset();
        }

        // One frame: WWW requests in flight finish, time advances by DeltaTime, pending Starts,
        // Update, coroutines, LateUpdate, OnGUI, WaitForEndOfFrame, end-of-frame Destroy, scene loads.
        public static void Frame(int count = 1)
        {
            for (int i = 0; i < count; i++) Engine.Frame();
        }

        // Runs frames until that much simulated time has passed.
        public static void Advance(float seconds)
        {
            CheckDeltaTime();
            double end = Engine.time + seconds - 1e-6;
            while (Engine.time < end) Engine.Frame();
        }

        // Runs frames until the condition holds (true) or maxSeconds of simulated time ran out (false).
        public static bool RunUntil(Func<bool> condition, float maxSeconds = 60)
        {
            CheckDeltaTime();
            double end = Engine.time + maxSeconds - 1e-6;
            while (!condition())
            {
                if (Engine.time >= end) return false;
                Engine.Frame();
            }
            return true;
        }

        static void CheckDeltaTime()
        {
            if (!(DeltaTime > 0f)) throw new InvalidOperationException("Host.DeltaTime must be positive.");
        }

        // Input.GetKeyDown(key) is true during the next frame only.
        public static void PressKey(KeyCode key)
        {
            Engine.keysNext.Add(key);
        }

        // In the next frame's OnGUI the first GUI.Button/GUILayout.Button with this text returns true once.
        public static void ClickButton(string label)
        {
            Engine.clicksNext.Add(label);
        }

        public static void Pause()
        {
            Engine.Broadcast("OnApplicationPause", true);
        }

        public static void Resume()
        {
            Engine.Broadcast("OnApplicationPause", false);
        }

        public static void Quit()
        {
            Engine.Broadcast("OnApplicationQuit", null);
        }

        // A GameObject that is an asset: not in the scene, no callbacks for its components; children
        // put under it are assets too. Instantiate makes live scene copies of it.
        public static GameObject CreatePrefab(string name)
        {
            return new GameObject(name, true);
        }
    }
}
