using UnityEngine;

namespace UnitySteer
{
	/// <summary>  
	/// A specialized position on a path.  
	/// </summary>  
	public struct PathRelativePosition
	{
		/// <summary>
		/// 0.0 means at position on segment, 1.0 means at exactly the next position on the path (begins next segment), -1.0 means exactly at the previous position on the path.
		/// </summary>
		public float outside;

		public Vector3 tangent;

		/// <summary>
		/// The segment this position refers to; outside is measured relative to it.
		/// </summary>
		public int segmentIndex;
	}
}
