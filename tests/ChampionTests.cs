using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

public class ChampionTests : ArenaTest
{
    AnnieTibber annie => Get<AnnieTibber>("Annie");

    static void Click(int button, Vector3 world)
    {
        Mouse(world);
        Input.Click(button);
        Player.Frame();
    }

    [Fact]
    public void Right_click_walks_to_the_ground_or_chases_and_attacks_an_enemy()
    {
        Click(1, new Vector3(20, 0, -100));
        Player.Run(1.5f);
        Near(new Vector3(20, 0, -100), annie.transform.position);
        var red = Spawn("red_minion", new Vector3(60, 0, -100));
        Click(1, red.transform.position + new Vector3(0, 1, 0));
        Player.Run(3);
        Assert.Same(red.gameObject, annie.atk_target);
        Assert.Equal(0, annie.GetComponent<NavMeshAgent>().speed);
        Assert.InRange(Vector3.Distance(annie.transform.position, red.transform.position), 10, 17);
        Assert.True(annie.last_attack > 0);
        Assert.True(red.current_hp < 100);
    }

    [Fact]
    public void Damage_lowers_the_bars_and_removes_the_champion_at_zero()
    {
        annie.take_damage(150);
        Assert.Equal(0.75f, Bar(annie));
        Assert.Equal(0.75f, Get<Image>("hp").fillAmount);
        Assert.Equal("450 / 600", Find("hp").GetComponentInChildren<Text>().text);
        var dead = annie;
        dead.take_damage(450);
        Assert.True(dead.destroyed);
        Player.Frame();
        Assert.False(dead);
    }

    [Fact]
    public void Q_aims_at_the_cursor_casts_on_left_click_and_cools_down()
    {
        Player.Run(3);
        Mouse(new Vector3(80, 0, -120));
        Input.Press(KeyCode.Q);
        Player.Run(0.1f);
        var indicator = annie.transform.FindChild("indicator(Clone)");
        Near(new Vector3(1, 0, 0), indicator.forward);
        Input.Click(0);
        Player.Frame();
        var shot = Find("Q_skill(Clone)").GetComponent<pointing_bullet>();
        Near(new Vector3(1, 0, 0), shot.fly_direction);
        Assert.Equal((50f, annie.gameObject), (shot.dmg, shot.attacker));
        Assert.False(indicator);
        Player.Run(1);
        var icon = Find("Q");
        Assert.Equal("2", icon.GetComponentInChildren<Text>().text);
        Assert.InRange(icon.transform.FindChild("cooldown").GetComponent<Image>().fillAmount, 0.6f, 0.7f);
        Input.Press(KeyCode.Q);
        Player.Run(0.1f);
        Assert.Null(annie.transform.FindChild("indicator(Clone)"));
        Player.Run(2);
        Assert.Equal("", icon.GetComponentInChildren<Text>().text);
        Assert.Equal(0, icon.transform.FindChild("cooldown").GetComponent<Image>().fillAmount);
    }

    [Fact]
    public void A_skillshot_hits_enemies_passes_allies_and_goes_past_its_range()
    {
        var ally = Spawn("blue_minion", new Vector3(40, 0, -120));
        var enemy = Spawn("red_minion", new Vector3(80, 0, -120));
        var shot = Object.Instantiate(Find("Q_skill"), annie.transform.position, Quaternion.identity).GetComponent<pointing_bullet>();
        shot.fly_direction = new Vector3(1, 0, 0);
        shot.attacker = annie.gameObject;
        shot.dmg = 50;
        Player.Run(1.5f);
        Assert.Equal((100f, 50f), (ally.current_hp, enemy.current_hp));
        Assert.Same(annie.gameObject, enemy.attacker);
        Player.Run(1);
        Assert.False(shot);
    }

    [Fact]
    public void W_effect_deals_its_damage_in_five_ticks_a_second_apart()
    {
        var target = Get<tower>("red_mid_tower");
        var effect = Object.Instantiate(Find("tibber_W"), target.transform.position, Quaternion.identity).GetComponent<tibber_W_effect_particle>();
        effect.attacked = target.gameObject;
        effect.attacker = annie.gameObject;
        effect.dmg = 50;
        effect.transform.SetParent(target.transform);
        Player.Run(0.5f);
        for(int tick = 1; tick <= 5; tick++) {
            Assert.Equal(600 - 10 * tick, target.current_hp);
            Assert.Equal(target.current_hp / 600, Bar(target), 4);
            Assert.True(effect);
            Player.Run(1);
        }
        Assert.Equal(550, target.current_hp);
        Assert.False(effect);
    }
}
