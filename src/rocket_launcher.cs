using UnityEngine;

/// <summary>
/// The player's rocket launcher, on a child of the Player. It holds the level's rockets and the
/// saved ones in InGameGUI.rocket_remaining; one rocket destroys a heli or humvee, one at a time.
/// </summary>
public class rocket_launcher : MonoBehaviour
{
	// Over the 100 health of a heli or humvee, so one rocket destroys either.
	public int rocket_damage;

	private InGameGUI gui_script;

	void Start()
	{
		gui_script = GameObject.FindGameObjectWithTag("ingamegui").GetComponent<InGameGUI>();
		gui_script.rocket_launcher_obj = gameObject;
		// Read after InGameGUI.Start, which adds the saved missiles to the level's rockets.
		gui_script.rocket_remaining = gui_script.total_level_rockets;
		gui_script.should_show_crosshair = true;
		gui_script.StartCoroutine(gui_script.permit_to_fire());
	}

	/// <summary>
	/// Missiles bought in the store during play come back as rockets.
	/// </summary>
	public void increase_rockets(int count)
	{
		gui_script.rocket_remaining += count;
	}

	/// <summary>
	/// Spends one rocket on the target, then waits for permit_to_fire before the next.
	/// </summary>
	public void fire(GameObject target)
	{
		if(gui_script.Mode != 0 || !gui_script.can_fire || gui_script.rocket_remaining <= 0)
			return;
		gui_script.rocket_remaining--;
		gui_script.can_fire = false;
		target.SendMessage("damage", rocket_damage);
		gui_script.StartCoroutine(gui_script.permit_to_fire());
	}
}
