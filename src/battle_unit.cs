/*
 * Base for networked combat units, holding health, mana, attack and levelling stats. attack fires
 * bullets carrying atk at atk_target. take_damage handles death: it pays this unit's money to the
 * attacker's getcs and shares die_exp with nearby units through gain_exp, which can raise their
 * level. getcs is empty here, and subclasses may override it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class battle_unit : Photon.PunBehaviour
{
    protected NavMeshAgent nav;
    protected Animator anm;
    [HideInInspector]
    public GameObject atk_target;
    public GameObject level_up_particle;
    public GameObject attack_bullet;
    public GameObject attacker;
    public GameObject gold_text_prefab;

    //기본 스탯의 최대치
    public float max_hp;
    public float max_mp;
    public float current_hp;
    public float current_mp;
    public float reg_hp;
    public float reg_mp;

    //스탯
    public int atk;
    public int ap;
    public int attack_range;
    public float attack_duration; //초단위
    public float last_attack; //공속계산
    public int speed;
    public int current_level = 1;
    public float max_hp_per_level;
    public float max_mp_per_level;
    public float reg_hp_per_level;
    public float reg_mp_per_level;
    public int atk_per_level;
    public int ap_per_level;
    public float attack_duration_per_level;
    public float[] level_up_exp;
    public float current_exp;
    public float die_exp;
    public float exp_spread_radius;
    public LayerMask exp_spread_mask;

    public float money;

    public bool destroyed;
    // Use this for initialization
    void Start () {
        nav = GetComponent<NavMeshAgent>();
        anm = GetComponent<Animator>();
        if (nav)
        {
            nav.speed = speed;
        }
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public virtual IEnumerator attack(int dmg)
    {
        // A shot fires only when Time.time - last_attack exceeds attack_duration. With
        // attack_duration 1.2 and last_attack 10, a call at 11.0 does nothing and a call at 11.3
        // fires.
        if(Time.time - last_attack > attack_duration)
        {
            if(anm)
            {
                anm.SetTrigger("atk");
            }
            last_attack = Time.time;
            // The bullet spawns half an attack_duration after the trigger, for example 0.6 s for
            // 1.2. last_attack is stamped before this wait, so calls made during the wait are
            // refused.
            yield return new WaitForSeconds(attack_duration * 0.5f);
            GameObject bul = Instantiate(attack_bullet, transform.position, Quaternion.identity);
            bullet bul_script = bul.GetComponent<bullet>();
            bul_script.fly_target = atk_target;
            bul_script.dmg = atk;
            bul_script.attacker = gameObject;
        }
        yield return new WaitForSeconds(0);
    }
    public virtual void take_damage(float dmg)
    {
        current_hp -= dmg;
        // Sets the child healthbar/Image fill to the remaining health fraction, for example 30 of
        // 120 hp gives 0.25.
        transform.FindChild("healthbar").FindChild("Image").gameObject.GetComponent<Image>().fillAmount = current_hp / max_hp;
        // attacker must be set and carry battle_unit before lethal damage lands. A unit already
        // destroyed pays and shares nothing again.
        if(current_hp <= 0 && !destroyed)
        {
            attacker.GetComponent<battle_unit>().getcs(money);
            // This parses as (1 << layer) & 256, which is non-zero only when the attacker is on
            // layer 8, so only then does the floating gold text appear.
            if ((1 << attacker.layer & 256) != 0)
            {
                GameObject gold_text = Instantiate(gold_text_prefab, transform.position + new Vector3(0, 15, 0), Quaternion.identity);
                gold_text.GetComponent<Text>().text = "+" + money.ToString();
            }
            Collider[] spread_to = Physics.OverlapSphere(transform.position, exp_spread_radius, exp_spread_mask);
            foreach(var target in spread_to)
            {
                string team = target.gameObject.tag;
                if(team != gameObject.tag)
                {
                    battle_unit target_script = target.gameObject.GetComponent<battle_unit>();
                    target_script.gain_exp(die_exp);
                }
            }

            // Only the owning client destroys the networked object, but every client that runs
            // this still sets destroyed.
            if (photonView.isMine)
            {
                PhotonNetwork.Destroy(gameObject);
            }
            destroyed = true;

        }
    }
    public virtual void gain_exp(float num)
    {
        current_exp += num;
        // Levels up at most once per call and carries the excess over. For example, 150 exp
        // against a threshold of 100 leaves 50 at level 2. Reaching exactly the threshold does not
        // level up.
        if(current_exp > level_up_exp[current_level-1])
        {
            current_exp -= level_up_exp[current_level - 1];
            current_level ++;
            max_hp += max_hp_per_level;
            current_hp += max_hp_per_level;
            max_mp += max_mp_per_level;
            current_mp += max_mp_per_level;
            atk += atk_per_level;
            ap += ap_per_level;
            // Dividing means a per-level value above 1 shortens the cooldown, for example 1.2 /
            // 1.2 gives 1.0.
            attack_duration /= attack_duration_per_level;
            transform.FindChild("healthbar").FindChild("Image").gameObject.GetComponent<Image>().fillAmount = current_hp / max_hp;
            GameObject particle = Instantiate(level_up_particle, transform.position, new Quaternion(0, 0, 0, 0));
            particle.transform.eulerAngles = new Vector3(-90, 0, 0);
            particle.transform.localScale = transform.localScale;
            particle.transform.SetParent(transform);
        }
    }
    public virtual void getcs(float gold)
    {

    }
}
