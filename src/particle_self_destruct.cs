using UnityEngine;

/// <summary>
/// Removes a one-shot particle effect after its duration. Looping effects are left in place.
/// </summary>
public class particle_self_destruct : MonoBehaviour {
	// Use this for initialization
	void Start () {
        ParticleSystem effect = GetComponent<ParticleSystem>();
        if(!effect.main.loop) {
            Destroy(gameObject, effect.main.duration);
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
