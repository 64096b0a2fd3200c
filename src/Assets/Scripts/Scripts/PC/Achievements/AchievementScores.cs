/*
 * A flat, serializable set of integer counters and arrays. The constructor gives fanat an empty
 * array and resources four zeroed slots, so neither array is null once an instance is built.
 */
using UnityEngine;

[System.Serializable]
public class AchievementScores {
	public int[] resources;
	public int wizard, repairman, modernizer, hero;
	public int[] fanat;
	public int treefriends;

	
	public int Winner, Excellence;
	public int Level1, Level2, Level3, Level4, Level5;
	
	public int Collector, Richman, Waterboy, Woodcutter, Wizard, Repairman, Originator;
	public int Modernizer, Traveler, Hero, Pirate, Fanat, Manager, TreeFriends, AllParts,
				Negotiator, City, Savior, Family, Monster, Unity, Balance, Calm, Gold,
				Roger, Escape, Treasure, Village, Lord, Secret, Eye;							
				
	public AchievementScores() {
		fanat = new int[] {};
		resources = new int[4];
	}
}
