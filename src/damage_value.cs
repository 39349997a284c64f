using UnityEngine;

/// <summary>
/// Declares the Damage field for the Damage component, since C# allows no member named like its
/// class.
/// </summary>
public class damage_value : MonoBehaviour
{
	public int Damage;
}
