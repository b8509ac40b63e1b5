/*
 * Deals its damage as a burn of five equal ticks instead of one hit.
 */
using UnityEngine;
using System.Collections;

public class tibber_W_effect_particle : pure_damage_effect_particle {
    // Use this for initialization
    void Start () {
        StartCoroutine(do_effect());
    }
	
	// Update is called once per frame
	void Update () {
	
	}
    public override IEnumerator do_effect() {
        // Ticks come one second apart: dmg 50 gives 10 per tick at 0 to 4 s, and the object is
        // destroyed at about 5 s.
        for(int i = 0; i < 5; i++) {
            this.attacked.GetComponent<battle_unit>().attacker = attacker;
            attacked.GetComponent<battle_unit>().take_damage(dmg / 5);
            yield return new WaitForSeconds(1);
        }
        Destroy(this.gameObject);
    }
}
