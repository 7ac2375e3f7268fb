using UnityEngine;

// The app on the scene's "Application" object: it holds the active workout and the user's
// choices, and passes the screens' news on to the panels.
public class ApplicationController : MonoBehaviour
{
	public LanguagePack activeLanguage;
	public Skin activeSkin;
	
	// The panels it talks to.
	public GameObject setupPanel;
	public GameObject sessionEditPanel;
	
	private Workout activeWorkout_;
	private bool ready_;
	
	public Workout activeWorkout
	{
		get { return activeWorkout_; }
	}
	
	void Start()
	{
		// The workout starts from the last performed session, read once when the scene starts.
		this.activeWorkout_ = new Workout(WorkoutSessionLibrary.sharedManager.getLastPerformedSession());
	}
	
	// Every Start has run by the first Update: the panels can now reach the app.
	void Update()
	{
		// The guard makes this run on the first Update only.
		if (!this.ready_) {
			this.ready_ = true;
			this.setupPanel.SendMessage("appIsReady");
			this.sessionEditPanel.SendMessage("appIsReady");
			
			// Both indexes assume a non-empty list. When nothing is saved, the list holds the
			// medium yoga session, so it is never empty then. The editor gets that session's first
			// exercise as exercise number 1.
			WorkoutSession session = WorkoutSessionLibrary.sharedManager.customSessions()[0];
			this.sessionEditPanel.GetComponent<SessionEditViewController>().setExercise(session.name, 1, session.exercises[0]);
			
			// This is sent last, after both panels are ready and the editor holds its exercise.
			this.setupPanel.SendMessage("menuDidAppear");
		}
	}
	
	public string getEmail()
	{
		return PlayerPrefs.GetString("login_info", string.Empty);
	}
	
	public void breathingDifficultyDidChange(int difficulty)
	{
		UserOptionsManager.sharedManager.breathingDifficulty = difficulty;
		WorkoutSessionLibrary.sharedManager.updateDifficultyForYogaSession(this.activeWorkout_.session, difficulty);
	}
	
	public void poseModeDidChangeForExerciseAtIndex(WorkoutExercise exercise, int index, int mode)
	{
		int[] modes = UserOptionsManager.sharedManager.exerciseModes;
		// The array is assigned back through the property so its setter runs. The index must fall
		// within the array.
		modes[index] = mode;
		UserOptionsManager.sharedManager.exerciseModes = modes;
	}
	
	// The pose pop-up's easy (pose index plus 8, one per pose mode) or normal (pose index).
	public void detailDifficultyWasChange(int value)
	{
		// Value 9 gives index 1 and mode 0 (easy). Value 7 gives index 7 and mode 1 (normal).
		int index = value >= 8 ? value - 8 : value;
		this.poseModeDidChangeForExerciseAtIndex(this.activeWorkout_.session.exercises[index], index, value >= 8 ? 0 : 1);
	}
	
	public void poseInfoWillAppear()
	{
		this.setupPanel.SendMessage("poseInfoWillAppear");
	}
	
	public void poseInfoWillDisappear()
	{
		this.setupPanel.SendMessage("poseInfoWillDisappear");
	}
	
	// Sent by the closing tween when it ends.
	public void poseInfoDidDisappear()
	{
		this.setupPanel.SendMessage("poseInfoDidDisappear");
	}
}
