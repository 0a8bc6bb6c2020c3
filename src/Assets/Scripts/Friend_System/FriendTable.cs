using UnityEngine;

/// <summary>
/// Static lookup tables indexed by casting enums to int. Enum values must therefore run
/// contiguously from 0 up to their count.
/// </summary>
public class FriendTable
{
	static bool[,] table;
	static FriendType[,,] associationTable;
	
	public FriendTable ()
	{
		
	}
	
	/// <summary>
	/// Runs once, before any static member is first used, so both tables exist before any lookup.
	/// </summary>
	static FriendTable()
	{
		CreateTable();
		CreateAssociationTable();
	}

	public static bool WillXStickToY(Victim.VictimType x, Victim.VictimType y)
	{
		return table[(int)x, (int)y];
	}

	public static FriendType GetAssociationBetween(Victim x, Victim y)
	{
		// The fear index comes only from x. The result is x's view of y under x's current fear
		// state, and it can differ from y's view of x.
		return associationTable[(int)x.GetVictimType(), (int)y.GetVictimType(), (int)x.GetFear ().GetFearState()];
	}

	static void CreateTable()
	{
		// This method fills up the friend table in order for each victim type.
		// It should ideally be done in a text parsing class that reads in
		// the table from an external file, but it is acceptable to leave it
		// here to reduce complexity.

		// Get number of victims in game
		int numOfVictims = System.Enum.GetValues(typeof(Victim.VictimType)).Length;

		// Create empty table and fill with false values
		table = new bool[numOfVictims, numOfVictims];

		for (int outer = 0; outer < numOfVictims; ++outer)
		{
			for (int inner = 0; inner < numOfVictims; ++inner)
			{
				table[outer, inner] = false;
			}
		}


	}

	public enum FriendType{friend = 0, enemy = 1, indifferent = 2}
	static void CreateAssociationTable()
	{
		// Get number of victims in game
		int numOfVictims = System.Enum.GetValues(typeof(Victim.VictimType)).Length;
		
		// Table sizes follow the enum lengths. A new VictimType or FearState gets rows
		// automatically, but they stay indifferent until set below.
		int numOfFearStates = System.Enum.GetValues (typeof (Fear.FearState)).Length;

		// Create empty table and fill with indifferent values
		associationTable = new FriendType[numOfVictims, numOfVictims, numOfFearStates];
		
		for (int outer = 0; outer < numOfVictims; ++outer)
		{
			for (int inner = 0; inner < numOfVictims; ++inner)
			{
                for (int i = 0; i < numOfFearStates; i++)
                {
					// Every pair in every fear state starts indifferent. Only entries assigned
					// after this loop differ, and the Cop entries assign the same value.
					associationTable[outer, inner, i] = FriendType.indifferent;
				}
			}
		}

		// Woman //

		// Normal //

		// Afraid //

		// The Priest //

		// Normal //

		//Afraid//

		// Wolf //

		// Normal //

		// Afraid //

		// Nun //
		// Normal//

		// Afraid //

		// Old woman //

		// Normal //

		// Afraid //

		// Vampire // 
		// Normal //

		// Afraid //

		// Cop //

		// Normal //
		associationTable[(int)Victim.VictimType.Cop, (int)Victim.VictimType.Cop, (int)Fear.FearState.normal] = FriendType.indifferent;

		// Afraid //
		associationTable[(int)Victim.VictimType.Cop, (int)Victim.VictimType.Cop, (int)Fear.FearState.terrified] = FriendType.indifferent;

		// Zombie //

		// Normal //


		// Afraid //

		// Man 2//
		// Normal //

		// Afraid //

		// Gay //

		// Normal //

		// Afraid //

		// Mouse //

		// Normal //

		// Afraid //

		// Pig //

		// Normal //

		// Afraid //

		}
	
}
