using UnityEngine;

/// <summary>
/// An enemy bullet or rocket. It flies to target, which the weapon sets right after Instantiate,
/// and on arrival hurts the player by damage if the target lies within 2 units of the player.
/// </summary>
public class enemy_bullet_mover : MonoBehaviour
{
	[HideInInspector]
	public Vector3 target;
	public float speed;
	public int damage;

	private GameObject player;
	private InGameGUI gui_script;

	void Start()
	{
		player = GameObject.FindGameObjectWithTag("Player");
		gui_script = GameObject.FindGameObjectWithTag("ingamegui").GetComponent<InGameGUI>();
	}

	void Update()
	{
		// Frozen like the soldiers and weapons while the GUI is not in play.
		if(gui_script.Mode != 0)
			return;
		transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
		if(transform.position == target)
		{
			if(Vector3.Distance(target, player.transform.position) <= 2f)
			{
				player.GetComponent<GameManager>().damage(damage);
			}
			Destroy(gameObject);
		}
	}
}
