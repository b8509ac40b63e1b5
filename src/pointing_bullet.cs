/*
 * A skill shot that flies in a straight line and fades out after max_distance. On hitting an enemy
 * on an allowed layer, it attaches a damage effect particle to the target, and that particle deals
 * the damage.
 */
using UnityEngine;

public class pointing_bullet : MonoBehaviour {

    public Vector3 fly_direction;
    public float dmg;
    public float speed;
    public float acceleration;
    public float max_distance;
    public GameObject after_particle;
    public GameObject effect_particle;
    public GameObject attacker;
    public LayerMask hit_target_layers;
    public int destroy_delay;

    private Vector3 init_pos;
    private bool hit;
    // Use this for initialization
    void Start () {
        init_pos = this.transform.position;
	}
	
	// Update is called once per frame
	void Update () {
        // Speed grows with acceleration before the step is taken. With speed 10, acceleration 5
        // and a frame of 0.1 s, speed becomes 10.5 and the bullet moves 1.05 units.
        speed += acceleration * Time.deltaTime;
        float cover = speed * Time.deltaTime;

        // Range is measured from the spawn point in a straight line.
        if(Vector3.Distance(init_pos, this.transform.position) < max_distance) {
            this.transform.position += fly_direction * cover;
        } else {
            Destroy(this.gameObject);
        }
    }


    void OnTriggerEnter(Collider other) {
        // Checks the layer bit of the hit object against the mask.
        if(((1 << other.gameObject.layer) & hit_target_layers) != 0) {
            string other_tag = other.gameObject.tag;
            if(other_tag == "blue" || other_tag == "red") {
                if(other_tag != attacker.tag) {
                    GameObject effect = Instantiate(this.effect_particle, other.gameObject.transform.position, Quaternion.identity);
                    // The effect carries attacker, target and damage, so
                    // pure_damage_effect_particle can apply them on Start.
                    effect.GetComponent<pure_damage_effect_particle>().attacker = attacker;
                    effect.GetComponent<pure_damage_effect_particle>().attacked = other.gameObject;
                    effect.GetComponent<pure_damage_effect_particle>().dmg = dmg;
                    effect.transform.eulerAngles = new Vector3(-90, 0, 0);
                    // Parented to the target, so the effect follows it.
                    effect.transform.SetParent(other.gameObject.transform);
                    effect.transform.localScale = new Vector3(1, 1, 1);
                    if(after_particle) {
                        Instantiate(after_particle, this.transform.position, Quaternion.identity);
                    }
                }
            }
        }
    }
}
