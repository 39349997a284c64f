using UnityEngine;

/// <summary>
/// The level's statics, and on the player of scene "1" the player's damage. The counters are reset
/// at each level load; level_no carries the picked level from the menu and to the next level.
/// </summary>
public class GameManager : MonoBehaviour
{
	public static int level_no;
	public static int soldier_killed;
	public static int humvee_destroyed;
	public static int heli_destroyed;
	public static bool waves_completed;

	private int player_damage;
	private InGameGUI gui_script;

	void Awake()
	{
		soldier_killed = 0;
		humvee_destroyed = 0;
		heli_destroyed = 0;
		waves_completed = false;
		// A shield from the menu starts the damage below zero, which the HUD shows as shield.
		player_damage = -main_menu.shield_value;
	}

	void Start()
	{
		gui_script = GameObject.FindGameObjectWithTag("ingamegui").GetComponent<InGameGUI>();
		gui_script.health_changes(player_damage);
	}

	/// <summary>
	/// The level is won once all waves are out and no soldier, heli or humvee is left.
	/// </summary>
	void Update()
	{
		if(waves_completed && GameObject.FindGameObjectsWithTag("enemy_soldier").Length == 0
			&& FindObjectsOfType<heli_controller>().Length == 0 && FindObjectsOfType<humvee_controller>().Length == 0)
		{
			gui_script.game_is_ended(true);
		}
	}

	/// <summary>
	/// A hit from an enemy bullet or rocket. At 100 damage or more the level is lost.
	/// </summary>
	public void damage(int damage_amount)
	{
		player_damage += damage_amount;
		gui_script.health_changes(player_damage);
		if(player_damage >= 100)
		{
			gui_script.game_is_ended(false);
		}
	}

	/// <summary>
	/// The medic pack: health back to 100, and a shield is kept.
	/// </summary>
	public void restore_health()
	{
		if(player_damage > 0)
		{
			player_damage = 0;
		}
		gui_script.health_changes(player_damage);
	}
}
