/*
 * Toggles a shop panel from the keyboard: P opens or closes it, and Escape only closes it. Showing
 * or hiding sets the CanvasGroup's alpha, interactable and blocksRaycasts together, and
 * shop_openned records the last state set.
 */
using UnityEngine;

public class UI_controller : MonoBehaviour {
    public CanvasGroup shop;
    /// <summary>
    /// Starts false, so the first P press opens the panel whatever its editor state.
    /// </summary>
    bool shop_openned;
	// Use this for initialization
	void Start () {
		
	}

    // Update is called once per frame
    void Update () {
		if(Input.GetKeyDown(KeyCode.P))
        {
            if (shop_openned == false)
            {
                shop.alpha = 1;
                shop.interactable = true;
                shop.blocksRaycasts = true;
                shop_openned = true;
            }
            else
            {
                shop.alpha = 0;
                shop.interactable = false;
                shop.blocksRaycasts = false;
                shop_openned = false;
            }
            
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (shop_openned == true)
            {
                shop.alpha = 0;
                shop.interactable = false;
                shop.blocksRaycasts = false;
                shop_openned = false;
            }
        }

    }
}
