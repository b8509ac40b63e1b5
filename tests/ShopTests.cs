using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests : ArenaTest
{
    AnnieTibber annie => Get<AnnieTibber>("Annie");

    static string Slot(string hud, int i) => Find(hud).transform.GetChild(i).GetComponent<Image>().sprite?.name;
    static string Text(string name) => Get<Text>(name).text;

    [Fact]
    public void P_toggles_the_shop_and_Escape_only_closes_it()
    {
        var shop = Get<CanvasGroup>("Shop");
        Input.Press(KeyCode.Escape);
        Player.Frame();
        Assert.Equal(0, shop.alpha);
        Input.Press(KeyCode.P);
        Player.Frame();
        Assert.True(shop.alpha == 1 && shop.interactable && shop.blocksRaycasts);
        Input.Press(KeyCode.P);
        Player.Frame();
        Assert.True(shop.alpha == 0 && !shop.interactable && !shop.blocksRaycasts);
        Input.Press(KeyCode.P);
        Player.Frame();
        Input.Press(KeyCode.Escape);
        Player.Frame();
        Assert.Equal(0, shop.alpha);
    }

    [Fact]
    public void Buying_pays_adds_the_stats_and_fills_a_slot()
    {
        float money = annie.current_money;
        Press("Sword");
        Assert.Equal(money - 150, annie.current_money);
        Assert.Equal(40, annie.atk);
        Assert.Equal("40", Text("attack_damage"));
        Assert.Equal("22", Text("mov_speed"));
        Assert.Equal("Sword", Slot("items", 0));
        Assert.Equal("Sword", Slot("CurrentItems", 0));
        Assert.Null(Slot("items", 1));
    }

    [Fact]
    public void Buying_without_the_money_or_a_free_slot_changes_nothing()
    {
        annie.current_money = 140;
        Press("Sword");
        Assert.Equal(140, annie.current_money);
        Assert.Equal(25, annie.atk);
        annie.current_money = 1000;
        for(int i = 0; i < 7; i++) {
            Press("Amulet");
        }
        Assert.Equal(400, annie.current_money);
        Assert.Equal(1200, annie.max_hp);
    }

    [Fact]
    public void Selling_refunds_removes_the_stats_clamps_and_sorts_the_slots()
    {
        Press("Sword");
        Press("Dagger");
        Press("Amulet");
        float money = annie.current_money;
        Press("slot2");
        Press("Sell");
        Assert.Equal(money + 100, annie.current_money);
        Assert.True(annie.max_hp == 600 && annie.current_hp == 600 && annie.current_mp == 300 && annie.ap == 50);
        Assert.Equal("300 / 300", Find("mp").GetComponentInChildren<Text>().text);
        Assert.Equal(new[] { "Dagger", "Sword", null }, new[] { Slot("items", 0), Slot("items", 1), Slot("CurrentItems", 2) });
        Press("Sell");
        Press("slot2");
        Press("Sell");
        Assert.Equal(money + 100, annie.current_money);
        Assert.Equal("Dagger", Slot("CurrentItems", 0));
    }

    [Fact]
    public void Item_detail_shows_icon_name_cost_and_only_the_nonzero_bonuses()
    {
        Press("Dagger");
        Assert.Equal(1, Get<CanvasGroup>("ItemDetail").alpha);
        Assert.Equal("Dagger", Get<Image>("icon").sprite.name);
        Assert.Equal("Dagger", Text("name"));
        Assert.Equal("200", Text("cost"));
        Assert.Equal("Attack Speed + 20%\n", Text("adds"));
        Press("Amulet");
        Assert.Equal("Max HP + 100\nMax MP + 100\nAbility Power + 20\n", Text("adds"));
    }
}
