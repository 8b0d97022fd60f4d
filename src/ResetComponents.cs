/*
 * Three components restart animation each time their object is enabled: a general tween reset, a
 * sprite animation reset, and every attached UITweener.
 */
using UnityEngine;

using FenbeNia;

public class ResetToBeginningComponent : MonoBehaviour
{
		void Start ()
		{
		}

		void Update ()
		{

		}
		void OnEnable ()
		{
				Util.TweenResetStart (gameObject);
		}
}

public class ResetToBeginningComponentSpAni : MonoBehaviour
{
		void Start ()
		{
		}

		void Update ()
		{

		}

		void OnEnable ()
		{
				GetComponent<UISpriteAnimation> ().ResetToBeginning ();
		}
}


public class ResetToBeginningComponents : MonoBehaviour
{
		void Start ()
		{
		}

		void Update ()
		{

		}
		void OnEnable ()
		{
				// Each tweener is rewound before playing forward, so it always starts from its
				// beginning.
				foreach (UITweener t in GetComponents<UITweener>()) {
						t.ResetToBeginning ();
						t.PlayForward ();
				}
		}
}
