/*
 * Drives a setup screen where the user browses the active session's exercises one pose at a time,
 * picks a breathing difficulty, sets a beginner or normal mode per pose, and opens a detail panel
 * of wrapped description text. Pose browsing keeps currentPoseIndex_ aligned with two sequences.
 * One is the session's exercise list, read from the ApplicationController on the "Application"
 * object; the other is currentSpriteFrames, which loadSpriteIndices fills and must fill before a
 * pose is shown. Choices are reported to that controller. The detail panel opens with a scale-up
 * tween and closes with a scale-down tween whose completion is sent as poseInfoDidDisappear to the
 * Application object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
 
public class SetupViewController : MonoBehaviour {
	public PackedSprite poseView;
	public GameObject beginnerPoseMode;
	public GameObject normalPoseMode;
	public GameObject normalSpriteTextDetail;
	public GameObject easySpriteTextDetail;
	public GameObject[] easyMode;
	public GameObject[] mediumMode;
	public GameObject[] hardMode;
	public SpriteText exerciseName;
	public GameObject stringItemPrefab;
	public GameObject exerciseDetail;
	public GameObject detailTextureRenderer;
	public GameObject menuActivator;
	
	// The current exercise for each session.
	private int currentPoseIndex_;
	private List<string> exerciseNames_;

	// The sprite indices of the current exercises.
	List<int> currentSpriteFrames;
	
	/// <summary>
	/// Shared by the detail easy/normal toggles and the beginner/normal pose-mode handlers, so
	/// setting it on one side changes which toggle on the other side responds.
	/// </summary>
	private bool isEasy;
	private bool poseDetailViewVisible_;
	/// <summary>
	/// The detail panel's scale at Start, restored after the close tween shrinks the panel to zero.
	/// </summary>
	private Vector3 exerciseScale;
	
	/// <summary>
	/// Acts only on a change from normal to easy, so repeated taps do not report again. Keeps each
	/// label's RGB, gives the easy label full alpha and the normal label 0.3, and reports
	/// currentPoseIndex_ + 8, while normalWasHitDetail reports the plain index.
	/// </summary>
	private void easyWasHitDetail()
	{
		if (!isEasy) {
			easySpriteTextDetail.renderer.material.color = new Color(easySpriteTextDetail.renderer.material.color.r,easySpriteTextDetail.renderer.material.color.g,easySpriteTextDetail.renderer.material.color.b, 1.0f);
			normalSpriteTextDetail.renderer.material.color = new Color(normalSpriteTextDetail.renderer.material.color.r,normalSpriteTextDetail.renderer.material.color.g,normalSpriteTextDetail.renderer.material.color.b, 0.3f);
			isEasy = true;
			(GameObject.Find("Application").GetComponent("ApplicationController") as ApplicationController).detailDifficultyWasChange(currentPoseIndex_ + 8);
		}
	}
	
	private void setDifficultyModeWithIndex(int idx, bool broadcastChange)
	{
		// 0 maps to "easy", 1 to "medium", and any other value to "hard".
		setDifficultyMode((idx == 0 ? "easy" : idx == 1 ? "medium" : "hard"),broadcastChange);
	}
	
	private void setDifficultyMode(string mode, bool broadcastChange)
	{
		// Every object in the chosen group gets full alpha and every object in the other groups
		// gets 0.3.
		Color notActive = new Color(1.0f,1.0f,1.0f,0.3f);
		Color active = new Color(1.0f,1.0f,1.0f,1.0f);
		
		// A mode other than "easy" or "medium" is reported as 2, but the exact-string colour tests
		// below then light no group.
		int idx = (mode == "easy" ? 0 : mode == "medium" ? 1 : 2);
		
		foreach(GameObject g in easyMode) {
			g.renderer.material.color = (mode == "easy" ? active : notActive);
		}
		
		foreach(GameObject g in mediumMode) {
			g.renderer.material.color = (mode == "medium" ? active : notActive);
		}
		
		foreach(GameObject g in hardMode) {
			g.renderer.material.color = (mode == "hard" ? active : notActive);
		}
		
		// Start and appIsReady pass false, so restoring the saved preference only updates the
		// visuals and reports nothing back.
		if (broadcastChange) {
			(GameObject.Find("Application").GetComponent("ApplicationController") as ApplicationController).breathingDifficultyDidChange(idx);
		}
	}
	
		
	/// <summary>
	/// After a difficulty change, sprite indices are rebuilt from the current session and the view
	/// returns to the first pose.
	/// </summary>
	private void checkRefreshedPoseSprite()
	{
		// Load in animation indices.
		loadSpriteIndices();
		
		List<WorkoutExercise> exercises = GameObject.Find("Application").GetComponent<ApplicationController>().activeWorkout.session.exercises;
		currentPoseIndex_ = 0;
		exerciseName.Text = (currentPoseIndex_ + 1).ToString() + ". " + exerciseIdToString(exercises[currentPoseIndex_].name);
		
		// Update the pose image.
		this.poseView.PlayAnim(0, currentSpriteFrames[currentPoseIndex_]);
		this.poseView.PauseAnim();
	}
	
	private void didSelectEasyMode()
	{
		setDifficultyMode("easy",true);
		checkRefreshedPoseSprite();
	}
	
	private void didSelectMediumMode()
	{
		setDifficultyMode("medium",true);
		checkRefreshedPoseSprite();
	}
	
	private void didSelectHardMode()
	{
		setDifficultyMode("hard",true);
		checkRefreshedPoseSprite();
	}
	
	private void normalWasHitDetail()
	{
		// Mirror of easyWasHitDetail: acts only when switching from easy to normal.
		if (isEasy) {
			easySpriteTextDetail.renderer.material.color = new Color(easySpriteTextDetail.renderer.material.color.r,easySpriteTextDetail.renderer.material.color.g,easySpriteTextDetail.renderer.material.color.b, 0.3f);
			normalSpriteTextDetail.renderer.material.color = new Color(normalSpriteTextDetail.renderer.material.color.r,normalSpriteTextDetail.renderer.material.color.g,normalSpriteTextDetail.renderer.material.color.b, 1.0f);
			isEasy = false;
			(GameObject.Find("Application").GetComponent("ApplicationController") as ApplicationController).detailDifficultyWasChange(currentPoseIndex_);
		}
	}
	
	private void enterArButtonHit()
	{
		poseDetailViewVisible_ = true;
	}
	
	private void exitARButtonHit()
	{
		poseDetailViewVisible_ = false;
	}
	
	public void Start() {
		poseDetailViewVisible_ = false;
		// The detail camera starts off and is enabled only while the detail panel is shown.
		this.detailTextureRenderer.GetComponent<Camera>().enabled = false;
		
		// Store indices for the sprite animations.
		currentSpriteFrames = new List<int>();

		// All of the sprites that we're playing.
		exerciseNames_ = new List<string>();
		exerciseNames_.Add("adho");
		exerciseNames_.Add("ustrasana");
		exerciseNames_.Add("bhu");
		exerciseNames_.Add("dhan");
		exerciseNames_.Add("ujj");
		exerciseNames_.Add("anul");
		exerciseNames_.Add("jhan");
		exerciseNames_.Add("sur");
		
		this.currentPoseIndex_ = 0;
		
		// Applies the stored difficulty visually without reporting it.
		this.setDifficultyModeWithIndex( UserOptionsManager.sharedManager.breathingDifficulty, false);
		
		// Captured before any tween runs, so it holds the panel's full size.
		exerciseScale = this.exerciseDetail.transform.localScale;
	}

	private void appIsReady()
	{
		setDifficultyModeWithIndex(UserOptionsManager.sharedManager.breathingDifficulty, false);
		// A stored mode of 0 means beginner; any other value means normal.
		setModeForPose(UserOptionsManager.sharedManager.exerciseModes[currentPoseIndex_] == 0 ? "beginner" : "normal");
	}
	
	/// <summary>
	/// Rebuilds sprite indices each time the menu appears, then shows the current pose's frame and
	/// numbered name; index 2, for example, shows "3. " followed by the localized name.
	/// </summary>
	private void menuDidAppear()
	{
		// Load in animation indices.
		loadSpriteIndices();
		
		// Update current sprite.
		this.poseView.PlayAnim(0, currentSpriteFrames[this.currentPoseIndex_]);
		this.poseView.PauseAnim();
		
		List<WorkoutExercise> exercises = GameObject.Find("Application").GetComponent<ApplicationController>().activeWorkout.session.exercises;
		this.exerciseName.Text = (this.currentPoseIndex_ + 1).ToString() + ". " + exerciseIdToString(exercises[this.currentPoseIndex_].name);
	}
	
	private string exerciseIdToString(string exId) {
		// Maps an exercise id to its localized name and treats the "beg_" and "adv_" variants as
		// the same pose. "jhan" has no "beg_" form and "sur" only a plain form; unknown ids give
		// "--".
		string retVal = "--";
		
		ApplicationController app = (ApplicationController)GameObject.Find("Application").GetComponent("ApplicationController");
		if (exId == "beg_adho" || exId == "adho" || exId == "adv_adho") {
			retVal = app.activeLanguage.adho;
		} else if (exId == "beg_ustrasana" || exId == "ustrasana" || exId == "adv_ustrasana") {
			retVal = app.activeLanguage.ustrasana;
		} else if (exId == "beg_bhu" || exId == "bhu" || exId == "adv_bhu") {
			retVal = app.activeLanguage.bhu;
		} else if (exId == "beg_dhan" || exId == "dhan" || exId == "adv_dhan") {
			retVal = app.activeLanguage.dhan;
		} else if (exId == "beg_ujj" || exId == "ujj" || exId == "adv_ujj") {
			retVal = app.activeLanguage.ujj;
		} else if (exId == "beg_anul" || exId == "anul" || exId == "adv_anul") {
			retVal = app.activeLanguage.anul;
		} else if (exId == "jhan" || exId == "adv_jhan") {
			retVal = app.activeLanguage.jhan;
		} else if (exId == "sur") {
			retVal = app.activeLanguage.sur;
		}
		
		return retVal;
	}

	/// <summary>
	/// Joins the localized detail fragments with no separator; a missing or empty array leaves
	/// "--".
	/// </summary>
	private string detailIdToString(string exId) {
		string retVal = "--";
		ApplicationController app = (ApplicationController)GameObject.Find("Application").GetComponent("ApplicationController");
		string[] retVals = null;
		if (exId == "beg_adho" || exId == "adho" || exId == "adv_adho") {
			retVals = app.activeLanguage.adhoDetail;
		} else if (exId == "beg_ustrasana" || exId == "ustrasana" || exId == "adv_ustrasana") {
			retVals = app.activeLanguage.ustrasanaDetail;
		} else if (exId == "beg_bhu" || exId == "bhu" || exId == "adv_bhu") {
			retVals = app.activeLanguage.bhuDetail;
		} else if (exId == "beg_dhan" || exId == "dhan" || exId == "adv_dhan") {
			retVals = app.activeLanguage.dhanDetail;
		} else if (exId == "beg_ujj" || exId == "ujj" || exId == "adv_ujj") {
			retVals = app.activeLanguage.ujjDetail;
		} else if (exId == "beg_anul" || exId == "anul" || exId == "adv_anul") {
			retVals = app.activeLanguage.anulDetail;
		} else if (exId == "jhan" || exId == "adv_jhan") {
			retVals = app.activeLanguage.jhanDetail;
		} else if (exId == "sur") {
			retVals = app.activeLanguage.surDetail;
		}
		if (retVals != null && retVals.Length > 0) {
			retVal = String.Empty; 
			for(int i = 0; i < retVals.Length; ++i) {
				  retVal += retVals[i];
			}
		}
		return retVal;
	}
	
	private void didSelectPose() {
		// The guard makes a second tap while the panel is open do nothing; the menu stays disabled
		// while the panel shows.
		if(!poseDetailViewVisible_) {
			this.poseDetailViewVisible_ = true;
			this.menuActivator.SetActiveRecursively(false);
			(GameObject.Find("Application").GetComponent("ApplicationController") as ApplicationController).poseInfoWillAppear();
		}
	}
	
	private void panelDidBecomeActive(UIPanel panel) {
		// Whenever a panel becomes active, the detail panel is hidden and its camera is turned
		// off.
		this.exerciseDetail.SetActiveRecursively(false);
		detailTextureRenderer.GetComponent<Camera>().enabled = false;
	}
	
	private void closePoseWasHit()
	{
		(GameObject.Find("Application").GetComponent("ApplicationController") as ApplicationController).poseInfoWillDisappear();
	}
	
	private void poseInfoWillDisappear() {
		this.menuActivator.SetActiveRecursively(true);
		// Shrinks the panel to zero over 0.2 s; the completion message goes to the Application
		// object, not to this component.
		iTween.ScaleTo(exerciseDetail,
		               iTween.Hash("scale",new Vector3(0.0f,0.0f,0.0f),
		            		   "time",0.2f,
		            		   "easetype",iTween.EaseType.linear,
		            		   "oncompletetarget",GameObject.Find("Application"),
		            		   "oncomplete","poseInfoDidDisappear"));
	}
	
	private void poseInfoDidDisappear()
	{
		this.poseDetailViewVisible_ = false;
		this.detailTextureRenderer.GetComponent<Camera>().enabled = false;
		this.exerciseDetail.SetActiveRecursively(false);
		// Restoring exerciseScale matters: the open tween scales from zero up to the panel's
		// current scale, so a panel left at zero would stay invisible on the next open.
		this.exerciseDetail.transform.localScale = exerciseScale;
	}

	private void poseInfoWillAppear() 
	{
		List<WorkoutExercise> exercises = GameObject.Find("Application").GetComponent<ApplicationController>().activeWorkout.session.exercises;
		GameObject list = this.gameObject.transform.FindChild("ExerciseDetail").FindChild("TextScroller").gameObject;
        UIScrollList actualList = list.GetComponent<UIScrollList>();
		actualList.RepositionItems();
		
		this.detailTextureRenderer.GetComponent<Camera>().enabled = true;
		// The panel is activated before its list is cleared and refilled.
		this.exerciseDetail.SetActiveRecursively(true);
		
		actualList.ClearList(true);

		// Wraps the detail text at 24 characters per line into scroll-list items.
		this.populateScrollListWithString(actualList, this.detailIdToString(exercises[currentPoseIndex_].name), 24);

		GameObject label = this.gameObject.transform.FindChild("ExerciseDetail").FindChild("titleLabel").gameObject;
		SpriteText actualLabel = label.GetComponent<SpriteText>();
		actualLabel.Text = this.exerciseIdToString(exercises[currentPoseIndex_].name);
		
		// Grows the panel from zero to its current scale over 0.35 s; as the tween starts,
		// poseInfoDidAppear is sent to the Application object with the exercise name.
		iTween.ScaleFrom(exerciseDetail,
		                 iTween.Hash("scale",new Vector3(0.0f,0.0f,0.0f),
		                		 "time",0.35f,
		                		 "easetype",iTween.EaseType.linear,
		                		 "onstarttarget", GameObject.Find("Application"),
		                		 "onstart","poseInfoDidAppear",
		                		 "onstartparams",exercises[currentPoseIndex_].name));
	}
	
	/// <summary>
	/// Adds at most one frame per session exercise, in session order, so that currentSpriteFrames
	/// lines up with currentPoseIndex_.
	/// </summary>
	private void loadSpriteIndices() {
		currentSpriteFrames.Clear();
		
		List<WorkoutExercise> exercises = GameObject.Find("Application").GetComponent<ApplicationController>().activeWorkout.session.exercises;
		
		// Get a list of ExerciseDefinitions from Exercises object.
		List<ExerciseDefinition> lst = new List<ExerciseDefinition>(GameObject.Find("Exercises").GetComponentsInChildren<ExerciseDefinition>());
		
		for(int i = 0; i < exercises.Count; ++i) {
			string poseName = exercises[i].name;
			// Strips the 4-character difficulty prefix so "beg_adho" becomes "adho".
			if (poseName.StartsWith("adv_") || poseName.StartsWith("beg_")) {
				poseName = poseName.Remove(0,4);
			}
			 
			// Look for the poseName to find its sprite index.
			for(int j = 0; j < lst.Count; ++j) {
				// Substring match on lookupName where the first definition wins, so the order of
				// definitions under the "Exercises" object settles cases where several match.
				if (lst[j].lookupName.Contains(poseName)) {
					currentSpriteFrames.Add(lst[j].spriteIndex);
					break;
				}
			}
		}
	}
	
	private void didSelectPoseLeft()
	{
		List<WorkoutExercise> exercises = GameObject.Find("Application").GetComponent<ApplicationController>().activeWorkout.session.exercises;

		
		
		// Wraps left from the first pose to the last: with 8 exercises, index 0 becomes 7 and the
		// label reads "8. " plus the name.
		this.currentPoseIndex_ = (this.currentPoseIndex_ - 1 < 0) ? exercises.Count - 1:this.currentPoseIndex_ - 1;
		this.exerciseName.Text = (this.currentPoseIndex_ + 1).ToString() + ". " + exerciseIdToString(exercises[this.currentPoseIndex_].name);
		this.poseView.PlayAnim(0, this.currentSpriteFrames[this.currentPoseIndex_]);
		this.poseView.PauseAnim();
	}
	
	private void didSelectPoseRight()
	{
		List<WorkoutExercise> exercises = GameObject.Find("Application").GetComponent<ApplicationController>().activeWorkout.session.exercises;
		
		// Wraps right from the last pose back to index 0.
		this.currentPoseIndex_ = (this.currentPoseIndex_ + 1 > exercises.Count - 1) ? 0:this.currentPoseIndex_ + 1;
		this.exerciseName.Text = (this.currentPoseIndex_ + 1).ToString() + ". " + exerciseIdToString(exercises[this.currentPoseIndex_].name);

		this.poseView.PlayAnim(0, this.currentSpriteFrames[this.currentPoseIndex_]);
		this.poseView.PauseAnim();
	}
	
	
	private void setModeForPose(string mode) 
	{	
		// The chosen mode button gets full alpha and the other gets 0.3; any other string dims
		// both.
		Color alphaSelected = new Color(1.0f,1.0f,1.0f,1.0f);
		Color alpha = new Color(1.0f,1.0f,1.0f,0.3f);
		
		this.beginnerPoseMode.renderer.material.color = (mode == "beginner") ? alphaSelected:alpha;
		this.normalPoseMode.renderer.material.color = (mode == "normal") ? alphaSelected:alpha;
	}
	
	private void didSelectBeginnerPoseMode()
	{
		WorkoutSession workoutSession = (GameObject.Find("Application").GetComponent("ApplicationController") as ApplicationController).activeWorkout.session;
		WorkoutExercise selectedExercise = workoutSession.exercises[this.currentPoseIndex_];
		
		// Also sets isEasy, so a later easyWasHitDetail tap is ignored until a normal selection
		// clears it. The controller is told mode 0 here and mode 1 by didSelectNormalPoseMode.
		isEasy = true;
		this.setModeForPose("beginner");
		(GameObject.Find("Application").GetComponent("ApplicationController") as ApplicationController).poseModeDidChangeForExerciseAtIndex(selectedExercise, currentPoseIndex_, 0);
	}
	
	private void didSelectNormalPoseMode()
	{
		WorkoutSession workoutSession = (GameObject.Find("Application").GetComponent("ApplicationController") as ApplicationController).activeWorkout.session;
		WorkoutExercise selectedExercise = workoutSession.exercises[this.currentPoseIndex_];
		
		isEasy = false;
		this.setModeForPose("normal");
		(GameObject.Find("Application").GetComponent("ApplicationController") as ApplicationController).poseModeDidChangeForExerciseAtIndex(selectedExercise, currentPoseIndex_, 1);
	}
	
	/// <summary>
	/// Greedy word wrap over words split on single spaces. A word is appended while the line,
	/// measured with its leading separator, stays within charsPerLine; a word that would overflow
	/// flushes the line and starts the next one, and "&lt;br&gt;" flushes without being shown.
	/// </summary>
	private void populateScrollListWithString(UIScrollList list, string text, int charsPerLine)
	{
		string constructed = String.Empty;
		string[] words = text.Split(new char[]{' '});
		for(int i = 0; i < words.Length; ++i) {
			// With 24 characters, the words "Lift your chest and hold <br> Breathe" grow to " Lift
			// your chest and" (20). Adding " hold" would make 25, so "Lift your chest and" is
			// emitted, then "<br>" emits "hold", and the end emits "Breathe".
			if (words[i] == "<br>" || (constructed + " " + words[i]).Length > charsPerLine) {
				constructed = constructed.Trim();
				list.CreateItem(this.stringItemPrefab,constructed);
				if (words[i] != "<br>") {
					constructed = words[i];
				} else {
					// Two "<br>" in a row therefore create an empty item, which gives a blank
					// line.
					constructed = String.Empty;
				}
			} else {
				constructed = constructed + " " + words[i];
			}
		}
		
		// Finish off the end.
		if (constructed.Length > 0) {
			constructed = constructed.Trim();
			list.CreateItem(this.stringItemPrefab,constructed);
		}
	}

}
