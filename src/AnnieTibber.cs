/*
 * Each frame adds passive gold and turns a right-click ray hit into either a target lock or a walk
 * order. It also runs a two-step cast: a ready Q or W key spawns an aiming indicator parented to
 * the champion, and the next left-click fires that skill's prefab along it and starts its
 * cooldown. Start must find the HUD children by name before Update runs.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections.Generic;

/// <summary>
/// The player's champion: right-click walks or locks an enemy, Q and W aim with the indicator and
/// a left-click casts the skillshot.
/// </summary>
public class AnnieTibber : champion {
    public GameObject indicator;
    public GameObject Q_skill;
    public GameObject W_skill;

    void Start() {
        nav = GetComponent<NavMeshAgent>();
        anm = GetComponent<Animator>();
        nav.speed = speed;
        // FindChild looks up direct children of Champion_Info by these exact names.
        hp_UI = Champion_Info.transform.FindChild("hp").gameObject;
        mp_UI = Champion_Info.transform.FindChild("mp").gameObject;
        stats = Champion_Info.transform.FindChild("stats").gameObject;
        level_UI = Champion_Info.transform.FindChild("level").gameObject;
        items_UI = Champion_Info.transform.FindChild("items").gameObject;
        Q_UI = Champion_Info.transform.FindChild("Q").gameObject;
        W_UI = Champion_Info.transform.FindChild("W").gameObject;
        // The slot count is the inventory limit.
        items = new List<item_class>();
        // With the six slots Arena builds, the capacity is 6.
        items.Capacity = items_UI.transform.childCount;
        refresh_stat_UI();
    }

    void Update() {
        // money_per_second is scaled by the frame time, so Arena's value of 2 gives 2 gold per
        // second.
        current_money += money_per_second * Time.deltaTime;
        if(Input.GetMouseButtonDown(1)) {
            RaycastHit hit;
            if(Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit)) {
                string enemy = gameObject.tag == "blue" ? "red" : "blue";
                // Hitting an enemy-tagged object locks onto it; any other hit, including the
                // ground, drops the lock and walks to the hit point.
                if(hit.collider.gameObject.tag == enemy) {
                    atk_target = hit.collider.gameObject;
                    target_locked = true;
                } else {
                    target_locked = false;
                    nav.speed = speed;
                    nav.destination = hit.point;
                }
            }
        }
        if(target_locked) {
            // A destroyed target compares false, which drops the lock.
            if(atk_target) {
                AutoAttack();
            } else {
                target_locked = false;
            }
        }
        // aiming is read before both key checks, so a skill that is already aiming blocks the
        // other one from starting.
        bool aiming = Q_pressed || W_pressed;
        if(Input.GetKeyDown(KeyCode.Q) && Time.time - Q_last >= Q_cooldown && !aiming) {
            Q_pressed = true;
            current_indicator = Instantiate(indicator, transform.position, Quaternion.identity);
            current_indicator.transform.SetParent(transform);
        }
        if(Input.GetKeyDown(KeyCode.W) && Time.time - W_last >= W_cooldown && !aiming) {
            W_pressed = true;
            current_indicator = Instantiate(indicator, transform.position, Quaternion.identity);
            current_indicator.transform.SetParent(transform);
        }
        if(Input.GetMouseButtonDown(0)) {
            // Q is checked first, so only one skill is cast per click.
            if(Q_pressed) {
                cast(Q_skill);
                Q_last = Time.time;
                StartCoroutine(Q_Cooldown());
                Q_pressed = false;
            } else if(W_pressed) {
                cast(W_skill);
                W_last = Time.time;
                StartCoroutine(W_Cooldown());
                W_pressed = false;
            }
        }
    }

    /// <summary>
    /// Sends the skillshot along the indicator, dealing ap, and takes the indicator away.
    /// </summary>
    void cast(GameObject skill) {
        pointing_bullet shot = Instantiate(skill, transform.position, Quaternion.identity).GetComponent<pointing_bullet>();
        // The shot flies along the indicator's facing and deals the champion's ap, which Arena
        // sets to 50.
        shot.fly_direction = current_indicator.transform.forward;
        shot.attacker = gameObject;
        shot.dmg = ap;
        Destroy(current_indicator);
    }
}
