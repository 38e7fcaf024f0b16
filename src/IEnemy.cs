/// <summary>
/// A game element that can be blown up (by a shield, a rocket or a bomb).
/// </summary>
public interface IEnemy
{
	void Explode();
}
