/*
 * Wraps each custom workout session in a Workout, then lets the left and right buttons step a
 * clamped index through them, showing the chosen session's name.
 */
using System.Collections.Generic;
using UnityEngine;
 
public class SessionsViewController : MonoBehaviour {	
	public SpriteText workoutLabel;
	
	// Scroll list for patterns.
	public UIScrollList patternScrollList;
	public GameObject patternItemPrefab;
	
	private int workoutIdx_;
	private List<Workout> workouts_;
	
	public void Start() {
		this.workoutIdx_ = 0;
		this.workouts_ = new List<Workout>();
		List<WorkoutSession> sessions = WorkoutSessionLibrary.sharedManager.customSessions();
		for(int i = 0; i < sessions.Count; ++i) {
			this.workouts_.Add(new Workout(sessions[i]));
		}
		this.workoutLabel.Text = "My Daily Workout";
	}
	
	public void workoutDidSelectLeftButton() {
		// From index 0, the index stays at 0 and the first name is shown again.
		this.workoutIdx_ = (this.workoutIdx_ - 1 < 0) ? 0:this.workoutIdx_ - 1;
		this.workoutLabel.Text = this.workouts_[this.workoutIdx_].session.name;
	}
	
	public void workoutDidSelectRightButton() {
		// With three workouts, index 2 stays at 2 rather than moving past the end.
		this.workoutIdx_ = (this.workoutIdx_ + 1 > this.workouts_.Count - 1) ? this.workouts_.Count - 1:this.workoutIdx_ + 1;
		this.workoutLabel.Text = this.workouts_[this.workoutIdx_].session.name;
	}
}
