/*
 * Defines the concrete step kinds. WorkoutActivity implements each WorkoutStep notification as a
 * SendMessage to the target, and its subclasses add only constructors, so their type alone tells
 * DialRenderer how to colour them. PauseActivity also keeps a location string, and
 * DelayTransitionStep sets nothing but a duration.
 */
using UnityEngine;

// The steps of an exercise. Each tells its notification target of its progress by sending
// the notification's own name as a message, with the step as argument.
public abstract class WorkoutActivity : WorkoutStep
{
	/// <summary>
	/// Used by DelayTransitionStep, which sets duration after the base constructor has run.
	/// </summary>
	public WorkoutActivity()
	{
	}
	
	public WorkoutActivity(string n, float d, int r) : base(n, d, r)
	{
	}
	
	public override void stepWillBegin(GameObject notificationTarget)
	{
		notify(notificationTarget, "stepWillBegin", this);
	}
	
	public override void stepDidBegin(GameObject notificationTarget)
	{
		notify(notificationTarget, "stepDidBegin", this);
	}
	
	public override void stepWillPause(GameObject notificationTarget)
	{
		notify(notificationTarget, "stepWillPause", this);
	}
	
	public override void stepDidPause(GameObject notificationTarget)
	{
		notify(notificationTarget, "stepDidPause", this);
	}
	
	public override void stepWillEnd(GameObject notificationTarget)
	{
		notify(notificationTarget, "stepWillEnd", this);
	}
	
	public override void stepDidEnd(GameObject notificationTarget)
	{
		notify(notificationTarget, "stepDidEnd", this);
	}
	
	/// <summary>
	/// Unlike the other notifications, this one sends progressNotificationData, filled with the
	/// four figures, rather than the step itself.
	/// </summary>
	public override void stepDidProgress(GameObject notificationTarget, float inProcessTime, float inProcessPercentage, float inProcessExerciseTime, float inProcessExercisePercentage)
	{
		progressNotificationData.inProcessTime = inProcessTime;
		progressNotificationData.inProcessPercentage = inProcessPercentage;
		progressNotificationData.inProcessExerciseTime = inProcessExerciseTime;
		progressNotificationData.inProcessExercisePercentage = inProcessExercisePercentage;
		notify(notificationTarget, "stepDidProgress", progressNotificationData);
	}
	
	void notify(GameObject notificationTarget, string message, object data)
	{
		// With DontRequireReceiver, a target that has no method of this name produces no error.
		notificationTarget.SendMessage(message, data, SendMessageOptions.DontRequireReceiver);
	}
}

public class InhaleActivity : WorkoutActivity
{
	public InhaleActivity(string n, float d, int r) : base(n, d, r)
	{
	}
}

public class InhaleRetainActivity : WorkoutActivity
{
	public InhaleRetainActivity(string n, float d, int r) : base(n, d, r)
	{
	}
}

public class ExhaleActivity : WorkoutActivity
{
	public ExhaleActivity(string n, float d, int r) : base(n, d, r)
	{
	}
}

public class ExhaleRetainActivity : WorkoutActivity
{
	public ExhaleRetainActivity(string n, float d, int r) : base(n, d, r)
	{
	}
}

// A pause between breaths; its location, such as "i:3", tells after which step it stands.
public class PauseActivity : WorkoutActivity
{
	/// <summary>
	/// The location is stored exactly as given.
	/// </summary>
	public PauseActivity(string n, float d, int r, string l) : base(n, d, r)
	{
		location_ = l;
	}
	
	public string location
	{
		get { return location_; }
	}
	
	string location_;
}

// A wait between exercises.
public class DelayTransitionStep : WorkoutActivity
{
	public DelayTransitionStep(float d)
	{
		// Name and repetitions are left as the base parameterless constructor leaves them.
		duration = d;
	}
}
