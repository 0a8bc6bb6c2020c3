using UnityEngine;
using AssemblyCSharp;

public class FriendTable
{
	static bool[,] table;
	static FriendType[,,] associationTable;
	
	public FriendTable ()
	{
		
	}
	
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
		FriendType output = associationTable[(int)x.GetVictimType(), (int)y.GetVictimType(), (int)x.GetFear ().GetFearState()];
		return output;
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

		table[(int)Victim.VictimType.Wolf, (int)Victim.VictimType.Cop] = true;
		table[(int)Victim.VictimType.Wolf, (int)Victim.VictimType.Man2] = true;
		table[(int)Victim.VictimType.Wolf, (int)Victim.VictimType.Gay] = true;

		table[(int)Victim.VictimType.Priest, (int)Victim.VictimType.Mouse] = true;
		table[(int)Victim.VictimType.Priest, (int)Victim.VictimType.Vampire] = true;
		table[(int)Victim.VictimType.Priest, (int)Victim.VictimType.Pig] = true;

		table[(int)Victim.VictimType.Woman, (int)Victim.VictimType.Zombie] = true;
		table[(int)Victim.VictimType.Woman, (int)Victim.VictimType.Cop] = true;
		table[(int)Victim.VictimType.Woman, (int)Victim.VictimType.Vampire] = true;
		table[(int)Victim.VictimType.Woman, (int)Victim.VictimType.Nun] = true;

		table[(int)Victim.VictimType.Vampire, (int)Victim.VictimType.Zombie] = true;
		table[(int)Victim.VictimType.Vampire, (int)Victim.VictimType.Cop] = true;
		table[(int)Victim.VictimType.Vampire, (int)Victim.VictimType.Woman] = true;
		table[(int)Victim.VictimType.Vampire, (int)Victim.VictimType.Mouse] = true;
		table[(int)Victim.VictimType.Vampire, (int)Victim.VictimType.Priest] = true;
		table[(int)Victim.VictimType.Vampire, (int)Victim.VictimType.Pig] = true;

		table[(int)Victim.VictimType.Nun, (int)Victim.VictimType.Vampire] = true;

		table[(int)Victim.VictimType.Cop, (int)Victim.VictimType.Wolf] = true;
		table[(int)Victim.VictimType.Cop, (int)Victim.VictimType.Vampire] = true;
		table[(int)Victim.VictimType.Cop, (int)Victim.VictimType.Gay] = true;
		table[(int)Victim.VictimType.Cop, (int)Victim.VictimType.Old_Woman] = true;

		table[(int)Victim.VictimType.Man2, (int)Victim.VictimType.Cop] = true;
		table[(int)Victim.VictimType.Man2, (int)Victim.VictimType.Wolf] = true;
		table[(int)Victim.VictimType.Man2, (int)Victim.VictimType.Gay] = true;

		table[(int)Victim.VictimType.Gay, (int)Victim.VictimType.Cop] = true;
		table[(int)Victim.VictimType.Gay, (int)Victim.VictimType.Wolf] = true;
		table[(int)Victim.VictimType.Gay, (int)Victim.VictimType.Old_Woman] = true;

		table[(int)Victim.VictimType.Zombie, (int)Victim.VictimType.Cop] = true;
		table[(int)Victim.VictimType.Zombie, (int)Victim.VictimType.Woman] = true;
		table[(int)Victim.VictimType.Zombie, (int)Victim.VictimType.Vampire] = true;
		table[(int)Victim.VictimType.Zombie, (int)Victim.VictimType.Nun] = true;

		table[(int)Victim.VictimType.Mouse, (int)Victim.VictimType.Priest] = true;
		table[(int)Victim.VictimType.Mouse, (int)Victim.VictimType.Pig] = true;
		table[(int)Victim.VictimType.Mouse, (int)Victim.VictimType.Vampire] = true;
		table[(int)Victim.VictimType.Mouse, (int)Victim.VictimType.Old_Woman] = true;

		table[(int)Victim.VictimType.Pig, (int)Victim.VictimType.Priest] = true;
		table[(int)Victim.VictimType.Pig, (int)Victim.VictimType.Nun] = true;
		table[(int)Victim.VictimType.Pig, (int)Victim.VictimType.Vampire] = true;
		table[(int)Victim.VictimType.Pig, (int)Victim.VictimType.Mouse] = true;

		table[(int)Victim.VictimType.Old_Woman, (int)Victim.VictimType.Gay] = true;
		table[(int)Victim.VictimType.Old_Woman, (int)Victim.VictimType.Mouse] = true;
	}

	public enum FriendType{friend = 0, enemy = 1, indifferent = 2}
	static void CreateAssociationTable()
	{
		// Get number of victims in game
		int numOfVictims = System.Enum.GetValues(typeof(Victim.VictimType)).Length;
		
		int numOfFearStates = System.Enum.GetValues (typeof (Fear.FearState)).Length;

		// Create empty table and fill with indifferent values
		associationTable = new FriendType[numOfVictims, numOfVictims, numOfFearStates];
		
		for (int outer = 0; outer < numOfVictims; ++outer)
		{
			for (int inner = 0; inner < numOfVictims; ++inner)
			{
                for (int i = 0; i < numOfFearStates; i++)
                {
					associationTable[outer, inner, i] = FriendType.indifferent;
				}
			}
		}

		// Woman //

		// Normal //
		associationTable[(int)Victim.VictimType.Woman, (int)Victim.VictimType.Woman, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Woman, (int)Victim.VictimType.Priest, (int)Fear.FearState.Normal] = FriendType.friend;
		associationTable[(int)Victim.VictimType.Woman, (int)Victim.VictimType.Nun, (int)Fear.FearState.Normal] = FriendType.friend;
		associationTable[(int)Victim.VictimType.Woman, (int)Victim.VictimType.Vampire, (int)Fear.FearState.Normal] = FriendType.friend;
		associationTable[(int)Victim.VictimType.Woman, (int)Victim.VictimType.Wolf, (int)Fear.FearState.Normal] = FriendType.enemy;
		associationTable[(int)Victim.VictimType.Woman, (int)Victim.VictimType.Cop, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Woman, (int)Victim.VictimType.Zombie, (int)Fear.FearState.Normal] = FriendType.friend;
		associationTable[(int)Victim.VictimType.Woman, (int)Victim.VictimType.Man2, (int)Fear.FearState.Normal] = FriendType.enemy;
		associationTable[(int)Victim.VictimType.Woman, (int)Victim.VictimType.Old_Woman, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Woman, (int)Victim.VictimType.Gay, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Woman, (int)Victim.VictimType.Mouse, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Woman, (int)Victim.VictimType.Pig, (int)Fear.FearState.Normal] = FriendType.friend;

		// Afraid //
		associationTable[(int)Victim.VictimType.Woman, (int)Victim.VictimType.Woman, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Woman, (int)Victim.VictimType.Priest, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Woman, (int)Victim.VictimType.Nun, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Woman, (int)Victim.VictimType.Vampire, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Woman, (int)Victim.VictimType.Wolf, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Woman, (int)Victim.VictimType.Cop, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Woman, (int)Victim.VictimType.Zombie, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Woman, (int)Victim.VictimType.Man2, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Woman, (int)Victim.VictimType.Old_Woman, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Woman, (int)Victim.VictimType.Gay, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Woman, (int)Victim.VictimType.Mouse, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Woman, (int)Victim.VictimType.Pig, (int)Fear.FearState.Afraid] = FriendType.indifferent;

		// The Priest //

		// Normal //
		associationTable[(int)Victim.VictimType.Priest, (int)Victim.VictimType.Woman, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Priest, (int)Victim.VictimType.Priest, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Priest, (int)Victim.VictimType.Nun, (int)Fear.FearState.Normal] = FriendType.friend;
		associationTable[(int)Victim.VictimType.Priest, (int)Victim.VictimType.Vampire, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Priest, (int)Victim.VictimType.Wolf, (int)Fear.FearState.Normal] = FriendType.enemy;
		associationTable[(int)Victim.VictimType.Priest, (int)Victim.VictimType.Cop, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Priest, (int)Victim.VictimType.Zombie, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Priest, (int)Victim.VictimType.Man2, (int)Fear.FearState.Normal] = FriendType.enemy;
		associationTable[(int)Victim.VictimType.Priest, (int)Victim.VictimType.Old_Woman, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Priest, (int)Victim.VictimType.Gay, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Priest, (int)Victim.VictimType.Mouse, (int)Fear.FearState.Normal] = FriendType.friend;
		associationTable[(int)Victim.VictimType.Priest, (int)Victim.VictimType.Pig, (int)Fear.FearState.Normal] = FriendType.friend;

		//Afraid//
		associationTable[(int)Victim.VictimType.Priest, (int)Victim.VictimType.Woman, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Priest, (int)Victim.VictimType.Priest, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Priest, (int)Victim.VictimType.Nun, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Priest, (int)Victim.VictimType.Vampire, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Priest, (int)Victim.VictimType.Wolf, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Priest, (int)Victim.VictimType.Cop, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Priest, (int)Victim.VictimType.Zombie, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Priest, (int)Victim.VictimType.Man2, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Priest, (int)Victim.VictimType.Old_Woman, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Priest, (int)Victim.VictimType.Gay, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Priest, (int)Victim.VictimType.Mouse, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Priest, (int)Victim.VictimType.Pig, (int)Fear.FearState.Afraid] = FriendType.indifferent;

		// Wolf //

		// Normal //
		associationTable[(int)Victim.VictimType.Wolf, (int)Victim.VictimType.Woman, (int)Fear.FearState.Normal] = FriendType.enemy;
		associationTable[(int)Victim.VictimType.Wolf, (int)Victim.VictimType.Priest, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Wolf, (int)Victim.VictimType.Nun, (int)Fear.FearState.Normal] = FriendType.enemy;
		associationTable[(int)Victim.VictimType.Wolf, (int)Victim.VictimType.Vampire, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Wolf, (int)Victim.VictimType.Wolf, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Wolf, (int)Victim.VictimType.Cop, (int)Fear.FearState.Normal] = FriendType.friend;
		associationTable[(int)Victim.VictimType.Wolf, (int)Victim.VictimType.Zombie, (int)Fear.FearState.Normal] = FriendType.enemy;
		associationTable[(int)Victim.VictimType.Wolf, (int)Victim.VictimType.Man2, (int)Fear.FearState.Normal] = FriendType.friend;
		associationTable[(int)Victim.VictimType.Wolf, (int)Victim.VictimType.Old_Woman, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Wolf, (int)Victim.VictimType.Gay, (int)Fear.FearState.Normal] = FriendType.friend;
		associationTable[(int)Victim.VictimType.Wolf, (int)Victim.VictimType.Mouse, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Wolf, (int)Victim.VictimType.Pig, (int)Fear.FearState.Normal] = FriendType.enemy;

		// Afraid //
		associationTable[(int)Victim.VictimType.Wolf, (int)Victim.VictimType.Woman, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Wolf, (int)Victim.VictimType.Priest, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Wolf, (int)Victim.VictimType.Nun, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Wolf, (int)Victim.VictimType.Vampire, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Wolf, (int)Victim.VictimType.Wolf, (int)Fear.FearState.Afraid] =  FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Wolf, (int)Victim.VictimType.Cop, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Wolf, (int)Victim.VictimType.Zombie, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Wolf, (int)Victim.VictimType.Man2, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Wolf, (int)Victim.VictimType.Old_Woman, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Wolf, (int)Victim.VictimType.Gay, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Wolf, (int)Victim.VictimType.Mouse, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Wolf, (int)Victim.VictimType.Pig, (int)Fear.FearState.Afraid] = FriendType.indifferent;

		// Nun //
		// Normal//
		associationTable[(int)Victim.VictimType.Nun, (int)Victim.VictimType.Woman, (int)Fear.FearState.Normal] = FriendType.friend;
		associationTable[(int)Victim.VictimType.Nun, (int)Victim.VictimType.Priest, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Nun, (int)Victim.VictimType.Nun, (int)Fear.FearState.Normal] = FriendType.friend;
		associationTable[(int)Victim.VictimType.Nun, (int)Victim.VictimType.Vampire, (int)Fear.FearState.Normal] = FriendType.friend;
		associationTable[(int)Victim.VictimType.Nun, (int)Victim.VictimType.Wolf, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Nun, (int)Victim.VictimType.Cop, (int)Fear.FearState.Normal] = FriendType.enemy;
		associationTable[(int)Victim.VictimType.Nun, (int)Victim.VictimType.Zombie, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Nun, (int)Victim.VictimType.Man2, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Nun, (int)Victim.VictimType.Old_Woman, (int)Fear.FearState.Normal] = FriendType.enemy;
		associationTable[(int)Victim.VictimType.Nun, (int)Victim.VictimType.Gay, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Nun, (int)Victim.VictimType.Mouse, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Nun, (int)Victim.VictimType.Pig, (int)Fear.FearState.Normal] = FriendType.indifferent;

		// Afraid //
		associationTable[(int)Victim.VictimType.Nun, (int)Victim.VictimType.Woman, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Nun, (int)Victim.VictimType.Priest, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Nun, (int)Victim.VictimType.Nun, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Nun, (int)Victim.VictimType.Vampire, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Nun, (int)Victim.VictimType.Wolf, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Nun, (int)Victim.VictimType.Cop, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Nun, (int)Victim.VictimType.Zombie, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Nun, (int)Victim.VictimType.Man2, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Nun, (int)Victim.VictimType.Old_Woman, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Nun, (int)Victim.VictimType.Gay, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Nun, (int)Victim.VictimType.Mouse, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Nun, (int)Victim.VictimType.Pig, (int)Fear.FearState.Afraid] = FriendType.indifferent;

		// Old woman //

		// Normal //
		associationTable[(int)Victim.VictimType.Old_Woman, (int)Victim.VictimType.Woman, (int)Fear.FearState.Normal] = FriendType.enemy;
		associationTable[(int)Victim.VictimType.Old_Woman, (int)Victim.VictimType.Priest, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Old_Woman, (int)Victim.VictimType.Nun, (int)Fear.FearState.Normal] = FriendType.enemy;
		associationTable[(int)Victim.VictimType.Old_Woman, (int)Victim.VictimType.Vampire, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Old_Woman, (int)Victim.VictimType.Wolf, (int)Fear.FearState.Normal] = FriendType.friend;
		associationTable[(int)Victim.VictimType.Old_Woman, (int)Victim.VictimType.Cop, (int)Fear.FearState.Normal] = FriendType.friend;
		associationTable[(int)Victim.VictimType.Old_Woman, (int)Victim.VictimType.Zombie, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Old_Woman, (int)Victim.VictimType.Man2, (int)Fear.FearState.Normal] = FriendType.friend;
		associationTable[(int)Victim.VictimType.Old_Woman, (int)Victim.VictimType.Old_Woman, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Old_Woman, (int)Victim.VictimType.Gay, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Old_Woman, (int)Victim.VictimType.Mouse, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Old_Woman, (int)Victim.VictimType.Pig, (int)Fear.FearState.Normal] = FriendType.enemy;

		// Afraid //
		associationTable[(int)Victim.VictimType.Old_Woman, (int)Victim.VictimType.Woman, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Old_Woman, (int)Victim.VictimType.Priest, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Old_Woman, (int)Victim.VictimType.Nun, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Old_Woman, (int)Victim.VictimType.Vampire, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Old_Woman, (int)Victim.VictimType.Wolf, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Old_Woman, (int)Victim.VictimType.Cop, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Old_Woman, (int)Victim.VictimType.Zombie, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Old_Woman, (int)Victim.VictimType.Man2, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Old_Woman, (int)Victim.VictimType.Old_Woman, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Old_Woman, (int)Victim.VictimType.Gay, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Old_Woman, (int)Victim.VictimType.Mouse, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Old_Woman, (int)Victim.VictimType.Pig, (int)Fear.FearState.Afraid] = FriendType.indifferent;

		// Vampire // 
		// Normal //
		associationTable[(int)Victim.VictimType.Vampire, (int)Victim.VictimType.Woman, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Vampire, (int)Victim.VictimType.Priest, (int)Fear.FearState.Normal] = FriendType.friend;
		associationTable[(int)Victim.VictimType.Vampire, (int)Victim.VictimType.Nun, (int)Fear.FearState.Normal] = FriendType.friend;
		associationTable[(int)Victim.VictimType.Vampire, (int)Victim.VictimType.Vampire, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Vampire, (int)Victim.VictimType.Wolf, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Vampire, (int)Victim.VictimType.Cop, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Vampire, (int)Victim.VictimType.Zombie, (int)Fear.FearState.Normal] = FriendType.friend;
		associationTable[(int)Victim.VictimType.Vampire, (int)Victim.VictimType.Man2, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Vampire, (int)Victim.VictimType.Old_Woman, (int)Fear.FearState.Normal] = FriendType.friend;
		associationTable[(int)Victim.VictimType.Vampire, (int)Victim.VictimType.Gay, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Vampire, (int)Victim.VictimType.Mouse, (int)Fear.FearState.Normal] = FriendType.friend;
		associationTable[(int)Victim.VictimType.Vampire, (int)Victim.VictimType.Pig, (int)Fear.FearState.Normal] = FriendType.indifferent;

		// Afraid //
		associationTable[(int)Victim.VictimType.Vampire, (int)Victim.VictimType.Woman, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Vampire, (int)Victim.VictimType.Priest, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Vampire, (int)Victim.VictimType.Nun, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Vampire, (int)Victim.VictimType.Vampire, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Vampire, (int)Victim.VictimType.Wolf, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Vampire, (int)Victim.VictimType.Cop, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Vampire, (int)Victim.VictimType.Zombie, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Vampire, (int)Victim.VictimType.Man2, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Vampire, (int)Victim.VictimType.Old_Woman, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Vampire, (int)Victim.VictimType.Gay, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Vampire, (int)Victim.VictimType.Mouse, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Vampire, (int)Victim.VictimType.Pig, (int)Fear.FearState.Afraid] = FriendType.indifferent;

		// Cop //

		// Normal //
		associationTable[(int)Victim.VictimType.Cop, (int)Victim.VictimType.Woman, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Cop, (int)Victim.VictimType.Priest, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Cop, (int)Victim.VictimType.Nun, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Cop, (int)Victim.VictimType.Vampire, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Cop, (int)Victim.VictimType.Wolf, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Cop, (int)Victim.VictimType.Cop, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Cop, (int)Victim.VictimType.Zombie, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Cop, (int)Victim.VictimType.Man2, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Cop, (int)Victim.VictimType.Old_Woman, (int)Fear.FearState.Normal] = FriendType.friend;
		associationTable[(int)Victim.VictimType.Cop, (int)Victim.VictimType.Gay, (int)Fear.FearState.Normal] = FriendType.friend;
		associationTable[(int)Victim.VictimType.Cop, (int)Victim.VictimType.Mouse, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Cop, (int)Victim.VictimType.Pig, (int)Fear.FearState.Normal] = FriendType.indifferent;

		// Afraid //
		associationTable[(int)Victim.VictimType.Cop, (int)Victim.VictimType.Woman, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Cop, (int)Victim.VictimType.Priest, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Cop, (int)Victim.VictimType.Nun, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Cop, (int)Victim.VictimType.Vampire, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Cop, (int)Victim.VictimType.Wolf, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Cop, (int)Victim.VictimType.Cop, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Cop, (int)Victim.VictimType.Zombie, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Cop, (int)Victim.VictimType.Man2, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Cop, (int)Victim.VictimType.Old_Woman, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Cop, (int)Victim.VictimType.Gay, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Cop, (int)Victim.VictimType.Mouse, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Cop, (int)Victim.VictimType.Pig, (int)Fear.FearState.Afraid] = FriendType.indifferent;

		// Zombie //

		// Normal //
		associationTable[(int)Victim.VictimType.Zombie, (int)Victim.VictimType.Woman, (int)Fear.FearState.Normal] = FriendType.friend;
		associationTable[(int)Victim.VictimType.Zombie, (int)Victim.VictimType.Priest, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Zombie, (int)Victim.VictimType.Nun, (int)Fear.FearState.Normal] = FriendType.friend;
		associationTable[(int)Victim.VictimType.Zombie, (int)Victim.VictimType.Vampire, (int)Fear.FearState.Normal] = FriendType.friend;
		associationTable[(int)Victim.VictimType.Zombie, (int)Victim.VictimType.Wolf, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Zombie, (int)Victim.VictimType.Cop, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Zombie, (int)Victim.VictimType.Zombie, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Zombie, (int)Victim.VictimType.Man2, (int)Fear.FearState.Normal] = FriendType.enemy;
		associationTable[(int)Victim.VictimType.Zombie, (int)Victim.VictimType.Old_Woman, (int)Fear.FearState.Normal] = FriendType.enemy;
		associationTable[(int)Victim.VictimType.Zombie, (int)Victim.VictimType.Gay, (int)Fear.FearState.Normal] = FriendType.enemy;
		associationTable[(int)Victim.VictimType.Zombie, (int)Victim.VictimType.Mouse, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Zombie, (int)Victim.VictimType.Pig, (int)Fear.FearState.Normal] = FriendType.indifferent;


		// Afraid //
		associationTable[(int)Victim.VictimType.Zombie, (int)Victim.VictimType.Woman, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Zombie, (int)Victim.VictimType.Priest, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Zombie, (int)Victim.VictimType.Nun, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Zombie, (int)Victim.VictimType.Vampire, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Zombie, (int)Victim.VictimType.Wolf, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Zombie, (int)Victim.VictimType.Cop, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Zombie, (int)Victim.VictimType.Zombie, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Zombie, (int)Victim.VictimType.Man2, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Zombie, (int)Victim.VictimType.Old_Woman, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Zombie, (int)Victim.VictimType.Gay, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Zombie, (int)Victim.VictimType.Mouse, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Zombie, (int)Victim.VictimType.Pig, (int)Fear.FearState.Afraid] = FriendType.indifferent;

		// Man 2//
		// Normal //
		associationTable[(int)Victim.VictimType.Man2, (int)Victim.VictimType.Woman, (int)Fear.FearState.Normal] = FriendType.enemy;
		associationTable[(int)Victim.VictimType.Man2, (int)Victim.VictimType.Priest, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Man2, (int)Victim.VictimType.Nun, (int)Fear.FearState.Normal] = FriendType.enemy;
		associationTable[(int)Victim.VictimType.Man2, (int)Victim.VictimType.Vampire, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Man2, (int)Victim.VictimType.Wolf, (int)Fear.FearState.Normal] = FriendType.friend;
		associationTable[(int)Victim.VictimType.Man2, (int)Victim.VictimType.Cop, (int)Fear.FearState.Normal] = FriendType.friend;
		associationTable[(int)Victim.VictimType.Man2, (int)Victim.VictimType.Zombie, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Man2, (int)Victim.VictimType.Man2, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Man2, (int)Victim.VictimType.Old_Woman, (int)Fear.FearState.Normal] = FriendType.friend;
		associationTable[(int)Victim.VictimType.Man2, (int)Victim.VictimType.Gay, (int)Fear.FearState.Normal] = FriendType.enemy;
		associationTable[(int)Victim.VictimType.Man2, (int)Victim.VictimType.Mouse, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Man2, (int)Victim.VictimType.Pig, (int)Fear.FearState.Normal] = FriendType.enemy;

		// Afraid //
		associationTable[(int)Victim.VictimType.Man2, (int)Victim.VictimType.Woman, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Man2, (int)Victim.VictimType.Priest, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Man2, (int)Victim.VictimType.Nun, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Man2, (int)Victim.VictimType.Vampire, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Man2, (int)Victim.VictimType.Wolf, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Man2, (int)Victim.VictimType.Cop, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Man2, (int)Victim.VictimType.Zombie, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Man2, (int)Victim.VictimType.Man2, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Man2, (int)Victim.VictimType.Old_Woman, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Man2, (int)Victim.VictimType.Gay, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Man2, (int)Victim.VictimType.Mouse, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Man2, (int)Victim.VictimType.Pig, (int)Fear.FearState.Afraid] = FriendType.indifferent;

		// Gay //

		// Normal //
		associationTable[(int)Victim.VictimType.Gay, (int)Victim.VictimType.Woman, (int)Fear.FearState.Normal] = FriendType.enemy;
		associationTable[(int)Victim.VictimType.Gay, (int)Victim.VictimType.Priest, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Gay, (int)Victim.VictimType.Nun, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Gay, (int)Victim.VictimType.Vampire, (int)Fear.FearState.Normal] = FriendType.friend;
		associationTable[(int)Victim.VictimType.Gay, (int)Victim.VictimType.Wolf, (int)Fear.FearState.Normal] = FriendType.friend;
		associationTable[(int)Victim.VictimType.Gay, (int)Victim.VictimType.Cop, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Gay, (int)Victim.VictimType.Zombie, (int)Fear.FearState.Normal] = FriendType.enemy;
		associationTable[(int)Victim.VictimType.Gay, (int)Victim.VictimType.Man2, (int)Fear.FearState.Normal] = FriendType.enemy;
		associationTable[(int)Victim.VictimType.Gay, (int)Victim.VictimType.Old_Woman, (int)Fear.FearState.Normal] = FriendType.enemy;
		associationTable[(int)Victim.VictimType.Gay, (int)Victim.VictimType.Gay, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Gay, (int)Victim.VictimType.Mouse, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Gay, (int)Victim.VictimType.Pig, (int)Fear.FearState.Normal] = FriendType.indifferent;

		// Afraid //
		associationTable[(int)Victim.VictimType.Gay, (int)Victim.VictimType.Woman, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Gay, (int)Victim.VictimType.Priest, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Gay, (int)Victim.VictimType.Nun, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Gay, (int)Victim.VictimType.Vampire, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Gay, (int)Victim.VictimType.Wolf, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Gay, (int)Victim.VictimType.Cop, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Gay, (int)Victim.VictimType.Zombie, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Gay, (int)Victim.VictimType.Man2, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Gay, (int)Victim.VictimType.Old_Woman, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Gay, (int)Victim.VictimType.Gay, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Gay, (int)Victim.VictimType.Mouse, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Gay, (int)Victim.VictimType.Pig, (int)Fear.FearState.Afraid] = FriendType.indifferent;

		// Mouse //

		// Normal //
		associationTable[(int)Victim.VictimType.Mouse, (int)Victim.VictimType.Woman, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Mouse, (int)Victim.VictimType.Priest, (int)Fear.FearState.Normal] = FriendType.friend;
		associationTable[(int)Victim.VictimType.Mouse, (int)Victim.VictimType.Nun, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Mouse, (int)Victim.VictimType.Vampire, (int)Fear.FearState.Normal] = FriendType.friend;
		associationTable[(int)Victim.VictimType.Mouse, (int)Victim.VictimType.Wolf, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Mouse, (int)Victim.VictimType.Cop, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Mouse, (int)Victim.VictimType.Zombie, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Mouse, (int)Victim.VictimType.Man2, (int)Fear.FearState.Normal] = FriendType.enemy;
		associationTable[(int)Victim.VictimType.Mouse, (int)Victim.VictimType.Old_Woman, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Mouse, (int)Victim.VictimType.Gay, (int)Fear.FearState.Normal] = FriendType.enemy;
		associationTable[(int)Victim.VictimType.Mouse, (int)Victim.VictimType.Mouse, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Mouse, (int)Victim.VictimType.Pig, (int)Fear.FearState.Normal] = FriendType.indifferent;

		// Afraid //
		associationTable[(int)Victim.VictimType.Mouse, (int)Victim.VictimType.Woman, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Mouse, (int)Victim.VictimType.Priest, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Mouse, (int)Victim.VictimType.Nun, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Mouse, (int)Victim.VictimType.Vampire, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Mouse, (int)Victim.VictimType.Wolf, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Mouse, (int)Victim.VictimType.Cop, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Mouse, (int)Victim.VictimType.Zombie, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Mouse, (int)Victim.VictimType.Man2, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Mouse, (int)Victim.VictimType.Old_Woman, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Mouse, (int)Victim.VictimType.Gay, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Mouse, (int)Victim.VictimType.Mouse, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Mouse, (int)Victim.VictimType.Pig, (int)Fear.FearState.Afraid] = FriendType.indifferent;

		// Pig //

		// Normal //
		associationTable[(int)Victim.VictimType.Pig, (int)Victim.VictimType.Woman, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Pig, (int)Victim.VictimType.Priest, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Pig, (int)Victim.VictimType.Nun, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Pig, (int)Victim.VictimType.Vampire, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Pig, (int)Victim.VictimType.Wolf, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Pig, (int)Victim.VictimType.Cop, (int)Fear.FearState.Normal] = FriendType.enemy;
		associationTable[(int)Victim.VictimType.Pig, (int)Victim.VictimType.Zombie, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Pig, (int)Victim.VictimType.Man2, (int)Fear.FearState.Normal] = FriendType.enemy;
		associationTable[(int)Victim.VictimType.Pig, (int)Victim.VictimType.Old_Woman, (int)Fear.FearState.Normal] = FriendType.enemy;
		associationTable[(int)Victim.VictimType.Pig, (int)Victim.VictimType.Gay, (int)Fear.FearState.Normal] = FriendType.enemy;
		associationTable[(int)Victim.VictimType.Pig, (int)Victim.VictimType.Mouse, (int)Fear.FearState.Normal] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Pig, (int)Victim.VictimType.Pig, (int)Fear.FearState.Normal] = FriendType.indifferent;

		// Afraid //
		associationTable[(int)Victim.VictimType.Pig, (int)Victim.VictimType.Woman, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Pig, (int)Victim.VictimType.Priest, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Pig, (int)Victim.VictimType.Nun, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Pig, (int)Victim.VictimType.Vampire, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Pig, (int)Victim.VictimType.Wolf, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Pig, (int)Victim.VictimType.Cop, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Pig, (int)Victim.VictimType.Zombie, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Pig, (int)Victim.VictimType.Man2, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Pig, (int)Victim.VictimType.Old_Woman, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Pig, (int)Victim.VictimType.Gay, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Pig, (int)Victim.VictimType.Mouse, (int)Fear.FearState.Afraid] = FriendType.indifferent;
		associationTable[(int)Victim.VictimType.Pig, (int)Victim.VictimType.Pig, (int)Fear.FearState.Afraid] = FriendType.indifferent;

		}
	
}
