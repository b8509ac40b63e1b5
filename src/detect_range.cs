/*
 * Drives its parent unit's targeting through a trigger collider. Enemy objects entering the
 * trigger are listed, and Update locks onto the first one, remembers the agent's old destination
 * and chases the target. It starts the unit's attack while the target is within attack_range. When
 * the target leaves the list, the agent returns to the remembered destination.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.AI;

public class detect_range : MonoBehaviour {

    GameObject obj;
    battle_unit obj_script;
    NavMeshAgent nav;
    /// <summary>
    /// Destination saved at lock time, so the unit can resume its path after a fight.
    /// </summary>
    public Vector3 init_dest;

    public bool target_locked = false;

    public List<GameObject> detected_enemies;

    void Start() {
        obj = this.transform.parent.gameObject;
        obj_script = obj.GetComponent<battle_unit>();
        nav = obj.GetComponent<NavMeshAgent>();
    }
    void Update() {
        // Locks only when idle; the first listed enemy becomes the target.
        if(!target_locked && detected_enemies.Count != 0) {
            target_locked = true;
            obj_script.atk_target = detected_enemies[0];
            if(nav && !obj_script.destroyed) {
                init_dest = nav.destination;
                // Guards against a listed enemy that has already been destroyed.
                if(detected_enemies[0]) {
                    nav.destination = detected_enemies[0].transform.position;
                }
            }
        } else {
            if(target_locked) {
                if(nav && obj_script.atk_target) {
                    nav.destination = obj_script.atk_target.transform.position;
                }
                // The overlap sphere is centred on this child object, not on the parent, and uses
                // the parent's attack_range.
                Collider[] detect = Physics.OverlapSphere(this.transform.position, obj_script.attack_range);
                foreach(Collider detected in detect) {
                    if(detected.gameObject == obj_script.atk_target) {
                        if(nav) {
                            nav.speed = 0;
                        }
                        this.obj.transform.LookAt(obj_script.atk_target.transform);
                        StartCoroutine(obj_script.attack(obj_script.atk));
                        break;
                    } else {
                        if(nav) {
                            nav.speed = obj_script.speed;
                        }
                    }
                }
                // A destroyed target compares as null here and is passed to Remove, so the check
                // below can see it as no longer listed.
                if(!obj_script.atk_target) {
                    detected_enemies.Remove(obj_script.atk_target);
                }
            }
            // Runs when the target left the trigger or was removed: the unit resumes its saved
            // destination and speed and unlocks, so it can pick the next listed enemy on the next
            // frame.
            if(!detected_enemies.Contains(obj_script.atk_target)) {
                if(nav && target_locked && !obj_script.destroyed) {
                    nav.destination = init_dest;
                    nav.speed = obj_script.speed;
                }
                target_locked = false;
            }
        }
    }

    void OnTriggerEnter(Collider other) {
        string other_tag = other.gameObject.tag;
        // Only blue or red objects of the other team are listed; the parent's tag decides the
        // team.
        if(other_tag == "blue" || other_tag == "red") {
            if(other_tag != this.transform.parent.gameObject.tag) {
                detected_enemies.Add(other.gameObject);
            }
        }
    }
    void OnTriggerExit(Collider other) {
        if(detected_enemies.Contains(other.gameObject)) {
            detected_enemies.Remove(other.gameObject);
        }
    }
}
