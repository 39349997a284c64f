/// <summary>
/// On the player's bullets and rockets (tag "Bullet"). A soldier hit by one loses its Damage.
/// </summary>
public class Damage : damage_value
{
}
