using UnityEngine;

/// <summary>
/// Drives to a humvee_dest_pos point on its NavMeshAgent; its weapon, a child, opens fire once in
/// range. Like the heli it has 100 health and is counted once when destroyed.
/// </summary>
public class humvee_controller : MonoBehaviour
{
	public GameObject air_strike_explosion;

	private bool is_destroyed;
	private int total_health = 100;
	private int my_pos_id = -1;

	void Start()
	{
		class_of_trans script = GameObject.FindGameObjectWithTag("humvee_dest_pos").GetComponent<class_of_trans>();
		int rand = my_pos_id;
		// my_pos_id comes from the spawner before Start. If it is -1 or out of range, a random
		// point is used.
		if(my_pos_id == -1 || my_pos_id >= script.trasn.Length)
		{
			rand = Random.Range(0, script.trasn.Length);
		}
		GetComponent<NavMeshAgent>().SetDestination(script.trasn[rand].position);
	}

	/// <summary>
	/// Removes the humvee at once. The flag makes sure it is counted only once.
	/// </summary>
	public void explode()
	{
		if(!is_destroyed)
		{
			is_destroyed = true;
			GameManager.humvee_destroyed++;
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Destroyed once its health drops strictly below zero.
	/// </summary>
	public void damage(int damage_amount)
	{
		if(is_destroyed)
		{
			return;
		}
		total_health -= damage_amount;
		if(total_health < 0)
		{
			if(air_strike_explosion != null)
			{
				Instantiate(air_strike_explosion, transform.position, Quaternion.identity);
			}
			explode();
		}
	}

	public void set_spawn_id(int id)
	{
		my_pos_id = id;
	}
}
