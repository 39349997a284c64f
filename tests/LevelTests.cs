/*
 * Drives the level scene under xUnit and checks spawning, enemy behaviour, damage, HUD controls,
 * end-of-level payouts and saved progress. Each test first calls Game.Level with a level number,
 * optionally a second number that the shield label then shows (30 in the HUD test), and named
 * values such as saved_missiles that are later read back from PlayerPrefs. Time then advances by
 * seconds with Host.Run or by single frames with Host.Frame. Results are read from static
 * GameManager counters, PlayerPrefs, HUD label text and what Game.Shows reports as drawn, so every
 * test must begin with Game.Level.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class LevelTests
{
	static InGameGUI hud => Game.Hud;
	static readonly Vector3 player_pos = new Vector3(0, 1, 0);

	/// <summary>
	/// Reads the spawn transforms from the tag-named holder that Scenes.trans builds.
	/// </summary>
	static Transform[] points(string tag) => GameObject.FindGameObjectWithTag(tag).GetComponent<class_of_trans>().trasn;
	/// <summary>
	/// Inverts x = -35 + 10 * i, so x = -15 gives spot 2. Rounding absorbs small drift.
	/// </summary>
	static int spot(GameObject soldier) => (int)Math.Round((soldier.transform.position.x + 35) / 10);

	[Fact]
	public void Waves_send_soldiers_at_the_start_points_in_turn_then_the_vehicles()
	{
		// The expected five rockets are written as 1 + 1 + 1 + 2, and the 2 matches the saved
		// missiles passed in.
		Game.Level(4, 1000, ("saved_missiles", 2));
		Assert.Equal(1 + 1 + 1 + 2, enemy_spawner.max_rockets);
		Assert.Equal(enemy_spawner.max_rockets, hud.total_level_rockets);
		Host.Run(0.5f);
		var soldiers = Game.Soldiers();
		Assert.InRange(soldiers.Length, 6, 9);
		// Each soldier's spot is the previous one's plus one, modulo 8, so spawning wraps from
		// spot 7 back to 0.
		for (int i = 1; i < soldiers.Length; i++)
			Assert.Equal((spot(soldiers[i - 1]) + 1) % 8, spot(soldiers[i]));
		Assert.Single(Object.FindObjectsOfType<heli_controller>());
		Assert.Single(Object.FindObjectsOfType<humvee_controller>());
		Assert.True(GameManager.waves_completed);
	}

	[Fact]
	public void Each_finished_wave_adds_a_heli_and_a_humvee_and_the_last_wave_the_rest()
	{
		// At level 12 the tables give 3 waves, 3 helis and 4 humvees. Each cleared wave adds one
		// of each vehicle after 4.5 s, and the last wave brings the remaining 1 heli and 2
		// humvees.
		Game.Level(12);
		int[] vehicles() => new[] { Object.FindObjectsOfType<heli_controller>().Length, Object.FindObjectsOfType<humvee_controller>().Length };
		Host.Run(0.5f);
		Assert.Equal(new[] { 1, 1 }, vehicles());
		Game.KillSoldiers();
		Host.Run(4.5f);
		Assert.Equal(new[] { 2, 2 }, vehicles());
		Assert.False(GameManager.waves_completed);
		Game.KillSoldiers();
		Host.Run(4.5f);
		Assert.Equal(new[] { 3, 4 }, vehicles());
		Assert.True(GameManager.waves_completed);
	}

	[Fact]
	public void Max_rockets_fall_back_to_3_when_the_tables_are_short()
	{
		// The second spawner copies the real tables except the heli table, cut to 2 entries so
		// that level 2 falls outside it. The expected count is the fallback 3 plus the 1 saved
		// missile.
		Game.Level(2, 1000, ("saved_missiles", 1));
		var real = Game.Get<enemy_spawner>();
		var spawner = new GameObject("short tables").AddComponent<enemy_spawner>();
		spawner.number_of_waves = real.number_of_waves;
		spawner.max_number_of_waves = real.max_number_of_waves;
		spawner.number_of_humvees = real.number_of_humvees;
		spawner.number_of_helis = new int[2];
		spawner.enemy_soldier_prefab = real.enemy_soldier_prefab;
		// One frame lets the new spawner start.
		Host.Frame();
		Assert.Equal(3 + 1, enemy_spawner.max_rockets);
		Assert.True(Game.Logged("problem is with the level number"));
		Host.Run(0.5f);
		Assert.True(spawner.waves_completed);
	}

	[Fact]
	public void Soldiers_walk_to_their_spot_fire_and_die_from_bullets()
	{
		Game.Level(1);
		Host.Run(8f);
		var soldiers = Game.Soldiers();
		Assert.Contains(soldiers, s => Math.Abs(s.transform.position.z - 40) <= 2);
		Assert.True(Game.Logged("PlayOneShot rifle"));
		// Two hits of 50 kill a soldier; after the first, nobody is counted yet.
		Assert.True(Scenes.Hit(0, 50));
		Assert.Equal(0, GameManager.soldier_killed);
		Assert.True(Scenes.Hit(0, 50));
		Assert.Equal(1, GameManager.soldier_killed);
		// After 4.1 s the dead soldier is gone from the live list.
		Host.Run(4.1f);
		Assert.Equal(soldiers.Length - 1, Game.Soldiers().Length);
		// Soldiers at spots 1 and 6 are left out because they leave their spot. Shots are counted
		// through each soldier's private bullet_count.
		var shooters = Game.Soldiers().Where(s => spot(s) is not (1 or 6)).Select(s => s.GetComponent<enemy_controller>()).ToArray();
		int shots() => shooters.Sum(e => Game.Private<int>(e, "bullet_count"));
		// No shots are counted while in Mode 1; the count must rise only after returning to Mode
		// 0.
		hud.Mode = 1;
		Host.Run(5f);
		hud.Mode = 0;
		int paused = shots();
		Host.Run(1f);
		Assert.True(shots() > paused);
	}

	[Fact]
	public void A_paratrooper_drops_to_its_spot_and_loses_its_chute()
	{
		Game.Level(1);
		// The paratrooper is placed and given spawn id 2 by hand, without the spawner.
		var para = (GameObject)Object.Instantiate(Game.Get<enemy_spawner>().para_trooper_prefab, points("para_trooper_start")[2].position, Quaternion.identity);
		para.SendMessage("my_spawn_id", 2);
		var chute = para.GetComponent<enemy_controller>().parashoot;
		Host.Run(3f);
		Assert.True(chute.activeSelf);
		Host.Run(4f);
		// It lands on spot 2 at x = -15.
		Assert.Equal(new Vector3(-15, 0.09f, 40), para.transform.position);
		Assert.False(chute.activeSelf);
	}

	[Fact]
	public void A_soldier_is_counted_once_whichever_path_kills_it()
	{
		Game.Level(1);
		Host.Run(0.5f);
		var s = Game.Soldiers();
		// Sends every kill message in turn; a soldier that is already dead must not be counted
		// again.
		void all_paths(GameObject soldier)
		{
			soldier.SendMessage("damage");
			soldier.SendMessage("explode", soldier.transform.position);
			soldier.SendMessage("die_with_air_strike");
		}
		Scenes.Hit(0, 60);
		Scenes.Hit(0, 60);
		all_paths(s[0]);
		Assert.Equal(1, GameManager.soldier_killed);
		// Four damage messages leave s[1] alive, and the fifth kills it.
		for (int i = 0; i < 4; i++) s[1].SendMessage("damage");
		Assert.Equal(1, GameManager.soldier_killed);
		s[1].SendMessage("damage");
		all_paths(s[1]);
		Assert.Equal(2, GameManager.soldier_killed);
		// An explosion 15.5 units away does not kill; the next one, 15 units away, does.
		s[2].SendMessage("explode", s[2].transform.position + new Vector3(0, 0, 15.5f));
		Assert.Equal(2, GameManager.soldier_killed);
		s[2].SendMessage("explode", s[2].transform.position + new Vector3(0, 0, 15f));
		all_paths(s[2]);
		s[3].SendMessage("die_with_air_strike");
		all_paths(s[3]);
		Assert.Equal(4, GameManager.soldier_killed);
	}

	[Fact]
	public void A_hit_over_80_explodes_the_other_soldiers_within_15_units()
	{
		Game.Level(1);
		Host.Run(0.5f);
		var soldiers = Game.Soldiers().ToList();
		// The chosen target has neighbours on both sides, 10 units away. Soldiers two spots away,
		// 20 units off, fall outside the 15-unit radius, which is why near must be smaller than
		// the other soldiers' count.
		var target = soldiers.First(s => soldiers.Any(o => spot(o) == spot(s) - 1) && soldiers.Any(o => spot(o) == spot(s) + 1));
		int near = soldiers.Count(s => s != target && Vector3.Distance(s.transform.position, target.transform.position) <= 15);
		Assert.True(near >= 2 && near < soldiers.Count - 1);
		// A hit of 80 is not over the threshold, so nobody dies. The next hit of 81 finishes the
		// target and kills everyone counted as near.
		Scenes.Hit(soldiers.IndexOf(target), 80);
		Assert.Equal(0, GameManager.soldier_killed);
		Scenes.Hit(soldiers.IndexOf(target), 81);
		Assert.Equal(1 + near, GameManager.soldier_killed);
	}

	[Fact]
	public void A_soldiers_spot_chooses_hiding_relocating_or_pausing()
	{
		Game.Level(1);
		Host.Run(0.5f);
		var soldiers = Game.Soldiers();
		// The spot decides the behaviour: spots 0, 4 and 7 hide; spots 1 and 6 go to Target1 or
		// Target2 and come back; spots 2, 3 and 5 pause on the spot without stand-firing and never
		// hide.
		var hider = soldiers.First(s => spot(s) is 0 or 4 or 7);
		var runner = soldiers.First(s => spot(s) is 1 or 6);
		var pauser = soldiers.First(s => spot(s) is 2 or 3 or 5);
		var hide_point = GameObject.Find(spot(runner) == 1 ? "Target1" : "Target2").transform.position;
		var pause_spot = new Vector3(pauser.transform.position.x, 0, 40);
		var runner_spot = new Vector3(runner.transform.position.x, 0, 40);
		bool hid = false, relocated = false, returned = false, paused = false, pauser_hid = false;
		// State is sampled every frame so that a brief hide or visit is not missed.
		for (int i = 0; i < 35 * 60; i++)
		{
			Host.Frame();
			hid |= hider.GetComponent<Animator>().GetBool("CanHide");
			relocated |= Vector3.Distance(runner.transform.position, hide_point) < 2;
			returned |= relocated && Vector3.Distance(runner.transform.position, runner_spot) < 2;
			pauser_hid |= pauser.GetComponent<Animator>().GetBool("CanHide");
			paused |= Vector3.Distance(pauser.transform.position, pause_spot) < 2 && !pauser.GetComponent<Animator>().GetBool("canStandFire");
		}
		Assert.True(hid);
		Assert.True(relocated);
		Assert.True(returned);
		Assert.True(paused);
		Assert.False(pauser_hid);
		Assert.True(Vector3.Distance(hider.transform.position, new Vector3(hider.transform.position.x, 0, 40)) < 2);
	}

	[Fact]
	public void Helis_fly_to_their_point_turn_to_the_player_and_start_their_weapon()
	{
		Game.Level(4);
		Host.Run(0.5f);
		Game.KillSoldiers();
		var heli = Game.Get<heli_controller>();
		var gun = heli.weapon.GetComponent<enemy_weapon_controller>();
		Host.Run(5f);
		// After 5 s in flight the gun's private can_fire is still false. It must turn true only
		// once the heli is within 20 units of a destination and facing the player (dot product
		// above 0.95).
		Assert.False(Game.Private<bool>(gun, "can_fire"));
		Host.Run(25f);
		Assert.Contains(points("heli_dest_pos"), d => Vector3.Distance(d.position, heli.transform.position) < 20);
		Assert.True(Vector3.Dot((player_pos - heli.transform.position).normalized, heli.transform.forward) > 0.95f);
		Assert.True(Game.Private<bool>(gun, "can_fire"));
	}

	[Fact]
	public void Helis_and_humvees_are_destroyed_below_zero_health_and_counted_once()
	{
		Game.Level(4);
		Host.Run(0.5f);
		var heli = Game.Get<heli_controller>();
		// 100 damage leaves the heli alive and one more point destroys it. The false check relies
		// on UnityEngine.Object's bool conversion for destroyed objects, and a later explode must
		// not count it twice.
		heli.damage(50);
		heli.damage(50);
		Assert.True(heli);
		heli.damage(1);
		Assert.False(heli);
		heli.explode();
		Assert.Equal(1, GameManager.heli_destroyed);
		var humvee = Game.Get<humvee_controller>();
		// The humvee survives 100 damage. Repeated explode and damage calls still count it only
		// once.
		humvee.damage(100);
		Assert.True(humvee);
		humvee.explode();
		humvee.explode();
		humvee.damage(200);
		Assert.Equal(1, GameManager.humvee_destroyed);
		Assert.False(humvee);
	}

	[Fact]
	public void Enemy_weapons_fire_once_in_range_and_their_shots_hurt_the_player()
	{
		// Level 3 starts with zero shield, and its vehicle's gun has no rockets and a minimum
		// distance. For the first 5 s, health stays 100 and no bullet is in flight; after that the
		// player gets hurt.
		Game.Level(3, 0);
		Host.Run(0.5f);
		Game.KillSoldiers();
		Host.Run(5f);
		Assert.Equal("100", Game.Text(hud.health_labelR));
		Assert.Empty(Object.FindObjectsOfType<enemy_bullet_mover>());
		Host.Run(20f);
		Assert.NotEqual("100", Game.Text(hud.health_labelR));
	}

	[Fact]
	public void A_shot_hurts_only_within_2_units_of_the_player_and_stays_frozen_out_of_play()
	{
		Game.Level(1, 0);
		var prefab = Game.Get<enemy_spawner>().enemy_soldier_prefab.GetComponent<enemy_controller>().bullet_prefab;
		enemy_bullet_mover shoot(Vector3 target)
		{
			var b = ((GameObject)Object.Instantiate(prefab, new Vector3(0, 1, 40), Quaternion.identity)).GetComponent<enemy_bullet_mover>();
			b.target = target;
			return b;
		}
		// Both bullets start at (0, 1, 40), aimed 2 and 2.1 units beside the player. Only the
		// first costs 2 health, giving 98, and both bullets are removed.
		var hit = shoot(player_pos + new Vector3(2, 0, 0));
		var miss = shoot(player_pos + new Vector3(2.1f, 0, 0));
		hud.Mode = 1;
		Host.Run(1f);
		Assert.Equal(40, hit.transform.position.z);
		hud.Mode = 0;
		Host.Run(1f);
		Assert.False(hit);
		Assert.False(miss);
		Assert.Equal("98", Game.Text(hud.health_labelR));
	}

	[Fact]
	public void Humvees_spawn_at_the_spawn_points_in_turn_and_drive_to_their_point()
	{
		// Level 6 gives 2 humvees, which arrive after the first and second waves from spawn points
		// at different x values.
		Game.Level(6);
		Host.Run(0.5f);
		Game.KillSoldiers();
		Host.Run(4.5f);
		Game.KillSoldiers();
		var humvees = Object.FindObjectsOfType<humvee_controller>();
		Assert.Equal(2, humvees.Length);
		Assert.NotEqual(humvees[0].transform.position.x, humvees[1].transform.position.x);
		Host.Run(25f);
		// Each destination, at x = -15 and x = 15, must end up with a humvee within 0.1 units.
		foreach (var d in points("humvee_dest_pos"))
			Assert.Contains(humvees, h => Vector3.Distance(h.transform.position, d.position) < 0.1f);
	}

	[Fact]
	public void The_hud_shows_the_counts_and_pause_resumes_restarts_or_goes_home()
	{
		Game.Level(1, 30, ("air_strike_count", 2), ("medic_pack_count", 3));
		Host.Frame();
		Assert.Equal("100", Game.Text(hud.health_labelR));
		Assert.Equal("30", Game.Text(hud.shield_labelR));
		Assert.Equal("2", Game.Text(hud.air_strike_labelR));
		Assert.Equal("3", Game.Text(hud.medic_pack_lebelR));
		// The missile label starts at 1 here.
		Assert.Equal("1", Game.Text(hud.missile_labelR));
		Game.Click(hud.pause_btnR);
		Assert.Equal(0, Time.timeScale);
		// The pause background is detected through its placeholder texture named after the field.
		Assert.True(Game.Shows("texture pause_bg"));
		Game.Click(hud.resume_btnR);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(0, hud.Mode);
		Game.Click(hud.pause_btnR);
		// Restart reloads scene 1 and resets the time scale to 1; home then loads scene 0.
		Game.Click(hud.restart_btnR);
		Assert.Equal(1, Time.timeScale);
		Assert.True(Game.Logged("ReplayButton"));
		Assert.Equal(1, Application.loadedLevel);
		Game.Click(hud.pause_btnR);
		Game.Click(hud.home_btnR);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void Air_strike_and_medic_pack_spend_one_or_open_the_store_with_the_ingame_counts()
	{
		Game.Level(4, 0, ("air_strike_count", 1), ("medic_pack_count", 1), ("total_coins", 100));
		Host.Run(0.5f);
		int soldiers = Game.Soldiers().Length;
		// One air strike kills every soldier present plus the heli and the humvee, and uses up the
		// only strike.
		Game.Click(hud.air_strike_btnR);
		Assert.Equal(soldiers, GameManager.soldier_killed);
		Assert.Equal(1, GameManager.heli_destroyed);
		Assert.Equal(1, GameManager.humvee_destroyed);
		Assert.Equal("0", Game.Text(hud.air_strike_labelR));
		// With no shield, 30 damage shows 70, and the medic pack restores 100.
		Game.Player.damage(30);
		Host.Frame();
		Assert.Equal("70", Game.Text(hud.health_labelR));
		Game.Click(hud.medic_pack_btnR);
		Assert.Equal("100", Game.Text(hud.health_labelR));
		Assert.Equal(0, PlayerPrefs.GetInt("medic_pack_count"));

		var shop = Game.Get<store>();
		// With no strikes left the button opens the store instead, without its play button. Buying
		// item 0 with the 100 coins and going back shows 1 strike on the HUD.
		Game.Click(hud.air_strike_btnR);
		Assert.True(shop.is_store_selected);
		Assert.False(Game.Shows("play_btn"));
		Game.Click(shop.buy_btnR[0]);
		Assert.Equal("1", Game.Text(shop.item_labelR[0]));
		Game.Click(shop.back_btnR);
		Assert.Equal("1", Game.Text(hud.air_strike_labelR));
	}

	[Fact]
	public void The_level_ends_won_or_lost_with_its_scores_and_end_screens()
	{
		Game.Level(1, 1000, ("levels_unlocked", 1));
		Host.Run(0.5f);
		int soldiers = Game.Soldiers().Length;
		Game.KillSoldiers();
		Host.Run(4.2f);
		Assert.True(Game.Shows("texture game_won_bg"));
		// Each soldier is worth 5 coins, and winning level 1 raises levels_unlocked to 2.
		Assert.Equal((5 * soldiers).ToString(), Game.Text(hud.win_label_R[3]));
		Assert.Equal(5 * soldiers, PlayerPrefs.GetInt("total_coins"));
		Assert.Equal(2, PlayerPrefs.GetInt("levels_unlocked"));
		Host.Run(0.5f);
		Assert.True(Game.Logged("UpdateAnalytics(Level_Completed____1)"));
		// The third final button moves on to level 2, resets the kill count and returns to Mode 0.
		Game.Click(hud.final_buttonsR[2]);
		Assert.Equal(2, GameManager.level_no);
		Assert.Equal(0, GameManager.soldier_killed);
		Assert.Equal(0, hud.Mode);

		// The 1099 damage ends this level in a loss. The failure help area opens the store, and
		// its play button resumes the same level.
		Game.Player.damage(1099);
		Host.Frame();
		Assert.True(Game.Shows("texture game_lost_bg"));
		Game.Click(hud.failure_store_helpR);
		var shop = Game.Get<store>();
		Assert.True(shop.is_store_selected);
		Game.Click(shop.play_btnR);
		Assert.Equal(0, hud.Mode);
		Assert.Equal(2, GameManager.level_no);
	}

	[Fact]
	public void A_ready_video_offers_25_coins_on_the_end_screen_and_its_close_hides_it()
	{
		Game.Level(1);
		end(1, false);
		Host.Run(0.5f);
		Assert.False(Game.Shows("video_btn"));
		// Ready is static, so the finally block resets it and later tests are unaffected.
		UnityEngine.Advertisements.Advertisement.Ready = true;
		try
		{
			// With a video ready, a loss first shows the gift panel over the lost screen, and
			// closing it reveals that screen. On a win, the video button pays 25 coins and shows a
			// message, and back returns to the won screen.
			end(1, false);
			Host.Run(0.5f);
			Assert.False(Game.Shows("texture game_lost_bg"));
			Game.Click(hud.close_btnR);
			Assert.True(Game.Shows("texture game_lost_bg"));
			end(2, true);
			Host.Run(0.5f);
			Game.Click(hud.video_btnR);
			Assert.True(Game.Logged("Advertisement.Show"));
			Assert.Equal(25, PlayerPrefs.GetInt("total_coins"));
			Assert.True(Game.Shows("You have won 25 Coins"));
			Game.Click(hud.back_btnR);
			Assert.True(Game.Shows("texture game_won_bg"));
		}
		finally
		{
			UnityEngine.Advertisements.Advertisement.Ready = false;
		}
	}

	/// <summary>
	/// Reloads the given level and ends it directly, without playing it.
	/// </summary>
	static void end(int level, bool won)
	{
		Game.Reload(level);
		hud.game_is_ended(won);
	}

	[Fact]
	public void Coins_and_unlocks_are_saved_only_on_a_win_and_unlock_only_from_the_highest_level()
	{
		Game.Level(1, 1000, ("levels_unlocked", 4));
		void kills() { GameManager.soldier_killed = 2; GameManager.humvee_destroyed = 1; GameManager.heli_destroyed = 1; }
		Game.Reload(2);
		kills();
		hud.game_is_ended(true);
		hud.game_is_ended(true);
		// These counters are worth 2 * 5 + 10 + 15 = 35 coins. The second end call pays nothing
		// more, and level 2 is below the 4 unlocked, so nothing new unlocks.
		Assert.Equal(2 * 5 + 10 + 15, PlayerPrefs.GetInt("total_coins"));
		Assert.Equal(4, PlayerPrefs.GetInt("levels_unlocked"));
		Game.Reload(4);
		kills();
		// A loss saves neither coins nor unlocks; only the later win at level 4 unlocks level 5.
		hud.game_is_ended(false);
		Assert.Equal(35, PlayerPrefs.GetInt("total_coins"));
		Assert.Equal(4, PlayerPrefs.GetInt("levels_unlocked"));
		Game.Reload(4);
		hud.game_is_ended(true);
		Assert.Equal(5, PlayerPrefs.GetInt("levels_unlocked"));
	}

	[Fact]
	public void Milestone_rewards_come_only_in_order()
	{
		Game.Level(1);
		// Milestones at levels 3, 5, 7 and 8 pay only in that order. Ending a level out of turn,
		// such as 5 before 3 or 7 before 5, changes nothing, and after level 8 reward_value is 4.
		end(5, true);
		Assert.Equal(0, PlayerPrefs.GetInt("reward_value"));
		end(3, true);
		Assert.Equal(1, PlayerPrefs.GetInt("reward_value"));
		Assert.Equal(1000, PlayerPrefs.GetInt("total_coins"));
		Host.Frame();
		Assert.True(Game.Shows("texture reward_1"));
		end(7, true);
		Assert.Equal(1, PlayerPrefs.GetInt("reward_value"));
		end(5, true);
		Assert.Equal(1, PlayerPrefs.GetInt("armour_selected"));
		end(8, true);
		Assert.Equal(0, PlayerPrefs.GetInt("medic_pack_count"));
		end(7, true);
		Assert.Equal(1, PlayerPrefs.GetInt("air_strike_count"));
		Assert.Equal(0, PlayerPrefs.GetInt("armour_selected"));
		end(8, true);
		Assert.Equal(3, PlayerPrefs.GetInt("medic_pack_count"));
		Assert.Equal(4, PlayerPrefs.GetInt("reward_value"));
	}

	[Fact]
	public void The_failure_streak_counts_only_on_levels_10_to_15_and_pays_on_the_third_loss()
	{
		Game.Level(1, 1000, ("saved_missiles", 5));
		// Only losses at levels 10 to 15 count. A loss at 9 or 16 resets the streak, and so does a
		// win.
		end(10, false);
		Assert.Equal(1, PlayerPrefs.GetInt("consecutive_fail"));
		end(9, false);
		Assert.Equal(0, PlayerPrefs.GetInt("consecutive_fail"));
		end(15, false);
		end(16, false);
		Assert.Equal(0, PlayerPrefs.GetInt("consecutive_fail"));
		end(15, false);
		end(12, true);
		Assert.Equal(0, PlayerPrefs.GetInt("consecutive_fail"));
		end(15, false);
		end(10, false);
		end(12, false);
		Assert.Equal(0, PlayerPrefs.GetInt("consecutive_fail"));
		// The third loss in a row resets the streak, adds 3 saved missiles (5 + 3) and shows
		// reward_5.
		Assert.Equal(5 + 3, PlayerPrefs.GetInt("saved_missiles"));
		Host.Frame();
		Assert.True(Game.Shows("texture reward_5"));
	}

	[Fact]
	public void Rockets_destroy_a_vehicle_each_0_3_s_apart_bought_ones_are_added_and_what_is_left_is_saved()
	{
		Game.Level(4, 1000, ("saved_missiles", 1), ("total_coins", 30));
		Host.Run(0.5f);
		// With 1 saved missile, level 4 starts with 4 rockets.
		Assert.Equal(4, enemy_spawner.max_rockets);
		Assert.Equal("4", Game.Text(hud.missile_labelR));
		Assert.True(Scenes.Fire("heli", 0));
		Assert.Equal(1, GameManager.heli_destroyed);
		// A second rocket within 0.3 s of the first does nothing; after 0.35 s it destroys the
		// humvee.
		Assert.True(Scenes.Fire("humvee", 0));
		Assert.Equal(0, GameManager.humvee_destroyed);
		Host.Run(0.35f);
		Scenes.Fire("humvee", 0);
		Assert.Equal(1, GameManager.humvee_destroyed);
		Host.Frame();
		Assert.Equal("2", Game.Text(hud.missile_labelR));
		var shop = Game.Get<store>();
		Game.Click(hud.medic_pack_btnR);
		// The 30 coins match the price of item 2, so this visit adds a rocket. The next visit buys
		// nothing and the label stays at 3.
		Game.Click(shop.buy_btnR[2]);
		Game.Click(shop.back_btnR);
		Assert.Equal("3", Game.Text(hud.missile_labelR));
		Game.Click(hud.medic_pack_btnR);
		Game.Click(shop.back_btnR);
		Assert.Equal("3", Game.Text(hud.missile_labelR));
		// Two more rockets leave one, which the win saves as saved_missiles 1.
		for (int i = 0; i < 2; i++)
		{
			Host.Run(0.35f);
			Scenes.Fire("soldier", 0);
		}
		Game.KillSoldiers();
		Host.Run(4.2f);
		Assert.True(Game.Shows("texture game_won_bg"));
		Assert.Equal(1, PlayerPrefs.GetInt("saved_missiles"));
	}

	[Fact]
	public void Saved_rockets_never_rise_at_the_end_of_a_level()
	{
		Game.Level(1, 1000, ("saved_missiles", 4));
		// More rockets than are saved leave the saved count unchanged; fewer replace it.
		hud.rocket_remaining = 6;
		hud.check_for_rockets();
		Assert.Equal(4, PlayerPrefs.GetInt("saved_missiles"));
		hud.rocket_remaining = 2;
		hud.check_for_rockets();
		Assert.Equal(2, PlayerPrefs.GetInt("saved_missiles"));
	}

	[Fact]
	public void Health_over_100_becomes_shield_and_health_stops_at_0()
	{
		Game.Level(1, 0);
		// A negative change adds 30 shield and keeps health at 100. A change of 20 then shows
		// health 80 and no shield label, and 120 more stops health at 0.
		hud.health_changes(-30);
		Host.Frame();
		Assert.Equal("100", Game.Text(hud.health_labelR));
		Assert.Equal("30", Game.Text(hud.shield_labelR));
		hud.health_changes(20);
		Host.Frame();
		Assert.Equal("80", Game.Text(hud.health_labelR));
		Assert.Null(Game.Text(hud.shield_labelR));
		hud.health_changes(120);
		Host.Frame();
		Assert.Equal("0", Game.Text(hud.health_labelR));
	}

	[Fact]
	public void The_level_is_lost_at_100_damage_and_won_only_once_the_waves_are_out_and_no_enemy_is_left()
	{
		Game.Level(1, 0);
		// 99 damage keeps play going, and the 100th point loses the level.
		Game.Player.damage(99);
		Host.Frame();
		Assert.Equal(0, hud.Mode);
		Game.Player.damage(1);
		Host.Frame();
		Assert.True(Game.Shows("texture game_lost_bg"));

		// The win waits for the waves to be done and for both vehicles to be gone. Damage taken
		// after the win does not switch to the lost screen.
		Game.Level(4);
		Assert.Equal(0, hud.Mode);
		Host.Run(0.5f);
		Game.KillSoldiers();
		Host.Run(4.2f);
		Assert.Empty(Game.Soldiers());
		Assert.Equal(0, hud.Mode);
		Game.Get<heli_controller>().explode();
		Host.Frame();
		Assert.Equal(0, hud.Mode);
		Game.Get<humvee_controller>().explode();
		Host.Frame();
		Assert.True(Game.Shows("texture game_won_bg"));
		Game.Player.damage(2000);
		Host.Frame();
		Assert.True(Game.Shows("texture game_won_bg"));
	}
}
