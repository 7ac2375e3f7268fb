/*
 * Abstract base for one timed step of a workout exercise. It holds a fresh unique id, a name, a
 * duration and an integer ratio, plus a progress-data object created with each step. Subclasses
 * implement the begin, pause, end and progress hooks, each of which receives the GameObject to
 * notify.
 */
using System;
using UnityEngine;

public abstract class WorkoutStep
{	
	public WorkoutStep()
	{
		guid_ = Guid.NewGuid();
		// Without arguments a step gets ratio 1 and zero duration.
		ratio = 1;
		duration = 0f;
		name = "workoutStep: no name";
		
		progressNotificationData_ = new ActivityProgressNotificationData();
	}
	
	/// <summary>
	/// Duration and ratio are independent. The yoga builders pass 1.25 × ratio, so ratio 3 gives
	/// duration 3.75.
	/// </summary>
	public WorkoutStep(string n, float d, int r)
	{
		guid_ = Guid.NewGuid();
		duration = d;
		name = n;
		ratio = r;
		
		progressNotificationData_ = new ActivityProgressNotificationData();
	}
	
	public Guid guid
	{
		get { return guid_; }
	}
	
	public float duration
	{
		get { return duration_; }
		set { duration_ = value; }
	}
	
	public string name
	{
		get { return name_; }
		set { name_ = value; }
	}
	
	public int ratio
	{
		get { return ratio_; }
		set { ratio_ = value; }
	}
	
	public ActivityProgressNotificationData progressNotificationData
	{
		get { return progressNotificationData_; }
	}

	
	public abstract void stepWillBegin(GameObject notificationTarget);
	public abstract void stepDidBegin(GameObject notificationTarget);
	
	public abstract void stepWillPause(GameObject notificationTarget);
	public abstract void stepDidPause(GameObject notificationTarget);
	
	public abstract void stepWillEnd(GameObject notificationTarget);
	public abstract void stepDidEnd(GameObject notificationTarget);
	
	public abstract void stepDidProgress(GameObject notificationTarget, float inProcessTime, float inProcessPercentage, float inProcessExerciseTime, float inProcessExercisePercentage);
	
	Guid guid_;
	float duration_;
	int ratio_;
	string name_;
	
	// status notifications
	ActivityProgressNotificationData progressNotificationData_;
}	
