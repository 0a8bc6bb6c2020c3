using UnityEngine;
using System;

namespace UnitySteer
{  
	/// <summary>  
	/// Delegate used to create obstacles with callers specific logic for type of obstacle to create  
	/// </summary>  
	/// <remarks>  
	/// Used by all mechanism to sense obstacles  
	/// </remarks>  
	public delegate Obstacle ObstacleFactory(GameObject go);
}
