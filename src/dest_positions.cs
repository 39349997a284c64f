using UnityEngine;

/// <summary>
/// The soldiers' firing spots, on the object tagged "dest_pos". A soldier takes the spot with the
/// index of its start point.
/// </summary>
public class dest_positions : MonoBehaviour
{
	public Transform[] dest_pos;
}
