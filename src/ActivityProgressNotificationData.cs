// The figures of a step's progress, as WorkoutStep.stepDidProgress sends them.
public class ActivityProgressNotificationData
{
	/// <summary>
	/// WorkoutActivity.stepDidProgress sets all four properties from its arguments of the same
	/// names, then sends this object as the stepDidProgress message argument.
	/// </summary>
	public float inProcessTime
	{
		get { return inProcessTime_; }
		set { inProcessTime_ = value; }
	}
	
	public float inProcessPercentage
	{
		get { return inProcessPercentage_; }
		set { inProcessPercentage_ = value; }
	}
	
	public float inProcessExerciseTime
	{
		get { return inProcessExerciseTime_; }
		set { inProcessExerciseTime_ = value; }
	}
	
	public float inProcessExercisePercentage
	{
		get { return inProcessExercisePercentage_; }
		set { inProcessExercisePercentage_ = value; }
	}
	
	/// <summary>
	/// Backing fields; each reads 0 until it is set.
	/// </summary>
	float inProcessTime_;
	float inProcessPercentage_;
	float inProcessExerciseTime_;
	float inProcessExercisePercentage_;
}
