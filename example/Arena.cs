// The scene "Arena" and its prefabs built in code: what Unity's scene and prefab files hold, wired
// as the inspector would. Art is blank placeholders; prefabs are inactive root objects.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityStandardAssets.SceneUtils;

public static class Arena
{
    /// <summary>
    /// Hands Build to Player under the scene name that Program then passes to
    /// SceneManager.LoadScene, so Register has to run before that call.
    /// </summary>
    public static void Register() => Player.Register("Arena", Build);

    /// <summary>
    /// Build creates these prefabs early and the helpers below read them: hit in Bullet and Skill,
    /// level_up and gold in Unit, minion_bullet in Minion and Champion, and tower_bullet in Team.
    /// Each must be assigned before the helper that reads it runs, or that helper stores null.
    /// </summary>
    static GameObject level_up, gold, minion_bullet, tower_bullet, hit;

    static void Build()
    {
        var ground = Obj("Ground", new Vector3(0, 0, 0));
        ground.layer = 10;
        // Box puts the center at half the height, 0.5, so the slab would span y 0 to 1. Moving the
        // center to -0.5 makes it span -1 to 0, which puts the ground's top face at y 0, where
        // units stand.
        Box(ground, new Vector3(400, 1, 400)).center = new Vector3(0, -0.5f, 0);

        hit = Particle("hit", 0.5f);
        level_up = Particle("level_up", 1);
        gold = Prefab("gold_text");
        gold.AddComponent<Text>();
        gold.AddComponent<gold_text>().escalating_rate = 10;
        var damage = Prefab("damage");
        damage.AddComponent<pure_damage_effect_particle>();
        var tibber_W = Prefab("tibber_W");
        tibber_W.AddComponent<tibber_W_effect_particle>();
        minion_bullet = Bullet("minion_bullet", damage);
        tower_bullet = Bullet("tower_bullet", damage);
        // Champion fetches indicator, Q_skill and W_skill with Player.Find by these names, so they
        // are built before it and the names must stay in step.
        Prefab("indicator").AddComponent<pointing_indicator>();
        Skill("Q_skill", damage);
        Skill("W_skill", tibber_W);
        // Minion prefabs stay inactive root objects, which is the form the Photon stub's
        // Instantiate searches for by name.
        Minion("blue_minion", "blue");
        Minion("red_minion", "red");

        // side -1 puts blue's nexus at z -150 and red's at z 150. Both teams exist before either
        // Lanes call, because each team's lanes look up the other team's towers by name.
        var blue = Team("blue", -1);
        var red = Team("red", 1);
        Lanes(blue, red, -1);
        Lanes(red, blue, 1);

        // Champion comes after the skill prefabs it looks up; Cameras and Shop then wire the
        // returned champion into player_vision and the shop buttons.
        var annie = Champion();
        Cameras(annie.gameObject);
        Shop(annie);
        Menu();
    }

    static GameObject Obj(string name, Vector3 position, GameObject parent = null)
    {
        // The world position is set before parenting, and SetParent keeps the world position, so
        // the child ends up at the given point rather than offset by the parent.
        var go = new GameObject(name);
        go.transform.position = position;
        if(parent) {
            go.transform.SetParent(parent.transform);
        }
        return go;
    }

    static GameObject Prefab(string name)
    {
        // The object is deactivated right after creation, before any component is added, so
        // AddComponent does not wake the scripts added later; Instantiate sets the clones active.
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    static T Ui<T>(string name, GameObject parent) where T : Component, new()
    {
        // The child starts at the parent's world position and carries a new component of type T,
        // which is returned instead of its GameObject.
        return Obj(name, parent.transform.position, parent).AddComponent<T>();
    }

    /// <summary>
    /// Reuses a Button already on the object, so repeated calls stack listeners that one click runs
    /// in the order they were added; Item relies on this to show the detail and then buy.
    /// </summary>
    static void Click(GameObject go, UnityEngine.Events.UnityAction action)
    {
        (go.GetComponent<Button>() ?? go.AddComponent<Button>()).onClick.AddListener(action);
    }

    static BoxCollider Box(GameObject go, Vector3 size)
    {
        var box = go.AddComponent<BoxCollider>();
        box.size = size;
        // The center is raised by half the height so the box's bottom sits at the object's origin;
        // a size of 4 gives center y 2 and a box from y 0 to 4.
        box.center = new Vector3(0, size.y / 2, 0);
        return box;
    }

    static GameObject Particle(string name, float duration)
    {
        var go = Prefab(name);
        go.AddComponent<ParticleSystem>().main.duration = duration;
        go.AddComponent<particle_self_destruct>();
        return go;
    }

    static GameObject Bullet(string name, GameObject damage)
    {
        // Both bullets get the same damage prefab as effect_particle, the same hit after_particle,
        // and the same speed and acceleration of 30; only their names differ.
        var b = Prefab(name).AddComponent<bullet>();
        b.effect_particle = damage;
        b.after_particle = hit;
        b.speed = 30;
        b.acceleration = 30;
        return b.gameObject;
    }

    static void Skill(string name, GameObject effect)
    {
        var go = Prefab(name);
        // Layer 2 keeps raycasts from hitting the projectile, as it does for the range child.
        go.layer = 2;
        var shot = go.AddComponent<pointing_bullet>();
        shot.effect_particle = effect;
        shot.after_particle = hit;
        shot.speed = 40;
        shot.acceleration = 20;
        shot.max_distance = 80;
        // 1 << 8 | 1 << 9 is 256 | 512 = 768. This selects layer 8, where Champion puts the
        // champion, and layer 9, where minions, towers and nexuses go.
        shot.hit_target_layers = 1 << 8 | 1 << 9;
        // Gives a 4 by 4 by 4 trigger box, which Box centers 2 above the origin.
        Box(go, new Vector3(4, 4, 4)).isTrigger = true;
    }

    /// <summary>Collider, PhotonView, health bar and stats every unit shares.</summary>
    static T Unit<T>(GameObject go, string team, int layer, float size, float hp, int atk, int range, float money, float exp) where T : battle_unit, new()
    {
        // The tag is the team name. AnnieTibber compares it to pick enemies, and Lanes builds
        // tower names from the nexus's tag.
        go.tag = team;
        go.layer = layer;
        var u = go.AddComponent<T>();
        Box(go, new Vector3(size, size, size));
        go.AddComponent<PhotonView>();
        // The bar sits size + 2 above the origin, which is 2 above the top of the box; for a
        // minion of size 2 that is y 4.
        var bar = Obj("healthbar", go.transform.position + new Vector3(0, size + 2, 0), go);
        bar.AddComponent<healthbar>();
        Ui<Image>("Image", bar);
        // Units start at full health.
        u.max_hp = u.current_hp = hp;
        u.atk = atk;
        u.attack_range = range;
        u.attack_duration = 1;
        u.money = money;
        u.die_exp = exp;
        // There are 17 level thresholds, 100 + 50 * i for i from 0 to 16: 100, 150 and so on up to
        // 900.
        u.level_up_exp = Enumerable.Range(0, 17).Select(i => 100f + 50 * i).ToArray();
        u.exp_spread_radius = 40;
        // Uses the same 768 mask as the skills, covering layers 8 and 9.
        u.exp_spread_mask = 1 << 8 | 1 << 9;
        u.max_hp_per_level = 20;
        u.atk_per_level = 2;
        u.attack_duration_per_level = 1.05f;
        u.level_up_particle = level_up;
        u.gold_text_prefab = gold;
        return u;
    }

    /// <summary>The trigger child that finds enemies, on layer 2 so rays pass it.</summary>
    static void Range(GameObject unit, float size)
    {
        // The child sits at the unit's origin; its box is size wide and 10 tall, spanning y 0 to
        // 10.
        var range = Obj("range", unit.transform.position, unit);
        range.layer = 2;
        // The list is created here so the prefab carries one; the Object stub's Instantiate copies
        // lists, so each clone gets its own.
        range.AddComponent<detect_range>().detected_enemies = new List<GameObject>();
        Box(range, new Vector3(size, 10, size)).isTrigger = true;
    }

    static void Minion(string name, string team)
    {
        var go = Prefab(name);
        // The arguments in order are layer 9, size 2, hp 100, atk 10, attack range 10, money 20
        // and exp 30.
        var u = Unit<battle_unit>(go, team, 9, 2, 100, 10, 10, 20, 30);
        u.speed = 10;
        u.attack_bullet = minion_bullet;
        go.AddComponent<minion>();
        go.AddComponent<NavMeshAgent>();
        go.AddComponent<Animator>();
        go.AddComponent<Rigidbody>();
        // The detection box is 30 wide, against an attack range of 10.
        Range(go, 30);
    }

    /// <summary>Nexus, spawn points and towers top, mid, bot; side -1 is the blue base's end.</summary>
    static nexus Team(string team, int side)
    {
        // The nexus is placed at z 150 * side: -150 for blue and 150 for red.
        var go = Obj(team + "_nexus", new Vector3(0, 0, 150 * side));
        // The returned battle_unit is not kept. A nexus component is added beside it on the same
        // object, with atk and range 0.
        Unit<battle_unit>(go, team, 9, 10, 1500, 0, 0, 300, 200);
        var n = go.AddComponent<nexus>();
        n.minion_spawn_duration = 30;
        n.minion_per_wave = 3;
        // Creates three spawn points at x -10, 0 and 10, placed 135 from the centre on the team's
        // side (z -135 for blue). They are root objects, not children of the nexus, and all share
        // the name team_spawn.
        n.minion_spawn_point = new[] { -10, 0, 10 }.Select(x => Obj(team + "_spawn", new Vector3(x, 0, (150 - 15) * side))).ToArray();
        // Places towers at x -120, 0 and 120 and z 60 * side, with names like blue_top_tower,
        // which are the names Lanes looks up.
        foreach(var (lane, x) in new[] { ("top", -120), ("mid", 0), ("bot", 120) }) {
            var tw = Obj(team + "_" + lane + "_tower", new Vector3(x, 0, 60 * side));
            var t = Unit<tower>(tw, team, 9, 6, 600, 30, 25, 150, 100);
            // Overrides the attack_duration of 1 that Unit set.
            t.attack_duration = 1.5f;
            t.tower_bullet = tower_bullet;
            Range(tw, 50);
        }
        return n;
    }

    /// <summary>Lanes top [corner, enemy top tower, enemy nexus], mid [enemy mid tower, enemy nexus], bot [corner, enemy bot tower, enemy nexus].</summary>
    static void Lanes(nexus own, nexus enemy, int side)
    {
        // enemy.tag is the enemy team's name, so this finds names such as red_mid_tower built by
        // Team.
        GameObject Tower(string lane) => Player.Find(enemy.tag + "_" + lane + "_tower");
        // Each call makes a new corner 140 from the centre on the team's own side, so each team
        // gets two; blue's are at (-120, 0, -140) and (120, 0, -140).
        GameObject Corner(int x) {
            var c = Obj(own.tag + "_corner", new Vector3(x, 0, 140 * side));
            c.AddComponent<corner>();
            return c;
        }
        own.minion_target_objects_top = new[] { Corner(-120), Tower("top"), enemy.gameObject };
        own.minion_target_objects_mid = new[] { Tower("mid"), enemy.gameObject };
        own.minion_target_objects_bot = new[] { Corner(120), Tower("bot"), enemy.gameObject };
    }

    static AnnieTibber Champion()
    {
        // Annie starts on the blue side, 30 in front of the blue nexus at z -150.
        var go = Obj("Annie", new Vector3(20, 0, -120));
        // The arguments are team blue, layer 8, size 4, hp 600, atk 25, range 15, money 300 and
        // exp 100.
        var annie = Unit<AnnieTibber>(go, "blue", 8, 4, 600, 25, 15, 300, 100);
        annie.max_mp = annie.current_mp = 300;
        annie.ap = 50;
        annie.ap_per_level = 5;
        annie.speed = 20;
        annie.money_per_second = 2;
        annie.attack_bullet = minion_bullet;
        // These calls fetch, by name, the prefabs built earlier in Build.
        annie.indicator = Player.Find("indicator");
        annie.Q_skill = Player.Find("Q_skill");
        annie.W_skill = Player.Find("W_skill");
        go.AddComponent<NavMeshAgent>();
        go.AddComponent<Animator>();

        // The HUD's direct children must be named hp, mp, stats, level, items, Q and W, because
        // AnnieTibber.Start finds them with FindChild, which looks only at direct children.
        var hud = Obj("Champion_Info", new Vector3(0, 0, 0));
        annie.Champion_Info = hud;
        foreach(var bar in new[] { "hp", "mp" }) {
            // Each bar is an Image object named hp or mp with a Text child.
            Ui<Text>("Text", Ui<Image>(bar, hud).gameObject);
        }
        var stats = Obj("stats", hud.transform.position, hud);
        foreach(var stat in new[] { "attack_damage", "atk_speed", "ability_power", "mov_speed" }) {
            Ui<Text>(stat, stats);
        }
        var level = Obj("level", hud.transform.position, hud);
        Ui<Image>("fill", Ui<Image>("exp_border", level).gameObject);
        // level nests a second object, also named level, that holds the num text.
        Ui<Text>("num", Obj("level", hud.transform.position, level));
        var items = Obj("items", hud.transform.position, hud);
        // Creates six slots; AnnieTibber.Start sets the inventory capacity to this child count.
        for(int i = 0; i < 6; i++) {
            Ui<Image>("item" + i, items);
        }
        foreach(var skill in new[] { "Q", "W" }) {
            var icon = Ui<Image>(skill, hud).gameObject;
            // Cooldown overlays start empty.
            Ui<Image>("cooldown", icon).fillAmount = 0;
            Ui<Text>("Text", icon);
        }
        return annie;
    }

    static void Cameras(GameObject annie)
    {
        // The main view sits 60 up and 164 behind the centre, tilted 54 degrees down toward the
        // field.
        var main = Obj("Main Camera", new Vector3(0, 60, -164));
        main.tag = "MainCamera";
        main.transform.eulerAngles = new Vector3(54, 0, 0);
        main.AddComponent<Camera>();
        main.AddComponent<player_vision>().player = annie;
        var top = Obj("Top Camera", new Vector3(0, 400, 0));
        // Both cameras carry the MainCamera tag. The top one, 400 above the centre and looking
        // straight down, starts inactive.
        top.tag = "MainCamera";
        top.transform.eulerAngles = new Vector3(90, 0, 0);
        top.AddComponent<Camera>();
        top.SetActive(false);
        var go = Obj("CameraSwitch", new Vector3(0, 0, 0));
        var sw = go.AddComponent<CameraSwitch>();
        sw.objects = new[] { main, top };
        sw.text = Ui<Text>("Text", go);
        // Click adds a Button, so the switch object itself acts as the button.
        Click(go, sw.NextCamera);
    }

    static void Shop(AnnieTibber annie)
    {
        var ui = Obj("UI", new Vector3(0, 0, 0));
        var shop = Obj("Shop", ui.transform.position, ui);
        // The shop starts hidden, with alpha 0 and no raycast blocking. Program's Press therefore
        // refuses its buttons until the group, which UI_controller receives, is changed.
        var group = shop.AddComponent<CanvasGroup>();
        group.alpha = 0;
        group.interactable = group.blocksRaycasts = false;
        ui.AddComponent<UI_controller>().shop = group;

        var detail = Obj("ItemDetail", shop.transform.position, shop);
        // The detail panel starts transparent; only its alpha is set.
        detail.AddComponent<CanvasGroup>().alpha = 0;
        Ui<Image>("icon", detail);
        foreach(var field in new[] { "name", "cost", "adds" }) {
            Ui<Text>(field, detail);
        }
        Item(shop, detail, annie, "Sword", 150, i => { i.add_atk = 15; i.add_speed = 2; });
        Item(shop, detail, annie, "Dagger", 200, i => i.add_atk_speed = 0.2f);
        Item(shop, detail, annie, "Amulet", 100, i => { i.add_hp = 100; i.add_mp = 100; i.add_ap = 20; });

        var sell = Obj("Sell", shop.transform.position, shop).AddComponent<UI_sellbutton>();
        sell.champion = annie;
        Click(sell.gameObject, sell.Onclick);
        var current = Obj("CurrentItems", shop.transform.position, shop);
        annie.shop_current_items = current;
        for(int i = 0; i < 6; i++) {
            // Each pass makes its own copy; otherwise the lambda would capture the single loop
            // variable and every slot would pass 6.
            int slot = i;
            Click(Ui<Image>("slot" + i, current).gameObject, () => sell.set_selected_item(slot));
        }
    }

    static void Item(GameObject shop, GameObject detail, AnnieTibber annie, string name, int cost, System.Action<item_class> adds)
    {
        // Item objects are children of the shop, so Press treats them as hidden whenever the shop
        // is.
        var go = Obj("item_" + name, shop.transform.position, shop);
        go.AddComponent<Image>();
        Ui<Text>("Text", go);
        var item = go.AddComponent<item_class>();
        item.item_name = name;
        item.cost = cost;
        item.icon = new Sprite(name);
        item.item_detail = detail;
        adds(item);
        // Two listeners share one Button, so a click first shows the detail and then buys.
        Click(go, item.ShowDetail);
        Click(go, () => annie.buyItem(item));
    }

    static void Menu()
    {
        var menu = Obj("Menu", new Vector3(0, 0, 0));
        var loader = menu.AddComponent<SceneAndURLLoader>();
        Obj("PauseMenu", menu.transform.position, menu).AddComponent<PauseMenu>();
        // Restart reloads the Arena scene through the SceneAndURLLoader on the menu root.
        Click(Obj("Restart", menu.transform.position, menu), () => loader.SceneLoad("Arena"));
        Click(Obj("Link", menu.transform.position, menu), () => loader.LoadURL("https://example.com/arena"));
        Obj("Reset", menu.transform.position, menu).AddComponent<LevelReset>();
        // The target placer is a root object, outside the menu.
        Obj("Target", new Vector3(0, 0, 0)).AddComponent<PlaceTargetWithMouse>();
    }
}
