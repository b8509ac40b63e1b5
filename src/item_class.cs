/*
 * Describes one shop item: the stat bonuses a champion adds on purchase, its cost and its icon. On
 * start it renames its own GameObject to item_name and shows its icon and cost on its own Image
 * and Text. ShowDetail fills a shared detail panel with the item's data.
 */
using UnityEngine;
using UnityEngine.UI;

public class item_class : MonoBehaviour {
    public string item_name;

    public float add_hp;
    public float add_mp;
    /// <summary>
    /// A fraction of the attack interval; champion multiplies attack_duration by 1 minus this
    /// value.
    /// </summary>
    public float add_atk_speed;
    public int add_atk;
    public int add_ap;
    public int add_speed;

    public int cost;

    public Sprite icon;
    public GameObject item_detail;

    void Start() {
        this.gameObject.name = item_name;
        this.gameObject.GetComponent<Image>().sprite = icon;
        this.gameObject.GetComponentInChildren<Text>().text = cost.ToString();

    }
    void Update() {
        
    }
    public void ShowDetail() {
        // The panel is hidden through its CanvasGroup; all three settings are raised together so
        // it is visible and takes clicks.
        item_detail.GetComponent<CanvasGroup>().alpha = 1;
        item_detail.GetComponent<CanvasGroup>().interactable = true;
        item_detail.GetComponent<CanvasGroup>().blocksRaycasts = true;
        item_detail.transform.FindChild("icon").gameObject.GetComponent<Image>().sprite = this.icon;
        // Uses the GameObject name, which Start has already set to item_name.
        item_detail.transform.FindChild("name").GetComponent<Text>().text = this.name;
        item_detail.transform.FindChild("cost").GetComponent<Text>().text = cost.ToString();
        string adds = string.Empty;
        // Only non-zero bonuses get a line, so an item that adds only attack damage shows just
        // "Attack Damage + n".
        if(this.add_hp != 0) {
            adds += "Max HP + " + add_hp + "\n";
        }
        if(add_mp != 0) {
            adds += "Max MP + " + add_mp + "\n";
        }
        if(add_atk_speed != 0) {
            // Stored as a fraction of the attack interval, shown as a percent.
            adds += "Attack Speed + " + add_atk_speed * 100 + "%\n";
        }
        if(add_atk != 0) {
            adds += "Attack Damage + " + add_atk + "\n";
        }
        if(add_ap != 0) {
            adds += "Ability Power + " + add_ap + "\n";
        }
        if(add_speed != 0) {
            adds += "Movement Speed + " + add_speed + "\n";
        }
        item_detail.transform.FindChild("adds").GetComponent<Text>().text = adds;
    }
}
