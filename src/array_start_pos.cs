using UnityEngine;

/// <summary>
/// The soldiers' start points, on the object tagged "env". The spawner uses them in turn.
/// </summary>
public class array_start_pos : MonoBehaviour
{
	public Transform[] array_enemy_pos;
}
