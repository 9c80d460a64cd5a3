/*
 * Holds compile-time string constants that name achievement and leaderboard identifiers. Callers
 * read them through the static class name, so no instance is ever created.
 */
using UnityEngine;

//Define various properties.

public static class SysaRa_GPGS {

	
	// Define Achievement IDs
	public const string achievement_3 = "YOUR_ACHIEVEMENT_3_ID";  
	public const string achievement_4 = "YOUR_ACHIEVEMENT_4_ID";  
	public const string achievement_5 = "YOUR_ACHIEVEMENT_5_ID";  
	public const string achievement_6 = "YOUR_ACHIEVEMENT_6_ID";  
	public const string achievement_7 = "YOUR_ACHIEVEMENT_7_ID";  
	public const string achievement_8 = "YOUR_ACHIEVEMENT_8_ID";  
	public const string achievement_9 = "YOUR_ACHIEVEMENT_9_ID";  


	public const string leaderboard = "YOUR_LEADERBOARD_ID"; 
	public const string leaderboard_mmr = "YOUR_LEADERBOARD_MMR_ID";  



	public const string leaderboard_2 = "YOUR_LEADERBOARD_2_ID";  

	public const string leaderboard_3 = "YOUR_LEADERBOARD_3_ID";  

	public const string leaderboard_4 = "YOUR_LEADERBOARD_4_ID"; 

	/// <summary>
	/// Because these are const fields, each value is copied into calling code when it is compiled,
	/// so changing one means rebuilding every caller that uses it.
	/// </summary>
	public const string achievement = "YOUR_ACHIEVEMENT_ID"; 

	public const string achievement_2 = "YOUR_ACHIEVEMENT_2_ID"; 

}
