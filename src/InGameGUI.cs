/*
 * Draws the in-game HUD, the pause menu and the end-of-level screens with Unity's immediate-mode
 * GUI, and turns the end of a level into saved coins, unlocked levels and one-off rewards in
 * PlayerPrefs. OnGUI switches on Mode: 0 draws the HUD and item buttons, 1 draws the pause menu
 * with time frozen, and 2 draws the end screens. During play, health_changes, set_items_gui_values
 * and refresh_values feed it values, and game_is_ended fills the score fields, picks a reward or
 * schedules an ad check, then moves to Mode 2. The store component on the same object shares
 * is_store_selected with it, and this GUI draws nothing while that flag is set.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections;

public class InGameGUI : MonoBehaviour
{
	/// <summary>
	/// Guard that lets the body of game_is_ended run only once per scene, so coins and rewards are
	/// not credited twice.
	/// </summary>
	private bool is_game_ended;
	/// <summary>
	/// True for a won level and false for a lost one; it picks the result screen, the reward branch
	/// and the analytics event.
	/// </summary>
	private bool game_status;
	private int soldier_killed;
	private int humvee_destroyed;
	private int heli_destroyed;
	/// <summary>
	/// Coins earned this level, set by calculate_scores as 5 per soldier, 10 per humvee and 15 per
	/// helicopter.
	/// </summary>
	private int total_coins;
	private int player_health;
	private int level_no;
	private int failure_rand;

	private int total_air_strikes;
	private int total_shields;
	private int total_medic_packs;
	private store_item_controller store_controller;
	/// <summary>
	/// Health above 100 from health_changes, shown as a shield value on the HUD only while it is
	/// above zero.
	/// </summary>
	private int shield_value;
	private store store_script;
	/// <summary>
	/// The saved_missiles count read at Start; refresh_values compares against it to find rockets
	/// bought since then.
	/// </summary>
	private int last_saved_missile_count;
	/// <summary>
	/// Indexes both failure_store_help and failure_string, so failure_store_help must not have more
	/// entries than the four strings.
	/// </summary>
	private int store_random_help_index;
	private GameObject ads_obj;
	/// <summary>
	/// Index into rewards_bg, set to 1 through 5 by game_is_ended, so rewards_bg needs at least six
	/// textures.
	/// </summary>
	private int reward_selected;
	private bool is_show_reward;
	private bool once_flag;
	private bool flag_inc_once;

	/// <summary>
	/// Every layout Rect is authored for a 1280 by 800 screen, and OnGUI scales the GUI matrix from
	/// this size.
	/// </summary>
	private float native_width = 1280f;
	private float native_height = 800f;
	[HideInInspector]
	public	  GameObject rocket_launcher_obj;
	public	  int total_level_rockets;
	[HideInInspector]
	public	  int Mode;
	[HideInInspector]
	public	  int	rocket_remaining;
	[HideInInspector]
	public	  bool	should_show_crosshair;
	[HideInInspector]
	public	  bool	red_cross_hair;
	[HideInInspector]
	public	  bool	can_fire;
	/// <summary>
	/// Object tagged gui_buttons, hidden while paused and on the end screens; every use checks for
	/// null.
	/// </summary>
	private GameObject gui_buttons;
	//Mode 0 - inGame
	//Mode 1 - pause
	//Mode 2 - Game Over

	public	  GUISkin	skin;
	//GamePause
	public	  GUIStyle	pause_btn;
	public	  Rect		pause_btnR;
	public	  Texture2D	pause_bg;
	public	  Rect		pause_bgR;
	public	  GUIStyle	home_btn;
	public	  Rect		home_btnR;
	public	  GUIStyle	restart_btn;
	public	  Rect		restart_btnR;
	public	  GUIStyle	resume_btn;
	public	  Rect		resume_btnR;
	public	  Texture2D	pause_text;
	public	  Rect		pause_textR;
	//game_won
	public	  Texture2D	game_won_bg;
	public	  Rect		game_won_bgR;
	public	  Texture2D	game_lost_bg;
	public	  Rect		game_lost_bgR;
	/// <summary>
	/// Four rects: entries 0 to 2 each hold a kill count and its coin value drawn in two styles,
	/// and entry 3 holds the coin total.
	/// </summary>
	public	  Rect[]	win_label_R;
	public	  GUIStyle	next_btn;
	/// <summary>
	/// Three rects for the home, restart and next buttons on the win screen.
	/// </summary>
	public	  Rect[]	final_buttonsR;
	//InGame
	public	  Texture2D	ingame_tray;
	public	  Rect		ingame_trayR;
	public	  Rect		health_labelR;
	public	  Rect		missile_labelR;
	public	Texture2D	crosshair;
	public	Texture2D	red_crosshair_tex;
	public	Rect		crosshairR;

	public	  GUIStyle	air_strike_btn;
	public	  Rect		air_strike_btnR;
	public	  Rect		air_strike_labelR;
	public	  Texture2D	shield_texture;
	public	  Rect		shield_textureR;
	public	  Rect		shield_labelR;
	public	  GUIStyle	medic_pack_btn;
	public	  Rect		medic_pack_btnR;
	public	  Rect		medic_pack_lebelR;

	public	  GUIStyle[]	failure_store_help;
	public	  Rect		failure_store_helpR;

	public	  Rect		failure_restart_btnR;
	public	  Rect		failure_home_btnR;
	public	  Rect		failure_text_labelR;

	/// <summary>
	/// Paired by index with failure_store_help, so each hint text matches the store button drawn
	/// beside it.
	/// </summary>
	private string[] failure_string = new string[
	]{
		"Losing health too soon?\nGet a med kit and last longer!",
		"Out of major firepower?\nVisit the armory to get blasting\n at it again!",
		"Protect yourself from bullets\n with this Kevlar coated armor",
		"Feeling overwhelmed?\nOrder in the airforce to \n eliminate the resistance"
	};
	//for Free Gift
	private bool adcheck = true;		
	public	  Texture2D	game_end_trans_bg;
	public	  Texture2D	gift_bg;
	public	  Rect		gift_bgR;	
	public	  GUIStyle	video_btn;
	public	  Rect		video_btnR;
	public	  GUIStyle	close_btn;
	public	  Rect		close_btnR;
	/// <summary>
	/// Set by check_is_heyzap_avail; while true, the free-coins panel covers every other end
	/// screen.
	/// </summary>
	private bool is_gift;

	/// <summary>
	/// Shown once after the video button is pressed, until the back button clears it.
	/// </summary>
	private bool cong_screen;
	public    Texture2D	congradulation_bg;
	public    Rect		congradulation_bgR;
	public	  GUIStyle	back_btn;
	public	  Rect		back_btnR;

	public	  Texture2D	transparent_black;
	//Rewards
	public    Texture2D[]	rewards_bg;
	public    Rect		rewards_bgR;

	public	  GUIStyle	ok_btn;
	public	  Rect		ok_btnR;
	public	  Rect		rewards_close_btnR;

	public	  GUIStyle	go_to_store_btn;
	public	  Rect		go_to_store_btnR;
	
	/// <summary>
	/// Sets Mode and full health before the first OnGUI call, and hides the banner ad through the
	/// integration manager.
	/// </summary>
	void Awake()
	{
		Mode = 0;
		player_health = 100;
		
		Zalrotro.IntegrationManager.Instance.HideBanner();
	}

	/// <summary>
	/// Caches scene objects and level data. An object tagged air_strike_controller must exist, or
	/// the GetComponent call throws. The ads object is optional.
	/// </summary>
	void Start()
	{
		store_script = this.gameObject.GetComponent<store>();
		
		level_no = GameManager.level_no;
		total_level_rockets = enemy_spawner.max_rockets;
		store_controller = GameObject.FindGameObjectWithTag("air_strike_controller").GetComponent<store_item_controller>();
		failure_rand = Random.Range(0,failure_store_help.Length);
		last_saved_missile_count = PlayerPrefs.GetInt("saved_missiles",0);
		can_fire = false;
		store_random_help_index = Random.Range(0,failure_store_help.Length);
		gui_buttons = GameObject.FindGameObjectWithTag("gui_buttons");

		if(GameObject.FindGameObjectWithTag("ads_obj") != null)
		{
			ads_obj = GameObject.FindGameObjectWithTag("ads_obj");
		}
		red_cross_hair = false;
		// Set in raw screen pixels because it is drawn before the scaling matrix; on a 1280 by 800
		// screen this gives x 625, y 385, size 50.
		crosshairR = new Rect(Screen.width/2-15,Screen.height/2 - 15,50,50);		

		// Creates video_watched as 0 only when the key is absent, so an existing value is kept.
		if(!PlayerPrefs.HasKey("video_watched"))
		{
			PlayerPrefs.SetInt("video_watched",0);
		}
	}
	
	void OnGUI()
	{
	// Leaves the screen to the store GUI while it is open, which also hides the crosshair and the
	// pause button.
	if(store_script.is_store_selected)
	return;

		if(should_show_crosshair)
		{
			if(!red_cross_hair)
			{
				GUI.DrawTexture(crosshairR,crosshair);
			}
			else
			{
				GUI.DrawTexture(crosshairR,red_crosshair_tex);
			}
		}
		
		// Scale factors for the authored layout; on a 1920 by 1200 screen both are 1.5, so a Rect
		// at x 100 is drawn at x 150.
		float width_ratio = Screen.width/native_width;
		float height_ratio = Screen.height/native_height;
		GUI.matrix = Matrix4x4.TRS(new Vector3(0,0,0), Quaternion.identity, new Vector3(width_ratio,height_ratio,1f));	
		switch(Mode)
		{
			case 0:

			if(GUI.Button(pause_btnR,"",pause_btn))
			{
				if(gui_buttons != null)
				{
					gui_buttons.SetActive(false);
				}
				// A timeScale of 0 freezes scaled time, but OnGUI keeps running, so the pause menu
				// stays usable.
				Time.timeScale = 0f;
				Mode = 1;
				Zalrotro.IntegrationManager.Instance.GamePausePanel();
				
			}
					
					GUI.DrawTexture(ingame_trayR,ingame_tray);
					GUI.Label(health_labelR,player_health.ToString(),skin.customStyles[4]);
					GUI.Label(missile_labelR,rocket_remaining.ToString(),skin.customStyles[4]);	
					
		
						// With no air strikes left, the button opens the store with the current
						// item counts instead of firing.
						if(GUI.Button(air_strike_btnR,"",air_strike_btn))
						{
						if(total_air_strikes > 0)
						{
						store_controller.bombard_enemies();
						}
						else
						{
						store_script.set_count_ingame(total_medic_packs,rocket_remaining,total_air_strikes);
						store_script.is_store_selected = true;
						}
						}
						
						GUI.Label(air_strike_labelR,total_air_strikes.ToString(),skin.customStyles[6]);
						// The shield icon and its value appear only while health_changes has
						// pushed health past 100.
						if(shield_value > 0)
						{
						GUI.DrawTexture(shield_textureR,shield_texture);
						GUI.Label(shield_labelR,shield_value.ToString(),skin.customStyles[4]);
						}
						
						if(GUI.Button(medic_pack_btnR,"",medic_pack_btn))
						{
						if(total_medic_packs > 0)
						{
						store_controller.use_medic_kit();
						}
						else
						{
						store_script.set_count_ingame(total_medic_packs,rocket_remaining,total_air_strikes);
						store_script.is_store_selected = true;
						} 
						}
						
						GUI.Label(medic_pack_lebelR,total_medic_packs.ToString(),skin.customStyles[6]);
						
						break;
						
					
			case 1:
						//PauseGame
						GUI.DrawTexture(pause_bgR,pause_bg);
						GUI.DrawTexture(pause_textR,pause_text);
						if(GUI.Button(resume_btnR,"",resume_btn))
						{
							// Restores time and the on-screen buttons that the pause button hid.
							Time.timeScale = 1f;
							Mode = 0;
							if(gui_buttons != null)
							{
								gui_buttons.SetActive(true);
							}
						}
						if(GUI.Button(restart_btnR,"",restart_btn))
						{
						
							// Time.timeScale is global and survives scene loads, so it is reset
							// before reloading or the new scene would start frozen.
							Time.timeScale = 1f;
							Zalrotro.IntegrationManager.Instance.ReplayButton();
							Application.LoadLevel(Application.loadedLevel);
						}
						if(GUI.Button(home_btnR,"",home_btn))
						{
						
							Time.timeScale = 1f;
							Zalrotro.IntegrationManager.Instance.HomeButton();
							Application.LoadLevel("main_menu");
						}
					
						break;
			case 2:

				// Panels take precedence in this order: free-coins offer, congratulation, reward,
				// then the win or loss result.
				GUI.DrawTexture(new Rect(0,0,native_width,native_height),game_end_trans_bg);
				if(is_gift)
				{
				GUI.DrawTexture(gift_bgR,gift_bg);
				GUI.Label(gift_bgR,"To Get 25 free Coins! Watch This Video",skin.customStyles[16]);
				if(GUI.Button(video_btnR,"",video_btn))
				{
					// The 25 coins are added when the button is pressed, right after Show is
					// called, and get_count_of_items refreshes the store's counts.
					Advertisement.Show();
					PlayerPrefs.SetInt("total_coins",PlayerPrefs.GetInt("total_coins") + 25);
					store_script.get_count_of_items();
					is_gift = false;
					cong_screen = true;
				}
					if(GUI.Button(close_btnR,"",close_btn))
					{
						is_gift = false;
					}
					// Returning here keeps the result panels from drawing underneath the gift
					// panel.
					return;
				}
				else if(cong_screen)
				{
					GUI.DrawTexture(new Rect(0,0,native_width,native_height),transparent_black);
					GUI.DrawTexture(congradulation_bgR,congradulation_bg);
					if(GUI.Button(back_btnR,"",back_btn))
					{
						cong_screen = false;
					}
					GUI.Label(congradulation_bgR,"Congradulations! You have won 25 Coins",skin.customStyles[17]);
			
				}
				else if(is_show_reward)
				{
					GUI.DrawTexture(new Rect(0,0,native_width,native_height),game_end_trans_bg);
					GUI.DrawTexture(rewards_bgR,rewards_bg[reward_selected]);
					// Reward 1, the 1000 coins from level 3, offers a store button instead of OK.
					if(reward_selected != 1 )
					{
						if(GUI.Button(ok_btnR,"",ok_btn))
						{
							is_show_reward = false;
						}
					}
					else
					{
						if(GUI.Button(go_to_store_btnR,"",go_to_store_btn))
						{
							store_script.is_store_selected = true;
							is_show_reward = false;
						}	
					}
					
						if(GUI.Button(rewards_close_btnR,"",close_btn))
						{
							is_show_reward = false;
						}
				}
				else
				{
					GUI.DrawTexture(new Rect(0,0,native_width,native_height),game_end_trans_bg);
					// Each row draws the count and its coin value in the same rect, using the
					// multipliers from calculate_scores.
					if(game_status == true)
					{
						GUI.DrawTexture(game_won_bgR,game_won_bg);
						GUI.Label(win_label_R[0],soldier_killed.ToString(),skin.customStyles[4]);
						GUI.Label(win_label_R[0],(soldier_killed*5).ToString(),skin.customStyles[5]);
						
						GUI.Label(win_label_R[1],humvee_destroyed.ToString(),skin.customStyles[4]);
						GUI.Label(win_label_R[1],(humvee_destroyed*10).ToString(),skin.customStyles[5]);
						
						
						GUI.Label(win_label_R[2],heli_destroyed.ToString(),skin.customStyles[4]);
						GUI.Label(win_label_R[2],(heli_destroyed*15).ToString(),skin.customStyles[5]);
						
						
						
						
						GUI.Label(win_label_R[3],total_coins.ToString(),skin.customStyles[4]);
						
						if(GUI.Button(final_buttonsR[0],"",home_btn))
						{
							Time.timeScale = 1f;
							Zalrotro.IntegrationManager.Instance.HomeButton();
							Application.LoadLevel("main_menu");
						}
						if(GUI.Button(final_buttonsR[1],"",restart_btn))
						{
							Time.timeScale = 1f;
							Zalrotro.IntegrationManager.Instance.ReplayButton();
							Application.LoadLevel(Application.loadedLevel);
						}
						if(GUI.Button(final_buttonsR[2],"",next_btn))
						{
			
							Time.timeScale = 1f;
							// Start reads GameManager.level_no, so reloading the current scene
							// plays the next level.
							level_no = level_no + 1;
							GameManager.level_no = level_no;
							Debug.Log(level_no);
							Zalrotro.IntegrationManager.Instance.EveryLoadingScreen();
							Application.LoadLevel(Application.loadedLevel);
						}
						
						if(adcheck == true)
						{
							adcheck = false;
						}
						
					}
					else
					{
					
						GUI.DrawTexture(game_lost_bgR,game_lost_bg);
				
						// The hint button and text share store_random_help_index, which is chosen
						// once in Start.
						if(GUI.Button(failure_store_helpR,"",failure_store_help[store_random_help_index]))
						{
							store_script.is_store_selected = true;
							
						}
						
						
						GUI.Label(failure_text_labelR,failure_string[store_random_help_index],skin.customStyles[13]);
						if(GUI.Button(failure_home_btnR,"",home_btn))
						{
							Time.timeScale = 1f;
							Zalrotro.IntegrationManager.Instance.HomeButton();
							Application.LoadLevel("main_menu");
						}
						if(GUI.Button(failure_restart_btnR,"",restart_btn))
						{
							
							Time.timeScale = 1f;
							Zalrotro.IntegrationManager.Instance.ReplayButton();
							Application.LoadLevel(Application.loadedLevel);
						}

						if(adcheck == true)
						{
							adcheck = false;
						}
						
						
					}
				}
				break;
		}
	}

	/// <summary>
	/// game_status is set before calculate_scores because that method reads it to decide whether to
	/// bank coins.
	/// </summary>
	public void game_is_ended(bool status)
	{
		if(is_game_ended == false)
		{
			is_game_ended = true;
			game_status = status;
			
			calculate_scores();
			check_for_rockets();
			Mode = 2;
			if(gui_buttons != null)
			{
				gui_buttons.SetActive(false);
			}
			if(store_script != null)
			{
			store_script.make_game_play_false();
			}
			if(status == true)
			{
				// reward_value counts the milestone rewards already given, and each reward needs
				// both the previous count and its level. At 0 on level 3 it gives 1000 coins, at 1
				// on level 5 a shield, at 2 on level 7 an air strike while the shield is removed,
				// and at 3 on level 8 three medic packs. With no reward, the ad check is
				// scheduled.
				int reward_load = PlayerPrefs.GetInt("reward_value",0);
				if(reward_load == 0 && level_no == 3)
				{
				reward_selected = 1;
				reward_load = reward_load + 1;
				PlayerPrefs.SetInt("reward_value",reward_load);
				is_show_reward = true;
				
				int old_coins = PlayerPrefs.GetInt("total_coins");
					old_coins = old_coins + 1000;
					PlayerPrefs.SetInt("total_coins",old_coins);
					store_script.get_count_of_items();
				}
				else
				{
					if(reward_load == 1 && level_no == 5)
					{
						reward_selected = 2;
						reward_load = reward_load + 1;
						PlayerPrefs.SetInt("reward_value",reward_load);
						is_show_reward = true;
						PlayerPrefs.SetInt("shield_1",1);
						PlayerPrefs.SetInt("armour_selected",1);
						store_script.get_count_of_items();
					}
					else
					{
					if(reward_load == 2 && level_no == 7)
					{
						reward_selected = 3;
						reward_load = reward_load + 1;
						PlayerPrefs.SetInt("reward_value",reward_load);
						is_show_reward = true;
						//now air strike unlocked
						PlayerPrefs.SetInt("shield_1",0);
						PlayerPrefs.SetInt("armour_selected",0);
						int old = PlayerPrefs.GetInt("air_strike_count");
							old = old + 1;
							PlayerPrefs.SetInt("air_strike_count",old);
						store_script.get_count_of_items();
					}
					else
					{
						if(reward_load == 3 && level_no == 8)
						{
							reward_selected = 4;
							reward_load = reward_load + 1;
							PlayerPrefs.SetInt("reward_value",reward_load);
							is_show_reward = true;
							//Medic Pack Give!
							int medic_packs = PlayerPrefs.GetInt("medic_pack_count");
							medic_packs += 3;
							PlayerPrefs.SetInt("medic_pack_count",medic_packs);
							store_script.get_count_of_items();
						}
						else
						{
							Invoke("check_is_heyzap_avail",0.25f);
						}
					}
					}
					
				}					
				
				// Any win resets the losing streak.
				PlayerPrefs.SetInt("consecutive_fail",0);
				
			}
			else
			{
				// Only losses on levels 10 to 15 count. The third in a row gives reward 5, three
				// saved missiles, and resets the streak to 0.
				if(level_no >= 10 && level_no <=15)
				{
					//consecutive failures
					int consecutive_fail = PlayerPrefs.GetInt("consecutive_fail",0);
					consecutive_fail = consecutive_fail + 1;
					PlayerPrefs.SetInt("consecutive_fail",consecutive_fail);
					
					if(consecutive_fail >= 3)
					{
						//give the reward 
						reward_selected = 5;
						is_show_reward = true;
						PlayerPrefs.SetInt("consecutive_fail",0);
						//the reward: 3 rockets
						
						PlayerPrefs.SetInt("shield_1",0);
						PlayerPrefs.SetInt("armour_selected",0);
						int missiles = PlayerPrefs.GetInt("saved_missiles");
						missiles += 3;
						PlayerPrefs.SetInt("saved_missiles",missiles);
						store_script.get_count_of_items();
						PlayerPrefs.SetInt("consecutive_fail",0);
					}
					
					
					
				}
				else
				{
					// A loss outside levels 10 to 15 resets the streak, so for example losing
					// level 9 breaks it.
					PlayerPrefs.SetInt("consecutive_fail",0);
				}
				// This is scheduled even when reward 5 is shown; if an ad is ready, the gift panel
				// then draws first, because OnGUI checks is_gift before is_show_reward.
				Invoke("check_is_heyzap_avail",0.25f);
				
			}

			// Runs 0.5 seconds later, after the ad check scheduled at 0.25 seconds.
			Invoke("GameUpAds",0.5f);
		}
	}

	/// <summary>
	/// Sends an analytics event named with the level, such as Level_Completed____4, then opens the
	/// matching panel through the integration manager.
	/// </summary>
	public void GameUpAds()
	{
		
		if(game_status == true)
			{
				Zalrotro.IntegrationManager.Instance.UpdateAnalytics("Level_Completed____" + level_no.ToString());
				Zalrotro.IntegrationManager.Instance.GameCompletePanel();
			}
			else
			{
				Zalrotro.IntegrationManager.Instance.UpdateAnalytics("Level_Failed____" + level_no.ToString());
				Zalrotro.IntegrationManager.Instance.GameFailPanel();
				
			}
	}
	
	/// <summary>
	/// Example: 10 soldiers, 2 humvees and 1 helicopter give 50 + 20 + 15 = 85 coins. Only a won
	/// level adds them to the saved total.
	/// </summary>
	public void calculate_scores()
	{
		
		soldier_killed = GameManager.soldier_killed;
		humvee_destroyed = GameManager.humvee_destroyed;
		heli_destroyed = GameManager.heli_destroyed;
		
		total_coins = soldier_killed*5 + humvee_destroyed*10 + heli_destroyed*15;
		
		if(game_status == true)
		{
			int old_coins = PlayerPrefs.GetInt("total_coins");
			old_coins = old_coins + total_coins;
			PlayerPrefs.SetInt("total_coins",old_coins);
		
			int unlocked_level = PlayerPrefs.GetInt("levels_unlocked");
			// Unlocks one more level only when the played level is at or beyond the stored count;
			// winning level 4 with 4 stored saves 5, and replaying level 2 changes nothing.
			if(level_no >= unlocked_level)
			{
				unlocked_level++;
					PlayerPrefs.SetInt("levels_unlocked",unlocked_level);
			}
		}
	}
	
	public void health_changes(int overall_damage)
	{
		// Damage can go below zero: -30 gives health 130, which becomes shield 30 and health 100,
		// while a damage of 150 clamps health to 0.
		player_health = 100 - overall_damage;
		shield_value = 0;
		if(player_health > 100)
		{
			shield_value = player_health- 100;
			player_health = 100;
		}
		if(player_health < 0)
		{
			player_health = 0;
		}
	}
	
	/// <summary>
	/// Saves the smaller of the remaining and saved rocket counts. With 5 saved, 3 remaining saves
	/// 3, and 8 remaining keeps 5.
	/// </summary>
	public void check_for_rockets()
	{
		int rockets_saved = PlayerPrefs.GetInt("saved_missiles",0);
		if(rocket_remaining > rockets_saved)
		{
			PlayerPrefs.SetInt("saved_missiles",rockets_saved);
		}
		else
		{
			PlayerPrefs.SetInt("saved_missiles",rocket_remaining);
		}
	}
	
	/// <summary>
	/// These counts only set the HUD labels and choose between using an item and opening the store;
	/// total_shields is not read in this class.
	/// </summary>
	public void set_items_gui_values(int air_strike_value,int medic_pack_value,int shield_count_value)
	{
		total_air_strikes = air_strike_value;  //air Strike
		total_medic_packs = medic_pack_value;  //Medic_pack
		total_shields = shield_count_value;
	}
	
	/// <summary>
	/// Restores the time scale before reloading so the restarted scene is not frozen.
	/// </summary>
	public void start_play()
	{
		Time.timeScale = 1f;
		Application.LoadLevel(Application.loadedLevel);
	}
	
	/// <summary>
	/// Rockets bought since the last refresh are sent as the difference from the count read then,
	/// e.g. 7 saved against 4 sends 3.
	/// </summary>
	public void refresh_values()
	{
		// Lets the store controller recompute its values before the saved missile count is
		// compared.
		store_controller.calculate_variable_values();
		int missiles_saved = PlayerPrefs.GetInt("saved_missiles",0);
		// When rocket_launcher_obj is null, nothing is sent and the baseline stays as it was.
		if(missiles_saved > last_saved_missile_count && rocket_launcher_obj != null)
		{
			int counted_rockets = missiles_saved - last_saved_missile_count;
			print(counted_rockets);
			rocket_launcher_obj.SendMessage("increase_rockets",counted_rockets);
			// Moving the baseline keeps the same purchase from being sent again on the next
			// refresh.
			last_saved_missile_count = missiles_saved;

		}
		else
		{
			// When the saved count has not grown, no rocket is added.
			if(rocket_launcher_obj != null)
			{
				rocket_launcher_obj.SendMessage("increase_rockets",0);
				
			}
			
		}
	}
	
	/// <summary>
	/// Must be started as a coroutine. WaitForSeconds uses scaled time, so the wait does not finish
	/// while the game is paused.
	/// </summary>
	public IEnumerator permit_to_fire()
	{
		yield return new WaitForSeconds(0.3f);
		can_fire = true;
	}
	
	/// <summary>
	/// Offers the free-coins video on the end screen when an ad is ready.
	/// </summary>
	public  void check_is_heyzap_avail()
	{
		// Checked once when scheduled from game_is_ended; if no ad is ready then, the gift panel
		// does not appear on this end screen.
		is_gift = Advertisement.IsReady();
	}
}
