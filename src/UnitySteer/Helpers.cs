namespace UnitySteer.Helpers
{
	/// <summary>
	/// Handlers receive the whole SteeringEvent wrapper rather than a bare T.
	/// </summary>
	public delegate void SteeringEventHandler<T>(SteeringEvent<T> e);
	
	/// <summary>
	/// A tickable object.
	/// </summary>
	public interface ITick
	{
		Tick Tick { get; }
	}
}
