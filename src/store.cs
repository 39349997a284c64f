using UnityEngine;

/// <summary>
/// The store, on the menu object and on the level's GUI object. While is_store_selected is set it
/// owns the screen: the coins, and air strikes, medic packs and missiles, each with its count and a
/// buy button. During play it shows the in-game counts and hands the new ones back on leaving.
/// </summary>
public class store : MonoBehaviour
{
	[HideInInspector]
	public bool is_store_selected;

	public GUISkin skin;
	public Texture2D store_bg;
	public Rect coins_labelR;

	// Indexed like item_keys: air strikes, medic packs, missiles.
	public int[] item_price;
	public Rect[] item_labelR;
	public Rect[] buy_btnR;
	public GUIStyle buy_btn;

	public GUIStyle back_btn;
	public Rect back_btnR;
	public GUIStyle play_btn;
	public Rect play_btnR;

	private string[] item_keys = { "air_strike_count", "medic_pack_count", "saved_missiles" };
	private int[] item_count = new int[3];
	private int total_coins;
	private bool is_game_play;

	void Start()
	{
		get_count_of_items();
	}

	void OnGUI()
	{
		if(!is_store_selected)
			return;

		// Laid out for the same 1280x800 canvas as the menu and the HUD.
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(Screen.width / 1280f, Screen.height / 800f, 1));
		GUI.DrawTexture(new Rect(0, 0, 1280, 800), store_bg);
		GUI.Label(coins_labelR, total_coins.ToString(), skin.customStyles[4]);

		for(int i = 0; i < item_keys.Length; i++)
		{
			GUI.Label(item_labelR[i], item_count[i].ToString(), skin.customStyles[4]);
			// Too few coins buys nothing.
			if(GUI.Button(buy_btnR[i], item_price[i].ToString(), buy_btn) && total_coins >= item_price[i])
			{
				total_coins -= item_price[i];
				PlayerPrefs.SetInt("total_coins", total_coins);
				PlayerPrefs.SetInt(item_keys[i], PlayerPrefs.GetInt(item_keys[i]) + 1);
				item_count[i]++;
			}
		}

		if(GUI.Button(back_btnR, string.Empty, back_btn))
		{
			is_store_selected = false;
			if(is_game_play)
			{
				gameObject.SendMessage("refresh_values");
			}
		}

		// Play is offered on the menu and after the level's end, not during play.
		if(!is_game_play && GUI.Button(play_btnR, string.Empty, play_btn))
		{
			gameObject.SendMessage("start_play");
		}
	}

	public void get_count_of_items()
	{
		total_coins = PlayerPrefs.GetInt("total_coins");
		for(int i = 0; i < item_keys.Length; i++)
		{
			item_count[i] = PlayerPrefs.GetInt(item_keys[i]);
		}
	}

	/// <summary>
	/// Opened during play: shows the player's counts in the level instead of the saved ones.
	/// </summary>
	public void set_count_ingame(int medic_packs, int rockets, int air_strikes)
	{
		item_count = new int[] { air_strikes, medic_packs, rockets };
		is_game_play = true;
	}

	/// <summary>
	/// The level has ended, so the store offers play again.
	/// </summary>
	public void make_game_play_false()
	{
		is_game_play = false;
	}
}
