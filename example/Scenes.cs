// The engine's part that the scene files would play: the two scenes built in code with every object,
// tag, component and field that the scripts look up. Styles and textures are blank placeholders
// named after their fields; the layout is on the 1280x800 canvas. No game rule lives here.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Scenes
{
	/// <summary>
	/// Registers the two builders with Host under the names "main_menu" and "1". Only the level
	/// builder makes the Player, the enemy_spawner and the tagged spawn points that the tests look
	/// up.
	/// </summary>
	public static void Register()
	{
		Host.Register("main_menu", main_menu_scene);
		Host.Register("1", level_scene);
	}

	static void main_menu_scene()
	{
		camera();
		var g = new GameObject("menu");
		// The level scene uses the same store layout, so the store's buttons sit at the same rects
		// in both scenes.
		store_layout(g.AddComponent<store>());
		var menu = g.AddComponent<main_menu>();
		// fill overwrites every single GUIStyle and Texture2D field but leaves arrays alone. That
		// is why hot_games_btn and mission_selection_btn are built by hand below, and why any
		// single style meant to stay must be set after this call.
		fill(menu);
		menu.title_R = new Rect(340, 40, 600, 200);
		menu.play_btnR = new Rect(540, 300, 200, 200);
		menu.privacy_btnR = new Rect(40, 680, 200, 80);
		menu.rate_us_btnR = new Rect(290, 680, 200, 80);
		menu.share_btnR = new Rect(540, 680, 200, 80);
		menu.more_games_btnR = new Rect(790, 680, 200, 80);
		menu.store_btnR = new Rect(1040, 680, 200, 80);
		menu.settings_btnR = new Rect(1040, 40, 100, 100);
		menu.close_btnR = new Rect(1160, 40, 80, 80);

		menu.quit_bgR = new Rect(240, 100, 800, 600);
		menu.hot_games_btn = styles("hot_game", 3);
		menu.hot_games_btnR = new[] { new Rect(300, 250, 200, 200), new Rect(540, 250, 200, 200), new Rect(780, 250, 200, 200) };
		menu.yes_btnR = new Rect(300, 560, 160, 80);
		menu.quit_more_games_btnR = new Rect(480, 560, 160, 80);
		menu.quit_rate_us_btnR = new Rect(660, 560, 160, 80);
		menu.no_btnR = new Rect(840, 560, 160, 80);

		menu.settings_bgR = new Rect(340, 150, 600, 500);
		menu.soundR = new Rect(440, 300, 150, 150);
		menu.music_btnR = new Rect(690, 300, 150, 150);
		menu.settings_backR = new Rect(40, 680, 160, 80);

		menu.mission_selection_btn = styles("mission", 3);
		menu.mission_selection_btnR = new[] { new Rect(140, 250, 300, 300), new Rect(490, 250, 300, 300), new Rect(840, 250, 300, 300) };
		// The level grid that follows puts index i in column (i + 4) % 5 and row (i - 1) / 5. For
		// example i = 1 gives (190, 200), i = 5 gives (990, 200), i = 6 gives (190, 450) and i =
		// 10 gives (990, 450).
		menu.back_btnR = new Rect(40, 680, 160, 80);
		// Level buttons use indices 1 to 10, in two rows of five.
		menu.level_btnR = Enumerable.Range(0, 11).Select(i => new Rect(190 + (i + 4) % 5 * 200, 200 + (i - 1) / 5 * 250, 150, 150)).ToArray();

		var more = new GameObject("moreGames");
		var panel = more.AddComponent<Zalrotro.MoreGamesPanel>();
		fill(panel);
		// The panel keeps a reference back to the menu, and the menu reaches the panel's object
		// through moreGames.
		panel.menu = menu;
		panel.panelR = new Rect(140, 100, 1000, 600);
		panel.close_btnR = new Rect(1080, 100, 60, 60);
		// The panel starts inactive, so it is not shown until something activates it.
		more.SetActive(false);
		menu.moreGames = more;
	}

	static void level_scene()
	{
		camera();
		// Stands at (0, 1, 0), the point the tests use as player_pos for aiming shots and checking
		// that a heli faces the player.
		var player = new GameObject("Player") { tag = "Player" };
		player.transform.position = new Vector3(0, 1, 0);
		player.AddComponent<GameManager>();

		// store and InGameGUI share this one object tagged "ingamegui", so the in-game store and
		// the HUD live together.
		var gui = new GameObject("gui") { tag = "ingamegui" };
		store_layout(gui.AddComponent<store>());
		hud(gui.AddComponent<InGameGUI>());
		// A child of the Player, made after the HUD so that its Start reads the rockets that the HUD's Start sets.
		var launcher = new GameObject("rocket_launcher");
		launcher.transform.parent = player.transform;
		launcher.AddComponent<rocket_launcher>().rocket_damage = 150;
		new GameObject("air_strike_controller") { tag = "air_strike_controller" }.AddComponent<store_item_controller>();

		// Destination spot i is at x = -35 + 10 * i, z = 40, so spot 0 is at x = -35 and spot 7 at
		// x = 35. Soldier starts lie on the same x values at z = 120, and paratrooper starts lie
		// 60 units above each spot.
		new GameObject("dest_pos") { tag = "dest_pos" }.AddComponent<dest_positions>().dest_pos = points("spot", 8, i => new Vector3(-35 + 10 * i, 0, 40));
		new GameObject("env") { tag = "env" }.AddComponent<array_start_pos>().array_enemy_pos = points("start", 8, i => new Vector3(-35 + 10 * i, 0, 120));
		// Each trans call makes a holder whose name and tag are both the given string.
		trans("para_trooper_start", 8, i => new Vector3(-35 + 10 * i, 60, 40));
		trans("heli_spawn_pos", 2, i => new Vector3(-100 + 200 * i, 40, 200));
		trans("heli_dest_pos", 2, i => new Vector3(-20 + 40 * i, 30, 80));
		trans("humvee_spawn_pos", 2, i => new Vector3(-60 + 120 * i, 0, 200));
		trans("humvee_dest_pos", 2, i => new Vector3(-15 + 30 * i, 0, 60));
		// Target1 and Target2 stand at x = -40 and x = 40. The tests expect a soldier at spot 1 to
		// move near Target1 and one at spot 6 near Target2.
		point("Target1", new Vector3(-40, 0, 60), null);
		point("Target2", new Vector3(40, 0, 60), null);

		// Bullets move at speed 80 and deal 2 damage; rockets move at 40 and deal 10. The 2 is why
		// a bullet landing near the player drops health from 100 to 98 in the tests.
		var bullet = projectile("enemy_bullet", 80, 2);
		var rocket = projectile("enemy_rocket", 40, 10);
		// One blood prefab and one explosion prefab are shared by every soldier and vehicle.
		var blood = prefab(new GameObject("blood"));
		var explosion = prefab(new GameObject("explosion"));

		var spawner = new GameObject("enemy_spawner").AddComponent<enemy_spawner>();
		// Three missions of ten levels; index 0 is not read.
		spawner.number_of_waves = table(l => l == 0 ? 0 : 1 + l / 5);
		// Every table has 31 entries, covering levels 0 to 30, and uses integer division. Level 4
		// gets 1 wave, 10 maximum waves, 1 heli and 1 humvee. Level 12 gets 3 waves, 12 maximum, 3
		// helis and 4 humvees.
		spawner.max_number_of_waves = table(l => 10 + l / 5);
		spawner.number_of_helis = table(l => l / 4);
		spawner.number_of_humvees = table(l => l / 3);
		// The two soldier kinds differ only in is_para_trooper and in the parachute child.
		spawner.enemy_soldier_prefab = soldier("soldier", false, bullet, blood, explosion);
		spawner.para_trooper_prefab = soldier("para_trooper", true, bullet, blood, explosion);

		var heli = new GameObject("heli");
		var heli_script = heli.AddComponent<heli_controller>();
		heli_script.air_strike_explosion = explosion;
		// The heli's gun can fire rockets and has min_distance 0. Only the heli keeps its gun in a
		// field; the humvee's gun, built below without rockets and with min_distance 80, is
		// reachable only as a child object.
		heli_script.weapon = weapon(heli, true, 0, bullet, rocket);
		spawner.heli_prefab = prefab(heli);

		var humvee = new GameObject("humvee");
		humvee.AddComponent<humvee_controller>().air_strike_explosion = explosion;
		humvee.AddComponent<NavMeshAgent>().speed = 10;
		weapon(humvee, false, 80, bullet, rocket);
		spawner.humvee_prefab = prefab(humvee);
	}

	/// <summary>A player's bullet, tagged "Bullet" with a Damage, reaches the nth live soldier: the
	/// physics' trigger.</summary>
	public static bool Hit(int n, int damage)
	{
		// n indexes live("soldier"), the same list that World numbers. An n out of range returns
		// false before any object is created.
		var soldiers = live("soldier");
		if (n < 0 || n >= soldiers.Length) return false;
		// The bullet exists only for this call: it is tagged, given Damage and a collider, handed
		// to Host.Trigger with the soldier, then destroyed.
		var bullet = new GameObject("player_bullet") { tag = "Bullet" };
		bullet.AddComponent<Damage>().Damage = damage;
		Host.Trigger(soldiers[n], bullet.AddComponent<BoxCollider>());
		Object.Destroy(bullet);
		return true;
	}

	/// <summary>The player aims at the nth live soldier, heli or humvee and fires the rocket launcher.</summary>
	public static bool Fire(string kind, int n)
	{
		// An unknown kind makes live throw FormatException before any launcher is looked up. The
		// method returns false when n is out of range or no rocket_launcher exists, and only the
		// first launcher found fires.
		var targets = live(kind);
		var launcher = Object.FindObjectsOfType<rocket_launcher>().FirstOrDefault();
		if (n < 0 || n >= targets.Length || launcher == null) return false;
		launcher.fire(targets[n]);
		return true;
	}

	/// <summary>
	/// Soldiers are found by tag and counted only while their BoxCollider is enabled. soldier() is
	/// the only code here that sets that tag, and it always adds a collider. Helis and humvees are
	/// found by their controller type.
	/// </summary>
	static GameObject[] live(string kind) => kind switch
	{
		// A dead soldier keeps its tag until it is removed; its collider is off.
		"soldier" => GameObject.FindGameObjectsWithTag("enemy_soldier").Where(g => g.GetComponent<BoxCollider>().enabled).ToArray(),
		"heli" => Object.FindObjectsOfType<heli_controller>().Select(h => h.gameObject).ToArray(),
		"humvee" => Object.FindObjectsOfType<humvee_controller>().Select(h => h.gameObject).ToArray(),
		_ => throw new FormatException(),
	};

	/// <summary>
	/// Lists each kind as index:position, using the same indices that Hit and Fire accept.
	/// </summary>
	public static string World() =>
		"world: soldiers " + numbered("soldier") + " | helis " + numbered("heli") + " | humvees " + numbered("humvee");

	static string numbered(string kind) => string.Join(" ", live(kind).Select((g, i) => i + ":" + g.transform.position));

	/// <summary>
	/// Each scene gets its own tagged camera carrying the music AudioSource and GameManager1 with
	/// the click clip.
	/// </summary>
	static void camera()
	{
		var cam = new GameObject("Main Camera") { tag = "MainCamera" };
		cam.AddComponent<Camera>();
		cam.AddComponent<AudioSource>().clip = new AudioClip { name = "music" };
		cam.AddComponent<GameManager1>().click_sound = new AudioClip { name = "click" };
	}

	static void store_layout(store shop)
	{
		fill(shop);
		shop.coins_labelR = new Rect(1000, 40, 200, 60);
		// Prices follow the same index order as item_labelR and buy_btnR, whose columns sit at x =
		// 190, 540 and 890.
		shop.item_price = new[] { 100, 50, 30 };
		shop.item_labelR = new[] { new Rect(190, 300, 200, 60), new Rect(540, 300, 200, 60), new Rect(890, 300, 200, 60) };
		shop.buy_btnR = new[] { new Rect(190, 500, 200, 80), new Rect(540, 500, 200, 80), new Rect(890, 500, 200, 80) };
		shop.back_btnR = new Rect(40, 680, 160, 80);
		shop.play_btnR = new Rect(1080, 680, 160, 80);
	}

	static void hud(InGameGUI hud)
	{
		// fill runs first so the placeholder styles exist; every rect is then set by hand.
		fill(hud);
		hud.pause_btnR = new Rect(1180, 20, 80, 80);
		hud.ingame_trayR = new Rect(20, 20, 400, 100);
		hud.health_labelR = new Rect(40, 40, 100, 50);
		hud.missile_labelR = new Rect(200, 40, 100, 50);
		hud.shield_textureR = new Rect(40, 120, 60, 60);
		hud.shield_labelR = new Rect(110, 130, 100, 40);
		hud.medic_pack_btnR = new Rect(1160, 340, 100, 100);
		hud.medic_pack_lebelR = new Rect(1160, 440, 100, 40);
		hud.air_strike_btnR = new Rect(1160, 500, 100, 100);
		hud.air_strike_labelR = new Rect(1160, 600, 100, 40);

		hud.pause_bgR = new Rect(340, 150, 600, 500);
		hud.pause_textR = new Rect(440, 180, 400, 100);
		hud.resume_btnR = new Rect(540, 320, 200, 80);
		hud.restart_btnR = new Rect(540, 420, 200, 80);
		hud.home_btnR = new Rect(540, 520, 200, 80);

		hud.gift_bgR = new Rect(1000, 20, 260, 160);
		hud.video_btnR = new Rect(1040, 100, 180, 60);
		hud.close_btnR = new Rect(1220, 20, 40, 40);
		hud.congradulation_bgR = new Rect(340, 150, 600, 500);
		hud.back_btnR = new Rect(540, 540, 200, 80);
		// The won and lost backgrounds share one Rect instance, as do ok_btnR and go_to_store_btnR
		// below.
		hud.game_won_bgR = hud.game_lost_bgR = new Rect(240, 100, 800, 600);
		// The win labels sit in rows at y = 220, 290, 360 and 430, and the final buttons at x =
		// 340, 560 and 780. The tests read the coin total from win_label_R[3] and use
		// final_buttonsR[2] to go to the next level.
		hud.win_label_R = Enumerable.Range(0, 4).Select(i => new Rect(440, 220 + 70 * i, 400, 60)).ToArray();
		hud.final_buttonsR = Enumerable.Range(0, 3).Select(i => new Rect(340 + 220 * i, 560, 160, 80)).ToArray();
		hud.failure_store_help = styles("failure_store_help", 4);
		hud.failure_store_helpR = new Rect(440, 250, 400, 200);
		hud.failure_text_labelR = new Rect(440, 460, 400, 80);
		hud.failure_home_btnR = new Rect(340, 580, 160, 80);
		hud.failure_restart_btnR = new Rect(780, 580, 160, 80);
		// The six reward textures, reward_0 to reward_5, are built by hand because fill skips
		// arrays. Tests detect them as "texture reward_n".
		hud.rewards_bg = Enumerable.Range(0, 6).Select(i => tex("reward_" + i)).ToArray();
		hud.rewards_bgR = new Rect(340, 150, 600, 500);
		hud.ok_btnR = hud.go_to_store_btnR = new Rect(540, 540, 200, 80);
		hud.rewards_close_btnR = new Rect(880, 160, 50, 50);
	}

	static GameObject soldier(string name, bool para, GameObject bullet, GameObject blood, GameObject explosion)
	{
		// Paratroopers also carry the enemy_soldier tag, so live and the tests count them as
		// soldiers.
		var g = new GameObject(name) { tag = "enemy_soldier" };
		var e = g.AddComponent<enemy_controller>();
		g.AddComponent<Animator>();
		g.AddComponent<NavMeshAgent>();
		g.AddComponent<AudioSource>();
		g.AddComponent<Rigidbody>().isKinematic = true;
		g.AddComponent<BoxCollider>();
		e.is_para_trooper = para;
		e.bullet_prefab = bullet;
		e.blood_prefab = blood;
		e.air_strike_explosion = explosion;
		e.Fire_Sound = new AudioClip { name = "rifle" };
		// point assigns the parent and then the world position. Because the soldier is still at
		// the origin here, these vectors also equal its local offsets.
		e.bullet_fire_pos = point("fire_pos", new Vector3(0, 1.5f, 0.5f), g.transform);
		e.blood_ins_pos = point("blood_pos", new Vector3(0, 1.5f, 0), g.transform);
		// Only paratroopers get a parachute child, which is stored as a GameObject in parashoot.
		if (para) e.parashoot = point("parachute", new Vector3(0, 3, 0), g.transform).gameObject;
		return prefab(g);
	}

	/// <summary>
	/// Creates the gun as a child named after the vehicle plus "_gun". Both vehicles get fire_rate
	/// 0.25, and the gun's muzzle sits 2 units ahead.
	/// </summary>
	static GameObject weapon(GameObject vehicle, bool rockets, float min_distance, GameObject bullet, GameObject rocket)
	{
		var g = new GameObject(vehicle.name + "_gun");
		g.transform.parent = vehicle.transform;
		var w = g.AddComponent<enemy_weapon_controller>();
		w.has_rocket = rockets;
		w.min_distance = min_distance;
		w.fire_rate = 0.25f;
		w.bullet_prefab = bullet;
		w.rocket_prefab = rocket;
		w.bullet_pos = point("muzzle", new Vector3(0, 0, 2), g.transform);
		return g;
	}

	static GameObject projectile(string name, float speed, int damage)
	{
		var g = new GameObject(name);
		var mover = g.AddComponent<enemy_bullet_mover>();
		mover.speed = speed;
		mover.damage = damage;
		return prefab(g);
	}

	/// <summary>
	/// Hands g to Host.Prefab and returns the same object, so builders can register and assign in
	/// one expression.
	/// </summary>
	static GameObject prefab(GameObject g)
	{
		Host.Prefab(g);
		return g;
	}

	static int[] table(Func<int, int> per_level) => Enumerable.Range(0, 31).Select(per_level).ToArray();

	static Transform point(string name, Vector3 position, Transform parent)
	{
		var t = new GameObject(name).transform;
		t.parent = parent;
		t.position = position;
		return t;
	}

	/// <summary>
	/// The points are named name0, name1 and so on, and have no parent.
	/// </summary>
	static Transform[] points(string name, int n, Func<int, Vector3> at) => Enumerable.Range(0, n).Select(i => point(name + i, at(i), null)).ToArray();

	/// <summary>
	/// Tests find the holder by tag and read its points from trasn.
	/// </summary>
	static void trans(string tag, int n, Func<int, Vector3> at) =>
		new GameObject(tag) { tag = tag }.AddComponent<class_of_trans>().trasn = points(tag, n, at);

	static Texture2D tex(string name) => new Texture2D { name = name };

	/// <summary>A style whose normal, active and focused looks are placeholders named after it.</summary>
	static GUIStyle style(string name) => new GUIStyle
	{
		name = name,
		normal = { background = tex(name) },
		active = { background = tex(name + "_active") },
		focused = { background = tex(name + "_focused") },
	};

	/// <summary>
	/// The styles are named name0 to name(n-1), each with its own normal, active and focused
	/// textures.
	/// </summary>
	static GUIStyle[] styles(string name, int n) => Enumerable.Range(0, n).Select(i => style(name + i)).ToArray();

	/// <summary>Gives each unset style, texture and skin field a placeholder named after the field.</summary>
	static void fill(MonoBehaviour script)
	{
		// DeclaredOnly skips public fields inherited from base classes. Each GUISkin field
		// receives a new skin with 18 custom styles, custom0 to custom17.
		foreach (var f in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
		{
			if (f.FieldType == typeof(GUIStyle)) f.SetValue(script, style(f.Name));
			if (f.FieldType == typeof(Texture2D)) f.SetValue(script, tex(f.Name));
			if (f.FieldType == typeof(GUISkin)) f.SetValue(script, new GUISkin { customStyles = styles("custom", 18) });
		}
	}
}
