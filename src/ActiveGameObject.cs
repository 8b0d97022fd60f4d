/*
 * Shows or hides the go target, assigning this component's own GameObject to go when none is set.
 */
using UnityEngine;

public class ActiveGameObject : MonoBehaviour
{
		public GameObject go;

		void Start ()
		{
		}

		void Update ()
		{
		}

		public void SetActive ()
		{
				if (!go)
						go = gameObject;
				go.SetActive (true);
		}

		public void SetInactive ()
		{
				if (!go)
						go = gameObject;
				go.SetActive (false);
		}
}
