using System;
using UnityEngine;

// The user's options, each kept in PlayerPrefs under its own name.
public class UserOptionsManager
{
	private static readonly UserOptionsManager _sharedInstance = new UserOptionsManager();
	
	public static UserOptionsManager sharedManager
	{
		get { return _sharedInstance; }
	}
	
	// 0 easy, 1 medium, 2 hard.
	public int breathingDifficulty
	{
		get { return PlayerPrefs.GetInt("breathingDifficulty", 0); }
		set { PlayerPrefs.SetInt("breathingDifficulty", value); }
	}
	
	// One per pose of the Setup screen: 0 beginner, 1 normal.
	public int[] exerciseModes
	{
		get { return Array.ConvertAll(PlayerPrefs.GetString("exerciseModes", "1,1,1,1,1,1,1,1").Split(','), int.Parse); }
		set { PlayerPrefs.SetString("exerciseModes", string.Join(",", value)); }
	}
	
	public int workoutLevel
	{
		get { return PlayerPrefs.GetInt("workoutLevel", 0); }
	}
	
	public int workoutPattern_course
	{
		get { return PlayerPrefs.GetInt("workoutPattern_course", 0); }
	}
	
	// Seconds added after each yoga exercise.
	public float delay
	{
		get { return PlayerPrefs.GetFloat("delay", 0f); }
	}
	
	public string customSessions
	{
		get { return PlayerPrefs.GetString("customSessions", string.Empty); }
		set { PlayerPrefs.SetString("customSessions", value); }
	}
}
