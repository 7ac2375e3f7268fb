/*
 * Holds one session: its names, whether it is stock, its stock id and its ordered exercises.
 */
using System.Collections.Generic;

public class WorkoutSession
{
	/// <summary>
	/// Starts with empty names and an empty list; unlike WorkoutExercise.steps, exercises can be
	/// replaced later, even with null.
	/// </summary>
	public WorkoutSession()
	{
		name = string.Empty;
		scratchName = string.Empty;
		exercises_ = new List<WorkoutExercise>();
	}
	
	public string name
	{
		get { return name_; }
		set { name_ = value; }
	}
	
	public string scratchName
	{
		get { return scratchName_; }
		set { scratchName_ = value; }
	}
	
	public bool isStock
	{
		get { return isStock_; }
		set { isStock_ = value; }
	}
	
	public int stockId
	{
		get { return stockId_; }
		set { stockId_ = value; }
	}
	
	public List<WorkoutExercise> exercises
	{
		get { return exercises_; }
		set { exercises_ = value; }
	}
	
	string name_;
	string scratchName_;
	bool isStock_;
	int stockId_;
	List<WorkoutExercise> exercises_;
}
