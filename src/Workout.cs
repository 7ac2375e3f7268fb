/// <summary>
/// Holds the WorkoutSession it was made with; the session cannot be replaced later.
/// </summary>
public class Workout
{
	public Workout(WorkoutSession s)
	{
		session_ = s;
	}
	
	public WorkoutSession session
	{
		get { return session_; }
	}
	
	WorkoutSession session_;
}
