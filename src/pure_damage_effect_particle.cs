/*
 * Applies a set amount of damage to a unit and then removes itself. The attacker is recorded on
 * the damaged unit first, so take_damage can see who dealt the damage.
 */
using UnityEngine;
using System.Collections;

public class pure_damage_effect_particle : MonoBehaviour {
    public GameObject attacker;
    public GameObject attacked;
    public float dmg;

	// Use this for initialization
	void Start () {
        StartCoroutine(do_effect());
	}
	
	// Update is called once per frame
	void Update () {
        
    }
    /// <summary>
    /// Virtual, so subclasses can spread the damage over time.
    /// </summary>
    public virtual IEnumerator do_effect() {
        this.attacked.GetComponent<battle_unit>().attacker = attacker;
        attacked.GetComponent<battle_unit>().take_damage(dmg);
        Destroy(this.gameObject);
        yield return null;
    }
}
