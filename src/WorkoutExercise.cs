/*
 * Holds one exercise: its name, repetition count and durations, and the ordered list of steps that
 * DialRenderer sums and walks.
 */
using System.Collections.Generic;

public class WorkoutExercise
{
	/// <summary>
	/// Starts with an empty name, one repetition, zero durations and an empty step list; steps has
	/// no setter, so it is never null.
	/// </summary>
	public WorkoutExercise()
	{
		name = string.Empty;
		repetitions = 1;
		steps_ = new List<WorkoutStep>();
	}
	
	public string name
	{
		get { return name_; }
		set { name_ = value; }
	}
	
	public int repetitions
	{
		get { return repetitions_; }
		set { repetitions_ = value; }
	}
	
	public float selectedDuration
	{
		get { return selectedDuration_; }
		set { selectedDuration_ = value; }
	}
	
	public float pauseDuration
	{
		get { return pauseDuration_; }
		set { pauseDuration_ = value; }
	}
	
	public float preExerciseDuration
	{
		get { return preExerciseDuration_; }
		set { preExerciseDuration_ = value; }
	}
	
	public float postExerciseDuration
	{
		get { return postExerciseDuration_; }
		set { postExerciseDuration_ = value; }
	}
	
	/// <summary>
	/// The list itself is handed out, so steps are added to it directly.
	/// </summary>
	public List<WorkoutStep> steps
	{
		get { return steps_; }
	}
	
	string name_;
	int repetitions_;
	float selectedDuration_;
	float pauseDuration_;
	float preExerciseDuration_;
	float postExerciseDuration_;
	List<WorkoutStep> steps_;
}
