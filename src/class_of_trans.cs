using UnityEngine;

/// <summary>
/// A set of points, on the objects tagged "humvee_spawn_pos", "heli_spawn_pos", "heli_dest_pos",
/// "humvee_dest_pos" and "para_trooper_start".
/// </summary>
public class class_of_trans : MonoBehaviour
{
	public Transform[] trasn;
}
