/*
 * Provides three singleton bases. A plain class is built eagerly with new T() and can be swapped
 * through SetInstance. A MonoBehaviour base finds an existing scene component on first access and
 * destroys later duplicates in Awake. A further variant creates a GameObject carrying the
 * component when the scene has none. Each closed generic type keeps its own static instance, so
 * every T gets a separate slot.
 */
using UnityEngine;

namespace FenbeNia
{
    /// <summary>
    /// A Singleton Class.
    /// <para><![CDATA[ public class foo : PrinoToSingleton<foo> { ... } ]]></para>
    /// </summary>
    /// <typeparam name="T">Class</typeparam>
    [System.Serializable]
    public class PrinoToSingleton<T> where T : class, new()
    {
        /// <summary>
        /// Built when the generic type is first initialized, so the constructor's log appears
        /// before any caller reads Instance.
        /// </summary>
        private static T instance = new T();
        
        public PrinoToSingleton()
        {
            UnityEngine.Debug.Log(GetType() + "(Class) instance created.");
        }
 
        public static T Instance
        {
            get
            {
                return instance;
            }
        }
 
        public static void SetInstance(T newInstance)
        {
            instance = newInstance;
        }
    }

    /// <summary>
    /// A Singleton Class for MonoBehaviour.
    /// <para><![CDATA[ public class foo : PrinoToSingletonGameObject<foo> { ... } ]]></para>
    /// </summary>
    /// <typeparam name="T">Class (inherit MonoBehaviour)</typeparam>
    public class PrinoToSingletonGameObject<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;
 
        public static T Instance 
        {
            get
            {
                // The lookup is kept only while it stays non-null; a destroyed component compares
                // equal to null in Unity, so the next read searches the scene again.
                if (instance == null)
                {
                    instance = FindObjectOfType(typeof(T)) as T;
                    // With more than one T present, the error is logged and the first match is
                    // returned, skipping the found or not-found log.
                    if (FindObjectsOfType(typeof(T)).Length > 1) // Prevent non-singleton constructor use.
                    {
                        UnityEngine.Debug.LogError("[Singleton] Something went really wrong " +
                            " - there should never be more than 1 singleton!" +
                            " Reopening the scene might fix it.");
                        return instance;
                    }
                    
                    if (instance != null)
                        UnityEngine.Debug.Log("[ PrinoTo F/W Log ] " + typeof(T) + "(Component) instance found.");
                    else
                        UnityEngine.Debug.LogError("[ PrinoTo F/W Log ] " + typeof(T) + "(Component) instance not found.");
                }
                
                return instance;
            }
        }

        protected virtual void Awake()
        {
			// Reading Instance here caches the first T found; any other copy sees a different
			// cached object and has its whole GameObject removed.
			if (PrinoToSingletonGameObject<T>.Instance != null && instance != this) 
            {
                UnityEngine.Debug.LogWarning("[ PrinoTo F/W Log ] " + name + " Destroyed by " + typeof(T));
                DestroyImmediate(this.gameObject);
            	return;
            }
        }
    }
	
	/// <summary>
	/// A Singleton Class for MonoBehaviour.
	/// <para><![CDATA[ public class foo : PrinoToSingletonNewGameObject<foo> { ... } ]]></para>
	/// </summary>
	/// <typeparam name="T">Class (inherit MonoBehaviour</typeparam>
	public class PrinoToSingletonNewGameObject<T> : PrinoToSingletonGameObject<T> where T : PrinoToSingletonGameObject<T>
	{
		/// <summary>
		/// Hides the base Instance with its own static field; the base Awake still reads the base
		/// getter and its separate cache.
		/// </summary>
		private static T instance;
		public static T Instance
		{
			get
			{
				if (instance == null)
				{
					instance = FindObjectOfType(typeof(T)) as T;
					if (instance != null)
						UnityEngine.Debug.Log("[ PrinoTo F/W Log ] " + instance.name +  "(GameObject) instance found.");
					else
					{
						// When no T exists, a GameObject named after the type is created and the
						// component added, and its Awake then runs the base duplicate check.
						instance = new GameObject(typeof(T).Name).AddComponent<T>();
						UnityEngine.Debug.Log("[ PrinoTo F/W Log ] " + instance.name +  "(GameObject) instance created & Added.");
					}
				}
				return instance;
			}
		}
	}
	
	/// <summary>
	/// PopupManager's Class.
	/// <para><![CDATA[ public class foo : PopupManager { ... } ]]></para>
	/// </summary>
	public class PopupManager : PrinoToSingletonNewGameObject<PopupManager>
	{
	}
}
