using UnityEngine;
using UnityEngine.UI;

public class UI_sellbutton : MonoBehaviour {
    public int selected_item_num;
    public AnnieTibber champion;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void set_selected_item(int num)
    {
        this.selected_item_num = num;
    }
    public void Onclick()
    {
        champion.sellitem(selected_item_num);
        // Stays 999 until set_selected_item runs again, so a second click sells with 999.
        selected_item_num = 999;
    }
}
