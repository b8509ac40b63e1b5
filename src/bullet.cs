/*
 * Homing projectile that speeds up toward fly_target. On arrival it spawns an effect particle
 * parented to the target and hands it the attacker, target and damage. If the target vanishes
 * mid-flight, the bullet is destroyed at once.
 */
using UnityEngine;

public class bullet : MonoBehaviour {
    public GameObject fly_target;
    public GameObject after_particle;
    public GameObject effect_particle;
    public GameObject attacker;
    public int destroy_delay;
    public float dmg;
    public float speed;
    public float acceleration;
    bool hit;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // Speed grows by acceleration every second. MoveTowards never overshoots, so the bullet
        // ends exactly on the target's position.
        speed += acceleration * Time.deltaTime;
        float move_speed = speed * Time.deltaTime;
		if(fly_target)
        {
            transform.position = Vector3.MoveTowards(transform.position, fly_target.transform.position, move_speed);
            transform.LookAt(fly_target.transform);
        }
        else
        {
            Destroy(gameObject);
        }
        // Exact equality works because MoveTowards snaps onto the target once it is within
        // move_speed. The hit flag stops the impact from repeating while the bullet lingers for
        // destroy_delay seconds.
        if (fly_target && !hit && transform.position == fly_target.transform.position)
        {
            GameObject particle = Instantiate(effect_particle, transform.position, Quaternion.identity);
            particle.GetComponent<pure_damage_effect_particle>().attacker = attacker;
            particle.GetComponent<pure_damage_effect_particle>().attacked = fly_target;
            particle.GetComponent<pure_damage_effect_particle>().dmg = dmg;
            particle.transform.eulerAngles = new Vector3(-90, 0, 0);
            particle.transform.SetParent(fly_target.gameObject.transform);
            particle.transform.localScale = new Vector3(1, 1, 1);
            hit = true;
            if(after_particle)
            {
                Instantiate(after_particle, transform.position, Quaternion.identity);
            }
            Destroy(gameObject, destroy_delay);
        }
    }
}
