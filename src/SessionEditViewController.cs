/*
 * Lets the user edit one exercise of a breathing session by stepping through fixed option lists
 * for inhale, inhale-retain, exhale and exhale-retain counts, plus session and pause durations.
 * setExercise loads an exercise, maps each step's ratio to a position in its list and refreshes
 * the labels. Each left/right handler then moves one position with wraparound and writes the new
 * ratio back into the steps of activeExercise_, adding or removing retain steps around the "-"
 * option, then redraws. Step durations are recomputed as ratio times 1.25 whenever a step is
 * loaded, updated or added. initData must run before any handler, since updateUI reads the lists
 * and the pie renderer it builds.
 */
using System.Collections.Generic;

using UnityEngine;

public class SessionEditViewController : MonoBehaviour {
	public SpriteText sessionLabel;
	
	public SpriteText durationLabel;
	public SpriteText pauseDurationLabel;
	
	public SpriteText inhaleCountLabel;
	public SpriteText inhaleRetainCountLabel;
	public SpriteText exhaleCountLabel;
	public SpriteText exhaleRetainCountLabel;
	
	public GameObject patternPie;
	
	/// <summary>
	/// Each *Idx_ field is a position in the list declared beside it; updateUI reads label text at
	/// that position, so each index must stay within 0..Count-1 of its list.
	/// </summary>
	private int inhaleIdx_;
	private List<string> inhaleCounts_;
	
	private int inhaleRetainIdx_;
	private List<string> inhaleRetainCounts_;
	
	private int exhaleIdx_;
	private List<string> exhaleCounts_;
	
	private int exhaleRetainIdx_;
	private List<string> exhaleRetainCounts_;
	
	private int durationIdx_;
	private List<string> durations_;
	
	private int pauseIdx_;
	private List<string> pauseDurations_;
	
	// Store the active exercise.
	private string sessionName_;
	private int exerciseNum_;
	/// <summary>
	/// The exercise passed to setExercise; updateStep, removeStep and addStep edit its steps in
	/// place, and updatePatternPie hands it to the renderer.
	/// </summary>
	private WorkoutExercise activeExercise_;
	
	// The renderer that will draw the pie inside the pieView.
	private DialRenderer pieRenderer_;
	
	public void Start() {
	}
	
	/// <summary>
	/// Builds the option lists and the pie renderer once; the durations_ null check turns repeat
	/// calls from appIsReady and setExercise into no-ops.
	/// </summary>
	private void initData()
	{
		if (durations_ == null) {
			// Duration options.
			durations_ = new List<string>();
			// Durations run 1 to 30, shown in minutes by updateUI.
			for(int i = 0; i < 30; ++i) {
				durations_.Add((i + 1).ToString());
			}
			
			// Pause options.
			pauseDurations_ = new List<string>();
			// Pause options are 0, 5, ..., 120 seconds: 25 steps of 5 starting at zero.
			for(int i = 0; i < 25; ++i) {
				pauseDurations_.Add((i * 5).ToString());
			}
			
			// Inhale options.
			inhaleCounts_ = new List<string>();
			inhaleCounts_.Add("2");
			inhaleCounts_.Add("3");
			inhaleCounts_.Add("4");
			inhaleCounts_.Add("5");
			inhaleCounts_.Add("6");
			inhaleCounts_.Add("7");
			inhaleCounts_.Add("8");
			inhaleCounts_.Add("9");
			inhaleCounts_.Add("10");
			inhaleCounts_.Add("11");
			inhaleCounts_.Add("12");
			
			inhaleRetainCounts_ = new List<string>();
			// "-" at position 0 means no inhale-retain step, and choosing it removes the step.
			// Every other entry must parse as an int, because the handlers pass it to int.Parse.
			inhaleRetainCounts_.Add("-");
			inhaleRetainCounts_.Add("2");
			inhaleRetainCounts_.Add("3");
			inhaleRetainCounts_.Add("4");
			inhaleRetainCounts_.Add("5");
			inhaleRetainCounts_.Add("6");
			inhaleRetainCounts_.Add("7");
			inhaleRetainCounts_.Add("8");
			inhaleRetainCounts_.Add("9");
			inhaleRetainCounts_.Add("10");
			inhaleRetainCounts_.Add("11");
			inhaleRetainCounts_.Add("12");
			inhaleRetainCounts_.Add("14");
			inhaleRetainCounts_.Add("15");
			inhaleRetainCounts_.Add("16");
			inhaleRetainCounts_.Add("18");
			inhaleRetainCounts_.Add("20");
			inhaleRetainCounts_.Add("24");
			
			// Exhale options.
			exhaleCounts_ = new List<string>();
			exhaleCounts_.Add("2");
			exhaleCounts_.Add("3");
			exhaleCounts_.Add("4");
			exhaleCounts_.Add("5");
			exhaleCounts_.Add("6");
			exhaleCounts_.Add("7");
			exhaleCounts_.Add("8");
			exhaleCounts_.Add("9");
			exhaleCounts_.Add("10");
			exhaleCounts_.Add("11");
			exhaleCounts_.Add("12");
			
			exhaleRetainCounts_ = new List<string>();
			// Same "-" convention for exhale-retain; this list stops at 12, while the
			// inhale-retain list goes on to 24.
			exhaleRetainCounts_.Add("-");
			exhaleRetainCounts_.Add("2");
			exhaleRetainCounts_.Add("3");
			exhaleRetainCounts_.Add("4");
			exhaleRetainCounts_.Add("5");
			exhaleRetainCounts_.Add("6");
			exhaleRetainCounts_.Add("7");
			exhaleRetainCounts_.Add("8");
			exhaleRetainCounts_.Add("9");
			exhaleRetainCounts_.Add("10");
			exhaleRetainCounts_.Add("11");
			exhaleRetainCounts_.Add("12");
			
			// Initialize the pie renderer and texture.
			pieRenderer_ = new DialRenderer(256, true, 1);
			// The skin comes from the ApplicationController on the scene object named
			// "Application", so that object must exist when this runs.
			pieRenderer_.skin = ((ApplicationController)GameObject.Find("Application").GetComponent("ApplicationController")).activeSkin;
			// The pie's material shows the renderer's texture, so each later render() call changes
			// what the pie displays.
			patternPie.renderer.material.mainTexture = pieRenderer_.texture;
		}
	}
	
	public void appIsReady() {
		this.initData();
	}
	
	public void setExercise(string sessionName, int exerciseNum, WorkoutExercise ex) {
		// Make sure our data is initialized!
		this.initData();
		
		// Store session name and exercise.
		this.sessionName_ = sessionName;
		this.exerciseNum_ = exerciseNum;
		this.activeExercise_ = ex;
		
		// Reset the duration views.
		this.durationIdx_ = 0;
		this.pauseIdx_ = 0;
		
		// Get the other indices.
		this.inhaleIdx_ = this.inhaleRetainIdx_ = this.exhaleIdx_ = this.exhaleRetainIdx_ = 0;
		// The loop never stops early, so when several steps share a type, the last one sets the
		// index.
		for (int i = 0; i < ex.steps.Count; ++i) {
			if (ex.steps[i] is InhaleActivity) {
				// Matching uses the ratio's string form: ratio 4 becomes "4", which sits at
				// position 2 of inhaleCounts_.
				this.inhaleIdx_ = this.indexForStringInList(ex.steps[i].ratio.ToString(), this.inhaleCounts_);
			}
			
			if (ex.steps[i] is InhaleRetainActivity) {
				this.inhaleRetainIdx_ = this.indexForStringInList(ex.steps[i].ratio.ToString(), this.inhaleRetainCounts_);
			}
			
			if (ex.steps[i] is ExhaleActivity) {
				this.exhaleIdx_ = this.indexForStringInList(ex.steps[i].ratio.ToString(), this.exhaleCounts_);
			}
			
			if (ex.steps[i] is ExhaleRetainActivity) {
				this.exhaleRetainIdx_ = this.indexForStringInList(ex.steps[i].ratio.ToString(), this.exhaleRetainCounts_);
			}
			
			// Overwrites each step's duration with ratio × 1.25; ratio 4, for example, gives 5.0.
			ex.steps[i].duration = ex.steps[i].ratio * 1.25f;
		}
		
		this.updateUI();
	}
	
	/// <summary>
	/// Linear search returning the first position whose entry equals str, or -1 when none does; the
	/// loop condition stops at the first hit.
	/// </summary>
	private int indexForStringInList(string str, List<string> lst) {
		int idx = -1;
		for(int i = 0; idx == -1 && i < lst.Count; ++i) {
			if(lst[i] == str) {
				idx = i;
			}
		}
		
		Debug.Log("indexForStringInList:" + str + " - " + idx);
		
		return idx;
	}
	
	private void updatePatternPie() {
		// Give the pie renderer a fresh workout exercise.
		this.pieRenderer_.exercise = this.activeExercise_;
		this.pieRenderer_.render();
	}
	
	// Updates the workout step on activeExercise with the correct ratio.
	private bool updateStep(string type, int ratio) {
		// Only the first step of the matching type changes, because the loop ends once foundRatio
		// is set. The result is false when no such step exists, which tells the retain handlers to
		// add one. Any type string other than the four handled below changes nothing.
		int foundRatio = -1;
		for(int i = 0; foundRatio == -1 && i < this.activeExercise_.steps.Count; ++i) {
			if (type == "inhale" && this.activeExercise_.steps[i] is InhaleActivity) {
				foundRatio = this.activeExercise_.steps[i].ratio = ratio;
			}
			else if (type == "inhaleretain" && this.activeExercise_.steps[i] is InhaleRetainActivity) {
				foundRatio = this.activeExercise_.steps[i].ratio = ratio;
			}
			else if (type == "exhale" && this.activeExercise_.steps[i] is ExhaleActivity) {
				foundRatio = this.activeExercise_.steps[i].ratio = ratio;
			}
			else if (type == "exhaleretain" && this.activeExercise_.steps[i] is ExhaleRetainActivity) {
				foundRatio = this.activeExercise_.steps[i].ratio = ratio;
			}
			
			if (foundRatio != -1) {
				// Keeps the duration tied to the new ratio; ratio 6, for example, sets 7.5.
				this.activeExercise_.steps[i].duration = this.activeExercise_.steps[i].ratio * 1.25f;
			}
		}
		
		return foundRatio != -1;
	}
	
	// Removes a workout step of a given type.
	private bool removeStep(string type) {
		// Only the first matching step is removed; setting foundIndex ends the loop right after
		// RemoveAt, so the shifted list is not walked further.
		int foundIndex = -1;
		for(int i = 0; foundIndex == -1 && i < this.activeExercise_.steps.Count; ++i) {
			if (type == "inhale" && this.activeExercise_.steps[i] is InhaleActivity) {
				foundIndex = i;
			}
			else if (type == "inhaleretain" && this.activeExercise_.steps[i] is InhaleRetainActivity) {
				foundIndex = i;
			}
			else if (type == "exhale" && this.activeExercise_.steps[i] is ExhaleActivity) {
				foundIndex = i;
			}
			else if (type == "exhaleretain" && this.activeExercise_.steps[i] is ExhaleRetainActivity) {
				foundIndex = i;
			}
				
			if (foundIndex != -1) {
				this.activeExercise_.steps.RemoveAt(foundIndex);
			}
		}
		
		return foundIndex != -1;
	}
	
	// Find the index of a step in the active workout, of the given type, or returns -1.
	private int stepIndexForType(string type) {
		int foundIndex = -1;
		for(int i = 0; foundIndex == -1 && i < this.activeExercise_.steps.Count; ++i) {
			if (type == "inhale" && this.activeExercise_.steps[i] is InhaleActivity) {
				foundIndex = i;
			}
			else if (type == "inhaleretain" && this.activeExercise_.steps[i] is InhaleRetainActivity) {
				foundIndex = i;
			}
			else if (type == "exhale" && this.activeExercise_.steps[i] is ExhaleActivity) {
				foundIndex = i;
			}
			else if (type == "exhaleretain" && this.activeExercise_.steps[i] is ExhaleRetainActivity) {
				foundIndex = i;
			}
		}
		
		return foundIndex;
	}
	
	/// <summary>
	/// Inserts the retain step directly after the first inhale or exhale step, with duration ratio
	/// × 1.25 to match the others. If that anchor step is absent, or the type is not one of the two
	/// retain strings, nothing is inserted.
	/// </summary>
	private bool addStep(string type, int ratio) {
		int idx;
		if (type == "inhaleretain") {
			idx = this.stepIndexForType("inhale");
			if (idx != -1) {
				this.activeExercise_.steps.Insert(idx + 1, new InhaleRetainActivity("inhaleretain", ratio * 1.25f, ratio));
			}
		} else if (type == "exhaleretain") {
			idx = this.stepIndexForType("exhale");
			if (idx != -1) {
				this.activeExercise_.steps.Insert(idx + 1, new ExhaleRetainActivity("exhaleretain", ratio * 1.25f, ratio));
			}			
		}
		
		return true;
	}
	
	private void updateUI() {
		// For example, session "Morning" with exercise 2 reads "Morning - Exercise 2".
		this.sessionLabel.Text = this.sessionName_ + " - Exercise " + this.exerciseNum_;
		
		this.durationLabel.Text = this.durations_[this.durationIdx_] + " minutes";
		this.pauseDurationLabel.Text = this.pauseDurations_[this.pauseIdx_] + " seconds";
	
		this.inhaleCountLabel.Text = this.inhaleCounts_[this.inhaleIdx_];
		this.inhaleRetainCountLabel.Text = this.inhaleRetainCounts_[this.inhaleRetainIdx_];
		this.exhaleCountLabel.Text = this.exhaleCounts_[this.exhaleIdx_];
		this.exhaleRetainCountLabel.Text = this.exhaleRetainCounts_[this.exhaleRetainIdx_];
		
		// The pie is redrawn on every UI refresh, so each handler's step edit shows at once.
		this.updatePatternPie();
	}
	
	public void didSelectInhaleLeft() {
		// Stepping left from position 0 wraps to the last entry: inhaleIdx_ 0 becomes 10, which
		// shows "12".
		this.inhaleIdx_ = (this.inhaleIdx_ - 1 < 0) ? this.inhaleCounts_.Count - 1 : this.inhaleIdx_ - 1;
		this.updateStep("inhale", int.Parse(this.inhaleCounts_[this.inhaleIdx_]));
		this.updateUI();
	}
	
	public void didSelectInhaleRight() {
		// Stepping right past the last entry wraps back to 0, which shows "2".
		this.inhaleIdx_ = (this.inhaleIdx_ + 1 > this.inhaleCounts_.Count - 1) ? 0 : this.inhaleIdx_ + 1;
		this.updateStep("inhale", int.Parse(this.inhaleCounts_[this.inhaleIdx_]));
		this.updateUI();
	}
	
	public void didSelectInhaleRetainLeft() {
		this.inhaleRetainIdx_ = (this.inhaleRetainIdx_ - 1 < 0) ? this.inhaleRetainCounts_.Count - 1: this.inhaleRetainIdx_ - 1;
		// Landing on "-" deletes the retain step. Any other value first updates an existing retain
		// step and adds a new one only when none exists.
		if (this.inhaleRetainCounts_[this.inhaleRetainIdx_] == "-") {
			this.removeStep("inhaleretain");
		} else if (!this.updateStep("inhaleretain", int.Parse(this.inhaleRetainCounts_[this.inhaleRetainIdx_]))) {
			this.addStep("inhaleretain", int.Parse(this.inhaleRetainCounts_[this.inhaleRetainIdx_]));
		}
		this.updateUI();
	}
	
	public void didSelectInhaleRetainRight() {
		this.inhaleRetainIdx_ = (this.inhaleRetainIdx_ + 1 > this.inhaleRetainCounts_.Count - 1) ? 0: this.inhaleRetainIdx_ + 1;
		if (this.inhaleRetainCounts_[this.inhaleRetainIdx_] == "-") {
			this.removeStep("inhaleretain");
		} else if (!this.updateStep("inhaleretain", int.Parse(this.inhaleRetainCounts_[this.inhaleRetainIdx_]))) {
			this.addStep("inhaleretain", int.Parse(this.inhaleRetainCounts_[this.inhaleRetainIdx_]));
		}
		this.updateUI();
	}
	
	public void didSelectExhaleLeft() {
		this.exhaleIdx_ = (this.exhaleIdx_ - 1 < 0) ? this.exhaleCounts_.Count - 1 : this.exhaleIdx_ - 1;
		this.updateStep("exhale", int.Parse(this.exhaleCounts_[this.exhaleIdx_]));
		this.updateUI();
	}
	
	public void didSelectExhaleRight() {
		this.exhaleIdx_ = (this.exhaleIdx_ + 1 > this.exhaleCounts_.Count - 1) ? 0 : this.exhaleIdx_ + 1;
		this.updateStep("exhale", int.Parse(this.exhaleCounts_[this.exhaleIdx_]));
		this.updateUI();
	}
	
	public void didSelectExhaleRetainLeft() {
		// Same flow as inhale-retain; a newly added step is anchored after the exhale step.
		this.exhaleRetainIdx_ = (this.exhaleRetainIdx_ - 1 < 0) ? this.exhaleRetainCounts_.Count - 1: this.exhaleRetainIdx_ - 1;
		if (this.exhaleRetainCounts_[this.exhaleRetainIdx_] == "-") {
			this.removeStep("exhaleretain");
		} else if(!this.updateStep("exhaleretain", int.Parse(this.exhaleRetainCounts_[this.exhaleRetainIdx_]))) {
			this.addStep("exhaleretain", int.Parse(this.exhaleRetainCounts_[this.exhaleRetainIdx_]));
		}
		this.updateUI();
	}
	
	public void didSelectExhaleRetainRight() {
		this.exhaleRetainIdx_ = (this.exhaleRetainIdx_ + 1 > this.exhaleRetainCounts_.Count - 1) ? 0: this.exhaleRetainIdx_ + 1;
		if (this.exhaleRetainCounts_[this.exhaleRetainIdx_] == "-") {
			this.removeStep("exhaleretain");
		} else if (!this.updateStep("exhaleretain", int.Parse(this.exhaleRetainCounts_[this.exhaleRetainIdx_]))) {
			this.addStep("exhaleretain", int.Parse(this.exhaleRetainCounts_[this.exhaleRetainIdx_]));
		}
		this.updateUI();
	}
	
	public void didSelectDurationLeft() {
		// Duration and pause choices only change labels and are not written into the exercise.
		this.durationIdx_ = (this.durationIdx_ - 1 < 0) ? this.durations_.Count - 1 : this.durationIdx_ - 1;
		this.updateUI();
	}
	
	public void didSelectDurationRight() {
		this.durationIdx_ = (this.durationIdx_ + 1 > this.durations_.Count - 1) ? 0 : this.durationIdx_ + 1;
		this.updateUI();
	}
	
	public void didSelectPauseLeft() {
		this.pauseIdx_ = (this.pauseIdx_ - 1 < 0) ? this.pauseDurations_.Count - 1 : this.pauseIdx_ - 1;
		this.updateUI();
	}
	
	public void didSelectPauseRight() {
		this.pauseIdx_ = (this.pauseIdx_ + 1 > this.pauseDurations_.Count - 1) ? 0 : this.pauseIdx_ + 1;
		this.updateUI();
	}
}
