using UnityEngine;

/// <summary>
/// Spends the air strikes and medic packs that the store saved, and keeps the HUD's counts in step
/// with PlayerPrefs. On the object tagged "air_strike_controller".
/// </summary>
public class store_item_controller : MonoBehaviour
{
	private InGameGUI gui_script;

	void Start()
	{
		gui_script = GameObject.FindGameObjectWithTag("ingamegui").GetComponent<InGameGUI>();
		calculate_variable_values();
	}

	public void calculate_variable_values()
	{
		gui_script.set_items_gui_values(PlayerPrefs.GetInt("air_strike_count"), PlayerPrefs.GetInt("medic_pack_count"), PlayerPrefs.GetInt("armour_selected"));
	}

	/// <summary>
	/// One air strike kills every soldier and destroys every heli and humvee.
	/// </summary>
	public void bombard_enemies()
	{
		PlayerPrefs.SetInt("air_strike_count", PlayerPrefs.GetInt("air_strike_count") - 1);
		foreach(GameObject soldier in GameObject.FindGameObjectsWithTag("enemy_soldier"))
		{
			soldier.SendMessage("die_with_air_strike");
		}
		foreach(heli_controller heli in FindObjectsOfType<heli_controller>())
		{
			heli.explode();
		}
		foreach(humvee_controller humvee in FindObjectsOfType<humvee_controller>())
		{
			humvee.explode();
		}
		calculate_variable_values();
	}

	public void use_medic_kit()
	{
		PlayerPrefs.SetInt("medic_pack_count", PlayerPrefs.GetInt("medic_pack_count") - 1);
		GameObject.FindGameObjectWithTag("Player").GetComponent<GameManager>().restore_health();
		calculate_variable_values();
	}
}
