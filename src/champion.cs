/*
 * Runs the player champion: it handles damage, exp, gold and item purchases and sales, and it
 * mirrors every stat change onto the HUD objects held in its fields. Stat changes go through
 * buyItem, sellitem and gain_exp, which then call refresh_stat_UI and item_refresh to redraw bars,
 * numbers and item slots. The Q and W cooldown coroutines each redraw their own ability icon every
 * frame until the time since the matching *_last field reaches the cooldown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class champion : battle_unit {
    public GameObject Champion_Info;
    public GameObject shop_current_items;

    protected GameObject current_indicator;

    protected GameObject hp_UI;
    protected GameObject mp_UI;
    protected GameObject stats;
    protected GameObject level_UI;
    protected GameObject items_UI;

    public float Q_cooldown = 3;
    protected GameObject Q_UI;
    protected bool Q_pressed;
    public float Q_last;
    public float W_cooldown = 3;
    protected GameObject W_UI;
    protected bool W_pressed;
    public float W_last;

    public float current_money = 500;
    /// <summary>
    /// Its Capacity serves as the number of item slots: buyItem stops adding once Count reaches
    /// Capacity, and item_refresh draws exactly Capacity slots.
    /// </summary>
    protected List<item_class> items;
    public float money_per_second;

    protected bool target_locked;

    private Coroutine cor;


    private void Start() {
    }

    private void Update() {
    }
    /// <summary>
    /// Chases atk_target and starts the inherited attack coroutine once the target's collider is
    /// inside attack_range. Any collider met before the target restores normal speed; the loop
    /// breaks when the target is found, which leaves speed at 0.
    /// </summary>
    protected void AutoAttack() {
        nav.destination = atk_target.transform.position;
        Collider[] detect = Physics.OverlapSphere(transform.position, attack_range);
        foreach(Collider detected in detect) {
            if(detected.gameObject == atk_target) {
                nav.speed = 0;
                StartCoroutine(attack(atk));
                break;
            } else {
                nav.speed = speed;
            }
        }
    }
    public override void take_damage(float dmg) {
        current_hp -= dmg;

        // Updates the world-space bar above the unit as well as the HUD bar, so both need a child
        // path healthbar/Image.
        transform.FindChild("healthbar").FindChild("Image").gameObject.GetComponent<Image>().fillAmount = current_hp / max_hp;

        hp_UI.GetComponent<Image>().fillAmount = current_hp / max_hp;
        hp_UI.GetComponentInChildren<Text>().text = current_hp.ToString() + " / " + max_hp.ToString();
        if(current_hp <= 0) {
            Destroy(gameObject);
            destroyed = true;
        }
    }

    protected IEnumerator Q_Cooldown() {
        // Runs about once per frame, because WaitForSeconds(0) only defers to a later frame. With
        // Q_cooldown 3 and 1.2 s elapsed, the overlay fill is 1 - 1.2/3 = 0.6 and the label shows
        // (int)1.8 = 1.
        while(Time.time - Q_last < Q_cooldown) {
            Q_UI.transform.FindChild("cooldown").gameObject.GetComponent<Image>().fillAmount = 1 - (Time.time - Q_last) / Q_cooldown;
            Q_UI.GetComponentInChildren<Text>().text = ((int)(Q_cooldown - (Time.time - Q_last))).ToString();
            yield return new WaitForSeconds(0);
        }
        // Clears the overlay and the label once the cooldown has run out, so the icon reads as
        // ready.
        Q_UI.transform.FindChild("cooldown").gameObject.GetComponent<Image>().fillAmount = 0;
        Q_UI.GetComponentInChildren<Text>().text = string.Empty;
    }
    protected IEnumerator W_Cooldown() {
        // Same countdown as Q_Cooldown, driven by W_last and W_cooldown.
        while(Time.time - W_last < W_cooldown) {
            W_UI.transform.FindChild("cooldown").gameObject.GetComponent<Image>().fillAmount = 1 - (Time.time - W_last) / W_cooldown;
            W_UI.GetComponentInChildren<Text>().text = ((int)(W_cooldown - (Time.time - W_last))).ToString();
            yield return new WaitForSeconds(0);
        }
        W_UI.transform.FindChild("cooldown").gameObject.GetComponent<Image>().fillAmount = 0;
        W_UI.GetComponentInChildren<Text>().text = string.Empty;
    }

    /// <summary>
    /// Does nothing when every slot is full or gold is short, so no money is taken for a purchase
    /// that does not happen.
    /// </summary>
    public void buyItem(item_class item) {
        if(items.Count >= items.Capacity || current_money < item.cost) {
            return;
        }
        max_hp += item.add_hp;
        current_hp += item.add_hp;
        max_mp += item.add_mp;
        current_mp += item.add_mp;
        atk += item.add_atk;
        ap += item.add_ap;
        // Attack speed shortens the attack interval by a fraction: a duration of 1.0 with
        // add_atk_speed 0.2 becomes 0.8, which refresh_stat_UI shows as 1/0.8 = 1.25.
        attack_duration *= 1 - item.add_atk_speed;
        speed += item.add_speed;
        refresh_stat_UI();
        items.Add(item);
        item_refresh();
        current_money -= item.cost;
    }
    /// <summary>
    /// num is a slot index; an index past the last filled slot is ignored.
    /// </summary>
    public void sellitem(int num) {
        if(num >= items.Count) {
            return;
        }
        var selected_item = items[num];
        max_hp -= selected_item.add_hp;
        // Current HP and MP are clamped so they never stay above the lowered maximum.
        if(current_hp > max_hp) {
            current_hp = max_hp;
        }
        max_mp -= selected_item.add_mp;
        if(current_mp > max_mp) {
            current_mp = max_mp;
        }
        atk -= selected_item.add_atk;
        ap -= selected_item.add_ap;
        // Divides by the same factor buyItem multiplied by, so 0.8 / (1 - 0.2) gives back 1.0.
        attack_duration /= 1 - selected_item.add_atk_speed;
        speed -= selected_item.add_speed;
        refresh_stat_UI();
        current_money += selected_item.cost;
        items.Remove(selected_item);
        // Re-sorts the remaining items by GameObject name, which item_class.Start sets to
        // item_name, so the slots close the gap in a fixed order.
        items.Sort((a, b) => string.Compare(a.name, b.name));
        item_refresh();
    }

    public override void gain_exp(float num) {
        base.gain_exp(num);
        refresh_stat_UI();
    }

    protected void refresh_stat_UI() {
        hp_UI.GetComponent<Image>().fillAmount = current_hp / max_hp;
        hp_UI.GetComponentInChildren<Text>().text = ((int)current_hp).ToString() + " / " + ((int)max_hp).ToString();

        mp_UI.GetComponent<Image>().fillAmount = current_mp / max_mp;
        mp_UI.GetComponentInChildren<Text>().text = ((int)current_mp).ToString() + " / " + ((int)max_mp).ToString();

        stats.transform.FindChild("attack_damage").GetComponent<Text>().text = atk.ToString();
        stats.transform.FindChild("atk_speed").GetComponent<Text>().text = (1/attack_duration).ToString();
        stats.transform.FindChild("ability_power").GetComponent<Text>().text = ap.ToString();
        stats.transform.FindChild("mov_speed").GetComponent<Text>().text = speed.ToString();

        // level_up_exp is indexed from zero by level, so current_level must be at least 1. For
        // example, at level 2 the bar shows current_exp / level_up_exp[1].
        level_UI.transform.FindChild("exp_border").FindChild("fill").GetComponent<Image>().fillAmount = current_exp / level_up_exp[current_level - 1];
        level_UI.transform.FindChild("level").FindChild("num").GetComponent<Text>().text = current_level.ToString();
    }

    public override void getcs(float gold) {
        current_money += gold;
    }
    /// <summary>
    /// Both items_UI and shop_current_items need at least Capacity children. Slots with an item
    /// show its icon at full white; empty slots lose the sprite and get a flat dark colour.
    /// </summary>
    private void item_refresh() {
        for(int i = 0; i < items.Capacity; i++) {
            if(i < items.Count) {
                items_UI.transform.GetChild(i).GetComponent<Image>().sprite = items[i].icon;
                items_UI.transform.GetChild(i).GetComponent<Image>().color = Color.white;
                shop_current_items.transform.GetChild(i).GetComponent<Image>().sprite = items[i].icon;
                shop_current_items.transform.GetChild(i).GetComponent<Image>().color = Color.white;
            } else {
                items_UI.transform.GetChild(i).GetComponent<Image>().sprite = null;
                items_UI.transform.GetChild(i).GetComponent<Image>().color = new Color(15f/255, 21f/255, 21f/255, 1);
                shop_current_items.transform.GetChild(i).GetComponent<Image>().sprite = null;
                shop_current_items.transform.GetChild(i).GetComponent<Image>().color = new Color(15f/255, 21f/255, 21f/255, 1);
            }
        }
    }
}
