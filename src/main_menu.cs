/*
 * Draws a resolution-independent main menu with Unity's immediate-mode GUI and routes the player
 * to a level load. A set of private booleans picks which panels OnGUI draws each frame: main menu,
 * settings, quit dialog, mission grid, level grid, shield picker or store prompt. Update's Escape
 * handling and the button handlers switch between panels by flipping those flags. When the store
 * component's is_store_selected flag is set, this menu stops drawing so the store screen owns the
 * display. Progress, mute choices and shield keys persist in PlayerPrefs, and chosen values are
 * handed to the game through GameManager and GameManager1 statics.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections;
using System;

public class main_menu : MonoBehaviour {

	/// <summary>
	/// Health bonus handed to the gameplay scene; reset to 0 in Awake and set only when Play is
	/// pressed with a shield selected.
	/// </summary>
	public static int shield_value;

	float native_width = 1280f; //assuming this is the native resolution
	float native_height = 800f; //assuming this is the native resolution
	/// <summary>
	/// Horizontal and vertical scale from the native layout to the current screen, recomputed in
	/// every OnGUI pass.
	/// </summary>
	float rx;
	float ry;

	/// <summary>
	/// Indexed by the hot-games loop in the quit dialog, so hot_games_btnR must have no more
	/// entries than this array's three.
	/// </summary>
	string[] links ={
	"https://play.google.com/store/apps/details?id=com.ixrorel.car.stunts.city.racing",
	"https://play.google.com/store/apps/details?id=com.ixrorel.jungle.hunting.newseason",
	"https://play.google.com/store/apps/details?id=com.ixrorel.extreme.counter.strike"
	};

	
	bool is_level_selection = false;
	bool is_quit_dia = false;
	bool is_mission_selection = false;
	bool is_loading = false;
	store store_script;
	bool is_shield_selection;
	bool is_store_prompt;
	bool is_setting;


	/// <summary>
	/// Zero-based mission index; mission m covers levels m*10+1 through m*10+10.
	/// </summary>
	int selected_mission;
	/// <summary>
	/// Highest level the player may start, read from PlayerPrefs; it gates both the mission and the
	/// level grids.
	/// </summary>
	int levels_unlocked;
	GameObject ads_obj;

	int max_type_of_shields = 5;


	public GUISkin skin;
	public Texture2D bg;

	//main menu
	public Texture2D title;
	public Rect title_R;

	public GUIStyle play_btn;
	public Rect play_btnR;
	
	public GUIStyle privacy_btn;
	public Rect privacy_btnR;
	
	public GUIStyle settings_btn;
	public Rect settings_btnR;

	public GUIStyle rate_us_btn;
	public Rect rate_us_btnR;

	public GUIStyle share_btn;
	public Rect share_btnR;

	public GUIStyle more_games_btn;
	public Rect more_games_btnR;

	public GUIStyle store_btn;
	public Rect store_btnR;
	
	public GUIStyle close_btn;
	public Rect close_btnR;

	//quit dialog
	public Texture2D quit_bg;
	public Rect quit_bgR;

	public GUIStyle yes_btn;
	public Rect yes_btnR;

	public GUIStyle no_btn;
	public Rect no_btnR;

	public GUIStyle quit_more_games_btn;
	public Rect quit_more_games_btnR;

	public GUIStyle quit_rate_us_btn;
	public Rect quit_rate_us_btnR;
	
	public GUIStyle[] hot_games_btn;
	public Rect[] hot_games_btnR;

	//level selection
	public Texture2D level_selection_bg;

	public Texture2D level_selection_title;
	public Rect level_selection_titleR;

	public GUIStyle level_btn;
	public GUIStyle level_locked_btn;
	/// <summary>
	/// Read at indices 1 to 10 only, so it needs at least 11 entries and entry 0 goes unused.
	/// </summary>
	public Rect[] level_btnR;
	
	public GUIStyle back_btn;
	public Rect back_btnR;

	public GUIStyle[] mission_selection_btn;
	public Rect[] mission_selection_btnR;
	public GUIStyle missionb_selection_locked_btn;
	public Texture2D mission_selection_bg;


	public Texture2D mission_selection_label;
	public Rect mission_selection_labelR;

	public Rect play_btn_onShieldR;
	public GUIStyle[] shield_btn;
	public Rect[] shield_btnR;

	public GUIStyle select_btn;
	public GUIStyle buy_btn;


	public Texture2D store_propmt_bg;
	public Rect store_prompt_bgR;
	public GUIStyle remove_ads_btn;
	public Rect remove_ads_btnR;

	int[] shield_count_array;
	/// <summary>
	/// -1 means no shield chosen, in which case shield_value stays 0.
	/// </summary>
	int shield_selected;
	
    [HideInInspector]
	public Texture2D settings_bg;
	public Rect settings_bgR;
	
	bool isSoundMute;
	bool isMusicMute;
	
	public GUIStyle sound_btn;
	public Rect soundR;
	
	public GUIStyle music_btn;
	public Rect music_btnR;

	public Rect settings_backR;

	public GameObject moreGames;
	
	void OnEnable()
	{
        Zalrotro.IntegrationManager.Instance.ShowBanner();
	}

    void Awake()
    {
        shield_value = 0;
        shield_selected = -1;
        get_shield_count_array();


        // The stored value "yes" means muted; the button's normal look is swapped for its active
        // or focused look so the toggle shows its state.
        if (PlayerPrefs.GetString("Music") == "yes")
        {
            isMusicMute = true;
            music_btn.normal = music_btn.active;
        }
        else
        {
            isMusicMute = false;
            music_btn.normal = music_btn.focused;
        }


        if (PlayerPrefs.GetString("Sound") == "yes")
        {
            isSoundMute = true;
            sound_btn.normal = sound_btn.active;
        }
        else
        {
            isSoundMute = false;
            sound_btn.normal = sound_btn.focused;
        }
    }

	// Use this for initialization
	void Start ()
    {
		store_script = gameObject.GetComponent<store>();
		
		// Defaulting to 1 keeps mission 0 and its first level open on a fresh install.
		if(!PlayerPrefs.HasKey("levels_unlocked"))
		{
			PlayerPrefs.SetInt("levels_unlocked", 1);
		}
		
		levels_unlocked = PlayerPrefs.GetInt("levels_unlocked");
		
		
		// The ads object is optional; without a tagged object, showBanner and the Play handler
		// skip their messages.
		if(GameObject.FindGameObjectWithTag("ads_obj") != null)
		{
			ads_obj = GameObject.FindGameObjectWithTag("ads_obj");
		}
		
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		// Shows the banner three seconds after start through showBanner.
		Invoke("showBanner",3f);
		
		
	}

	void showBanner ()
	{
		if(ads_obj != null)
		{
			ads_obj.SendMessage("ShowBanner");
		}
	}

	// Update is called once per frame
	void Update ()
	{
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			// Escape closes one panel per press, in order settings, level grid, mission grid; only
			// with none open does it toggle the quit dialog. From the level grid this returns to
			// the main menu, unlike the Back button, which returns to the mission grid.
			if(is_setting)
			{
				is_setting = false;
				
				return;
			}
			
			if(is_level_selection)
			{
				is_level_selection = false;
				return;
			}
			
			if(is_mission_selection)
			{
				is_mission_selection = false;
				return;
			}
			
			is_quit_dia = !is_quit_dia;		

		}
	}
	
	void OnGUI()
	{
		if(is_loading)
		{
		
			// Drawn before the scaling matrix is set, so this rect is in raw screen pixels. The
			// font size is assigned after the label, so it applies from the following GUI pass.
			GUI.Label(new Rect (Screen.width / 2 - 20,Screen.height /2 - 20,0,0 ),"Loading...",skin.customStyles[3]);
			skin.customStyles[3].fontSize = 64;
			
			return;
		}
		
		// While the store screen is open this menu draws nothing.
		if(store_script.is_store_selected) 
			return;
		
		// Every Rect below is authored for 1280x800 and scaled by this matrix; on a 1920x1080
		// screen rx is 1.5 and ry 1.35.
		rx = Screen.width / native_width;
		ry = Screen.height / native_height;
		
		GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, new Vector3 (rx,ry, 1));
		
		// The main menu appears only when no other panel flag is set.
		if(!is_level_selection && !is_quit_dia && !is_mission_selection && !is_store_prompt && !is_setting)
		{
			GUI.DrawTexture(new Rect(0,0,native_width,native_height), bg);
			GUI.DrawTexture(title_R, title);
			
			if(GUI.Button(play_btnR,string.Empty,play_btn))
			{
				Camera.main.SendMessage("Click");
				
				is_mission_selection = true;
			}
			
			if(GUI.Button(privacy_btnR,string.Empty,privacy_btn))
			{
				Camera.main.SendMessage("Click");
				
				Application.OpenURL("http://www.valvaza.com/privacypolicy.html");	
			}
			
			if(GUI.Button(settings_btnR,string.Empty,settings_btn))
			{
				Camera.main.SendMessage("Click");
				
                Zalrotro.IntegrationManager.Instance.SettingsGamePanel();
			    is_setting = true;				
			}

			if(GUI.Button(rate_us_btnR,string.Empty,rate_us_btn))
			{
				Camera.main.SendMessage("Click");
				
				Application.OpenURL("https://play.google.com/store/apps/details?id="+ Application.bundleIdentifier);
			}
			
			if(GUI.Button(more_games_btnR,string.Empty,more_games_btn))
			{
				Camera.main.SendMessage("Click");
				
				// Disabling this component stops OnGUI and Update until something enables it
				// again.
				this.enabled = false;
				moreGames.SetActive(true);
			}
			
			if(GUI.Button(store_btnR,string.Empty,store_btn))
			{	
				store_script.is_store_selected = true;
				
			}
			
			if(GUI.Button(share_btnR,string.Empty,share_btn))
			{
				Camera.main.SendMessage("Click");
                // Subscribes before purchasing; OnItemPurchased removes itself after its first
                // callback.
                Zalrotro.IntegrationManager.Instance.OnItemPurchased += OnItemPurchased;
                Zalrotro.IntegrationManager.Instance.Purchase_NonConsumable("remove_ads");
			}
			
			if(GUI.Button(close_btnR,string.Empty,close_btn))
			{
				Camera.main.SendMessage("Click");
				
				 
				is_quit_dia = true;

	            Zalrotro.IntegrationManager.Instance.ExitGamePanel();
				
			}
			
		}
		
		if(is_setting)
		{
			GUI.DrawTexture(new Rect(0,0,native_width,native_height), bg);
			GUI.DrawTexture(settings_bgR, settings_bg);
			
			if(GUI.Button(soundR,string.Empty,sound_btn))
			{
				
				// Each press flips the mute state, saves it under the same key Awake reads, and
				// mirrors it into GameManager1 so gameplay sees it.
				if(!isSoundMute)
				{
					Camera.main.SendMessage("Click");
					
					
					sound_btn.normal = sound_btn.active;
					isSoundMute = true;
					PlayerPrefs.SetString("Sound","yes");
					
					GameManager1.isSoundMute = true;
				}
				else
				{
					Camera.main.SendMessage("Click");
					
					sound_btn.normal = sound_btn.focused;
					isSoundMute = false;
					PlayerPrefs.SetString("Sound","no");
					
					GameManager1.isSoundMute = false;
				}
			}
			
			if(GUI.Button(music_btnR, string.Empty, music_btn))
			{
				if(!isMusicMute)
				{
					Camera.main.SendMessage("Click");
					
					
					music_btn.normal = music_btn.active;
					isMusicMute = true;
					PlayerPrefs.SetString("Music","yes");
					
					GameManager1.isMusicMute = true;
				}
				else
				{
					Camera.main.SendMessage("Click");
					
					music_btn.normal = music_btn.focused;
					isMusicMute = false;
					PlayerPrefs.SetString("Music","no");
					
					GameManager1.isMusicMute = false;
				}
			}
			
			if(GUI.Button(settings_backR,string.Empty,back_btn))
			{
				Camera.main.SendMessage("Click");
				
				is_setting = false;
			}
		}
		
		if(is_quit_dia)
		{
			GUI.DrawTexture(quit_bgR, quit_bg);
			
			if(GUI.Button(yes_btnR,string.Empty,yes_btn))
			{
				Camera.main.SendMessage("Click");
				
				Application.Quit();
			}
			
			if(GUI.Button(no_btnR,string.Empty,no_btn))
			{
				Camera.main.SendMessage("Click");
				
				is_quit_dia = false;
				
			}
			
			if(GUI.Button(quit_more_games_btnR,string.Empty,quit_more_games_btn))
			{
				Camera.main.SendMessage("Click");
				
				this.enabled = false;
				moreGames.SetActive(true);
			}
			
			if(GUI.Button(quit_rate_us_btnR,string.Empty,quit_rate_us_btn))
			{
				Camera.main.SendMessage("Click");

				Application.OpenURL("https://play.google.com/store/apps/details?id="+ Application.bundleIdentifier);
			}

			for(int i = 0 ; i < hot_games_btnR.Length;i++)
			{
				if(GUI.Button(hot_games_btnR[i],string.Empty,hot_games_btn[i]))
				{
					Camera.main.SendMessage("Click");
				
					Application.OpenURL(links[i]);
				}
			}


		}
		
		
		if(is_mission_selection)
		{
			GUI.DrawTexture(new Rect(0,0,native_width,native_height), mission_selection_bg);
			
			for(int i = 0 ; i < mission_selection_btnR.Length; i++)
			{
				// Mission i opens once more than i*10 levels are unlocked: with levels_unlocked at
				// 11, missions 0 and 1 are open and mission 2 stays locked.
				if(levels_unlocked > i*10)
				{
					if(GUI.Button(mission_selection_btnR[i],string.Empty,mission_selection_btn[i]))
					{
						Camera.main.SendMessage("Click");
						
						selected_mission = i;
						is_mission_selection = false;
						
						is_level_selection = true;
					}
				}
				else
				{
					if(GUI.Button(mission_selection_btnR[i],string.Empty, missionb_selection_locked_btn))
					{
						Camera.main.SendMessage("Click");
					}
				}
					
					
			}
			
			if(GUI.Button(back_btnR,string.Empty,back_btn))
			{
				Camera.main.SendMessage("Click");
				
				is_mission_selection = false;
				is_level_selection = false;
			}
			
	}
		
		if(is_level_selection)
		{
			GUI.DrawTexture(new Rect(0,0,native_width,native_height), level_selection_bg);

			// First level number of the selected mission: mission 2 starts at 21. The loop below
			// advances it in step with i, so button i opens level 1 + mission*10 + (i-1).
			int button_level = 1 + selected_mission *10;

			for(int i = 1;i <=10;i ++)
			{
				if(levels_unlocked >= button_level)
				{
					// A chosen level is stored in GameManager and the store screen opens next;
					// start_play keeps this value because is_level_selection is still true then.
					if(GUI.Button(level_btnR[i], string.Empty, level_btn))
					{
						Camera.main.SendMessage("Click");
						GameManager.level_no = button_level;
						
						store_script.is_store_selected = true;
					}
				
					// Buttons are labelled 1 to 10 within the mission, not with the global level
					// number.
					GUI.Label(level_btnR[i], i.ToString(), skin.customStyles[2]);
			
				}
				else
				{
					if(GUI.Button(level_btnR[i], string.Empty,level_locked_btn))
					{
						Camera.main.SendMessage("Click");
					}
				}
				
				button_level++;
			}
			
			if(GUI.Button(back_btnR,string.Empty,back_btn))
			{
				Camera.main.SendMessage("Click");
				is_level_selection = false;
				is_mission_selection = true;
			}

		}
		
		if(is_shield_selection)
		{
			GUI.DrawTexture(new Rect(0,0,native_width,native_height), bg);
			
			for(int i = 0; i < shield_count_array.Length;i++)
			{
				
				
				if(GUI.Button(shield_btnR[i],string.Empty, shield_btn[i]))
				{
					Camera.main.SendMessage("Click");
				}
				
				GUI.Label(shield_btnR[i], shield_count_array[i].ToString(), skin.customStyles[9]);
				
				// A shield with no count offers Buy; one with stock offers Select, placed 270
				// units below the shield button in native coordinates.
				if(shield_count_array[i] <= 0)
				{
					if(GUI.Button(new Rect(shield_btnR[i].x,shield_btnR[i].y+270,250,60),string.Empty,buy_btn))
					{
						Camera.main.SendMessage("Click");
					}
				}
				else
				{
					if(GUI.Button(new Rect(shield_btnR[i].x,shield_btnR[i].y+270,250,60),string.Empty,select_btn))
					{
						Camera.main.SendMessage("Click");
						set_btn_display(i);
					}
				}
				
			}
			
			if(GUI.Button(play_btn_onShieldR,string.Empty,play_btn))
			{
				Camera.main.SendMessage("Click");

				is_loading = true;
				
				if(shield_selected != -1)
				{
					// Shield index 0 gives 100 and index 2 gives 140.
					shield_value = 100+(shield_selected * 20);
				}
				
				// The load starts before the interstitial is shown, and the banner is hidden for
				// gameplay.
				StartCoroutine(load_level());
				
				if(Advertisement.IsReady())
				{
					Advertisement.Show();
				}
				
				if(ads_obj != null)
				{
					ads_obj.SendMessage("HideBanner");
				}
			}
				
		}
		
		
		if(is_store_prompt)
		{
			GUI.DrawTexture(new Rect(0,0,native_width,native_height), bg);
			GUI.DrawTexture(store_prompt_bgR, store_propmt_bg);
			
			if(GUI.Button(yes_btnR,string.Empty,yes_btn))
			{
				Camera.main.SendMessage("Click");

				// Both answers return to the mission grid; Yes also opens the store on top of it.
				is_store_prompt = false;
				is_mission_selection = true;
				store_script.is_store_selected = true;
			}
			
			if(GUI.Button(no_btnR,string.Empty,no_btn))
			{
				Camera.main.SendMessage("Click");

				is_store_prompt  = false;
				is_mission_selection = true;
			}
			
		}
		
	}
	
	
	/// <summary>
	/// Loads the scene named "1" asynchronously; the coroutine finishes once the load completes.
	/// </summary>
	IEnumerator load_level()
	{
		AsyncOperation async = Application.LoadLevelAsync("1");
    	yield return async;
	}
	
	public void get_shield_count_array()
	{
		// Creates any missing shield_0 to shield_4 keys with 0; the in-memory count for each type
		// is set to 1 whatever is stored.
		shield_count_array = new int[max_type_of_shields];
		
		for(int i = 0;i < max_type_of_shields;i++)
		{
			if(!PlayerPrefs.HasKey("shield_"+i.ToString()))
			{
				PlayerPrefs.SetInt("shield_"+i.ToString(), 0);
			}
			
			shield_count_array[i] = 1;
		}
	}
	
	/// <summary>
	/// Highlights the chosen shield with its focused look, resets every other to its active look,
	/// and records the choice for the Play handler.
	/// </summary>
	public void set_btn_display(int selected_item)
	{
		for(int i = 0;i < shield_count_array.Length; i++)
		{
			if(i == selected_item)
			{
				shield_btn[i].normal = shield_btn[i].focused;
				shield_selected = i;
			}
			else
			{
				shield_btn[i].normal = shield_btn[i].active;
				
			}
		}
	}
	
	public void start_play()
	{
		// Falls back to the highest unlocked level when no level was chosen, or when play begins
		// from anywhere but the level grid.
		if(GameManager.level_no == 0)
		{
			GameManager.level_no = levels_unlocked;
		}
    	
		if(!is_level_selection)
		{
			GameManager.level_no = levels_unlocked;
		}
		
		 
		is_loading = true;
		
        Zalrotro.IntegrationManager.Instance.EveryLoadingScreen();

        StartCoroutine(load_level());
	}
	
	public void show_ads()
	{
        Zalrotro.IntegrationManager.Instance.HideBanner();	
	}

    /// <summary>
    /// Only a successful "remove_ads" result saves the flag; the handler detaches on success or
    /// failure.
    /// </summary>
    void OnItemPurchased(bool result, string id)
    {
        if (result && id.Equals("remove_ads"))
        {
            PlayerPrefs.SetString("RemoveAds", "true");
        }
        Zalrotro.IntegrationManager.Instance.OnItemPurchased -= OnItemPurchased;
    }
}
