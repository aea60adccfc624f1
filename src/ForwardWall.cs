/// <summary>
/// Adds nothing to GameUnit; only its type sets it apart.
/// </summary>
public class ForwardWall : GameUnit
{
}
