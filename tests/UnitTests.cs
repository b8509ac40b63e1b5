/*
 * Drives the Arena scene through Player, where Run advances simulated seconds and Frame advances
 * one frame, and checks the behaviour of units in it. The tests spawn and look up units, then
 * assert on their fields, navigation, UI text and the objects present. They cover minion waves and
 * waypoint following, Photon stream sync for minions and towers, minion and tower attacks, rewards
 * on death, levelling and passive income. The first test resets Player and clears
 * PhotonNetwork.isMasterClient before reloading the scene.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

public class UnitTests : ArenaTest
{
    /// <summary>
    /// Unity names instantiated copies with a "(Clone)" suffix, so counting by that exact name
    /// counts spawned units and leaves scene templates out.
    /// </summary>
    static int Count(string name) => Player.Objects.Count(o => o.name == name);

    [Fact]
    public void Each_nexus_sends_its_wave_down_each_lane_from_about_3_s_on_the_master_only()
    {
        Player.Run(2.9f);
        Assert.Equal(0, Count("blue_minion(Clone)"));
        // The total is now 5.1 s, so the first wave must have spawned somewhere between 2.9 s and
        // 5.1 s.
        Player.Run(2.2f);
        foreach(var team in new[] { "blue", "red" }) {
            // A lane is identified by the x coordinate of a minion's first waypoint object, so
            // three distinct x values with three minions each means three lanes of three.
            var lanes = Player.Objects.Where(o => o.name == team + "_minion(Clone)").GroupBy(o => o.GetComponent<minion>().target_objects[0].transform.position.x);
            Assert.Equal(new[] { 3, 3, 3 }, lanes.OrderBy(l => l.Key).Select(l => l.Count()));
        }
        Player.Reset();
        // As a non-master client, the reloaded scene must spawn no minions for either team even
        // after 5 s.
        PhotonNetwork.isMasterClient = false;
        UnityEngine.SceneManagement.SceneManager.LoadScene("Arena");
        Player.Run(5);
        Assert.Equal(0, Count("blue_minion(Clone)") + Count("red_minion(Clone)"));
    }

    [Fact]
    public void Minions_pass_a_waypoint_once_its_object_is_gone_and_stop_after_the_last()
    {
        Player.Run(3.1f);
        var m = Player.Objects.First(o => o.name == "blue_minion(Clone)").GetComponent<minion>();
        var nav = m.GetComponent<NavMeshAgent>();
        Assert.Equal(m.target_objects[0].transform.position, nav.destination);
        Player.Run(15);
        Assert.Equal(Find("red_top_tower").transform.position, nav.destination);
        // Both waypoint objects are now null, so both count as gone; the second position lies 5
        // units along x from the minion.
        m.target_positions = new[] { m.target_positions[0], m.transform.position + new Vector3(5, 0, 0) };
        m.target_objects = new GameObject[2];
        Player.Frame();
        // After the last waypoint the minion's destination is its own position and its walk flag
        // is off, so it stands still.
        Assert.Equal(m.transform.position, nav.destination);
        Assert.Equal(false, m.GetComponent<Animator>().parameters["walk"]);
    }

    [Fact]
    public void A_remote_minion_follows_the_owner_s_stream_and_a_tower_syncs_hp_and_atk()
    {
        var owner = Spawn("blue_minion", new Vector3(-50, 0, -100));
        owner.transform.rotation = Quaternion.Euler(0, 90, 0);
        owner.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 10);
        var stream = new PhotonStream(true, null);
        ((IPunObservable)owner.GetComponent<minion>()).OnPhotonSerializeView(stream, new PhotonMessageInfo(PhotonNetwork.time));
        var copy = Spawn("blue_minion", new Vector3(-50, 0, -150));
        copy.photonView.isMine = false;
        ((IPunObservable)copy.GetComponent<minion>()).OnPhotonSerializeView(new PhotonStream(false, stream.ToArray()), new PhotonMessageInfo(PhotonNetwork.time - 0.5));
        Player.Frame();
        // After one frame the copy has moved only 10 units from -150 and turned 10 degrees, so it
        // closes on the owner gradually rather than jumping.
        Assert.Equal(new Vector3(-50, 0, -140), copy.transform.position);
        Assert.Equal(10, System.MathF.Asin(copy.transform.forward.x) * 180 / System.MathF.PI, 2);
        Player.Run(1);
        // -95 is the sent z of -100 plus the velocity of 10 times the 0.5 s lag.
        Assert.Equal(new Vector3(-50, 0, -95), copy.transform.position);
        Assert.Equal(owner.transform.forward, copy.transform.forward);

        var from = Get<tower>("red_top_tower");
        from.current_hp = 420;
        from.atk = 45;
        stream = new PhotonStream(true, null);
        ((IPunObservable)from).OnPhotonSerializeView(stream, new PhotonMessageInfo(0));
        var to = Get<tower>("blue_top_tower");
        ((IPunObservable)to).OnPhotonSerializeView(new PhotonStream(false, stream.ToArray()), new PhotonMessageInfo(0));
        // The reading tower takes both hp and atk from the writing tower's stream.
        Assert.Equal((420f, 45), (to.current_hp, to.atk));
    }

    [Fact]
    public void A_minion_locks_the_enemy_in_range_stops_attacks_and_walks_on_when_it_dies()
    {
        var blue = Spawn("blue_minion", new Vector3(0, 0, -20));
        var red = Spawn("red_minion", new Vector3(0, 0, 10));
        var way = new Vector3(0, 0, -60);
        // The red minion's waypoint lies behind blue at z -60, so its path leads through blue and
        // into attack range.
        red.GetComponent<minion>().target_positions[0] = way;
        red.GetComponent<NavMeshAgent>().destination = way;
        var range = red.GetComponentInChildren<detect_range>();
        Player.Run(2.5f);
        Assert.True(range.target_locked);
        Assert.Same(blue.gameObject, red.atk_target);
        Assert.Equal(0, red.GetComponent<NavMeshAgent>().speed);
        // Red stops 10 to 11.5 units short of blue with its speed at 0.
        Assert.InRange(red.transform.position.z - blue.transform.position.z, 10, 11.5f);
        Assert.True(red.last_attack > 0);
        Player.Run(1);
        // Each further second of locked attacks costs blue 10 hp.
        Assert.Equal(90, blue.current_hp);
        Player.Run(1);
        Assert.Equal(80, blue.current_hp);
        blue.attacker = red.gameObject;
        blue.take_damage(100);
        Player.Run(0.1f);
        Assert.False(range.target_locked);
        // Once blue dies, red unlocks within 0.1 s, heads for its stored waypoint again and gets
        // its speed of 10 back.
        Assert.Equal(way, red.GetComponent<NavMeshAgent>().destination);
        Assert.Equal(10, red.GetComponent<NavMeshAgent>().speed);
    }

    [Fact]
    public void Tower_bullets_home_onto_the_target_and_vanish_when_it_is_gone()
    {
        var red = Spawn("red_minion", new Vector3(0, 0, -40));
        Player.Run(1.6f);
        var shot = Find("tower_bullet(Clone)").GetComponent<bullet>();
        Assert.Same(red.gameObject, shot.fly_target);
        Player.Run(0.5f);
        // Above 30 after 0.5 s, so the bullet speeds up in flight.
        Assert.True(shot.speed > 30);
        Player.Run(0.5f);
        Assert.Equal(70, red.current_hp);
        Assert.Null(Find("tower_bullet(Clone)"));

        var lost = Object.Instantiate(Find("tower_bullet"), new Vector3(0, 15, -60), Quaternion.identity).GetComponent<bullet>();
        lost.fly_target = Spawn("red_minion", new Vector3(40, 0, -40)).gameObject;
        Object.Destroy(lost.fly_target);
        Player.Run(0.1f);
        // The bullet's target is destroyed before it lands, so the bullet destroys itself and
        // shows no damage text.
        Assert.False(lost);
        Assert.Null(Find("damage(Clone)"));
    }

    [Fact]
    public void Lethal_damage_pays_the_attacker_spreads_exp_to_enemies_and_removes_the_unit()
    {
        var annie = Get<AnnieTibber>("Annie");
        var red = Spawn("red_minion", new Vector3(20, 0, -100));
        var other = Spawn("red_minion", new Vector3(40, 0, -100));
        red.attacker = annie.gameObject;
        red.take_damage(100);
        // A second lethal hit must not pay again: the money shows one +20 reward.
        red.take_damage(100);
        Assert.Equal(520, annie.current_money, 1);
        Assert.Equal("+20", Find("gold_text(Clone)").GetComponent<Text>().text);
        // Exp goes to Annie, an enemy of the dead unit, and not to the other red minion on its own
        // team.
        Assert.Equal((30f, 0f), (annie.current_exp, other.current_exp));
        // 0.3 is 30 exp out of the 100 needed for the next level.
        Assert.Equal(0.3f, Find("fill").GetComponent<Image>().fillAmount, 3);
        Player.Run(1.1f);
        Assert.False(red);
        Assert.Null(Find("gold_text(Clone)"));

        other.attacker = Find("blue_mid_tower");
        other.take_damage(100);
        // A kill by a tower shows no gold text.
        Assert.Null(Find("gold_text(Clone)"));
    }

    [Fact]
    public void Exp_past_the_threshold_levels_up_carrying_the_rest_over()
    {
        var annie = Get<AnnieTibber>("Annie");
        annie.current_hp = 500;
        // Exactly 100 exp does not level up; the next 30 bring the total to 130, which passes 100
        // and leaves 30 carried over at level 2.
        annie.gain_exp(100);
        Assert.Equal(1, annie.current_level);
        annie.gain_exp(30);
        Assert.Equal((2, 30f), (annie.current_level, annie.current_exp));
        Assert.Equal((620f, 520f, 27, 55), (annie.max_hp, annie.current_hp, annie.atk, annie.ap));
        // The attack duration is the reciprocal of a rate of 1.05.
        Assert.Equal(1 / 1.05f, annie.attack_duration, 4);
        Assert.NotNull(annie.transform.FindChild("level_up(Clone)"));
        Assert.Equal("2", Find("num").GetComponent<Text>().text);
        Assert.Equal("520 / 620", Find("hp").GetComponentInChildren<Text>().text);
    }

    [Fact]
    public void Money_accrues_every_second()
    {
        var annie = Get<AnnieTibber>("Annie");
        float money = annie.current_money;
        Player.Run(10);
        // Ten seconds add 20 money, which is 2 per second.
        Assert.Equal(money + 20, annie.current_money, 1);
    }
}
