// Stand-in for Stan's Assets plugin types (SA.Common.Pattern.Singleton<T>, IOSDialogResult, TWResult
// and the Android Twitter manager) and for the screenshot-saving plugin (ScreenshotManager), not the
// real plugins: Twitter is a plain sign-in stand-in that answers at once, and a screenshot is the
// engine's placeholder image.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace SA.Common.Pattern
{
    /// <summary>
    /// The component of type T in the scene, or a new one on its own object kept across scene loads.
    /// </summary>
    public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType(typeof(T)) as T;
                    if (instance == null)
                    {
                        instance = new GameObject(typeof(T).Name).AddComponent<T>();
                        DontDestroyOnLoad(instance.gameObject);
                    }
                }
                return instance;
            }
        }
    }
}

/// <summary>Answer of the iOS rate-this-app dialog.</summary>
public enum IOSDialogResult
{
    RATED,
    REMIND,
    DECLINED,
}

/// <summary>Result of a Twitter call.</summary>
public class TWResult
{
    public TWResult(bool isSucceeded)
    {
        IsSucceeded = isSucceeded;
    }

    public bool IsSucceeded { get; private set; }
}

/// <summary>
/// Twitter on Android: Init, AuthenticateUser and Post each answer at once through their event.
/// The user always signs in; a post succeeds only when signed in.
/// </summary>
public class AndroidTwitterManager : SA.Common.Pattern.Singleton<AndroidTwitterManager>
{
    public event Action<TWResult> OnTwitterInitedAction;
    public event Action<TWResult> OnAuthCompleteAction;
    public event Action<TWResult> OnPostingCompleteAction;

    /// <summary>What was posted, in order (for the host and tests).</summary>
    public readonly List<string> Posts = new List<string>();

    public bool IsInited { get; private set; }
    public bool IsAuthed { get; private set; }

    public void Init()
    {
        IsInited = true;
        Raise(OnTwitterInitedAction, true);
    }

    public void AuthenticateUser()
    {
        IsAuthed = IsInited;
        Raise(OnAuthCompleteAction, IsAuthed);
    }

    public void Post(string status)
    {
        if (IsAuthed)
        {
            Posts.Add(status);
            Debug.Log("Twitter post: " + status);
        }
        Raise(OnPostingCompleteAction, IsAuthed);
    }

    static void Raise(Action<TWResult> action, bool succeeded)
    {
        if (action != null) action(new TWResult(succeeded));
    }
}

/// <summary>
/// Saves a screenshot into an album (a folder under Application.persistentDataPath) at the end of
/// the frame and raises OnScreenshotSaved with the file's path.
/// </summary>
public class ScreenshotManager : MonoBehaviour
{
    public static event Action<string> OnScreenshotSaved;

    public static void SaveScreenshot(string fileName, string albumName, string fileType)
    {
        ScreenshotManager runner = FindObjectOfType<ScreenshotManager>();
        if (runner == null)
        {
            runner = new GameObject("ScreenshotManager").AddComponent<ScreenshotManager>();
            DontDestroyOnLoad(runner.gameObject);
        }
        runner.StartCoroutine(runner.Save(fileName, albumName, fileType));
    }

    IEnumerator Save(string fileName, string albumName, string fileType)
    {
        yield return new WaitForEndOfFrame();
        string path = Path.Combine(Application.persistentDataPath, albumName,
            fileName + "_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + "." + fileType);
        Application.CaptureScreenshot(path);
        if (OnScreenshotSaved != null) OnScreenshotSaved(path);
    }
}
