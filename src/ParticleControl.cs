/*
 * AddParticle passes each prefab to UIManager.AddChildParticle under the parent object. Start and
 * Update are empty.
 */
using UnityEngine;
using FenbeNia;

public class ParticleControl : MonoBehaviour {

    public GameObject[] prefab;
    public GameObject parent;

	void Start () {
	
	}
	
	void Update () {
	
	}

    public void AddParticle()
    {
        foreach(GameObject go in prefab)
        {
            UIManager.AddChildParticle(parent, go);
        }
    }
}
