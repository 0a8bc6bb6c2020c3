/// <summary>
/// Single-method contract for a policy that acts on a given Victim.
/// </summary>
public interface IFearPointPolicy
{
    void Apply(Victim victim);
}
