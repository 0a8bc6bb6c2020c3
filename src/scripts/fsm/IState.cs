/// <summary>
/// Generic state contract with enter, update and exit hooks, plus interruptibility, failure and
/// priority queries.
/// </summary>
public interface IState<T>
{
    void Enter(T agent);
    void Update(T agent);
    void Exit(T agent);
    bool IsInterruptible(T agent);
    bool HasFailed(T agent);
    int GetPriority();
    void OnDrawGizmos();
}
