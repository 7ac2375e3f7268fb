/*
 * Builds and holds breathing workout sessions: fixed stock sessions in three tiers, yoga sessions
 * of three difficulties assembled step by step, and user-made custom sessions kept as JSON. One
 * shared instance is reached through sharedManager. Most public accessors call init on first use.
 * init fills the stock lists, then loads the custom list from PlayerPrefs, then sets the
 * initialized flag. Sessions come either from a key/value hash, which gives one exercise of up to
 * four breath steps, or from the yoga builders, which interleave many breath steps with pauses.
 * Custom-list edits are written back by persistCustomSessions in the same JSON shape
 * initCustomSessions parses.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using JsonFx;
using JsonFx.Json;


public class WorkoutSessionLibrary
{
	public WorkoutSessionLibrary()
	{
	}
	/// <summary>
	/// Created once when the type loads and handed out by sharedManager. The public constructor
	/// still lets callers make separate instances with their own, uninitialized state.
	/// </summary>
	private static readonly WorkoutSessionLibrary _sharedInstance = new WorkoutSessionLibrary();
	
	public static WorkoutSessionLibrary sharedManager
	{
		get { return _sharedInstance; }
	}
	
	/// <summary>
	/// Builds a new yoga session on every call, so callers never share the returned object. The
	/// mode argument plays no part in the choice.
	/// </summary>
	public WorkoutSession sessionWithDifficultyAndExerciseMode(int diff, int[] mode)
	{
		WorkoutSession session = null;

		// 0 == mild == yoga easy
		// 1 == medium == yoga medium
		// 2 == hard == yoga hard

		switch(diff)
		{
			case 0:
				session = createStockYogaEasySession();
				break;
			case 1:
				session = createStockYogaMediumSession();
				break;
			case 2:
				session = createStockYogaHardSession();
				break;
		}
		// Stays null for any diff other than 0, 1 or 2.
		return session;
	}
	
	/// <summary>
	/// Runs init so the custom list exists, then builds a fresh yoga session from the user's stored
	/// breathing difficulty.
	/// </summary>
	public WorkoutSession getLastPerformedSession()
	{
		if(!initialized_)
		{
			init();
		}
		return sessionWithDifficultyAndExerciseMode(UserOptionsManager.sharedManager.breathingDifficulty, UserOptionsManager.sharedManager.exerciseModes);
	}
	
	/// <summary>
	/// Makes a non-stock session with one exercise, with inhale ratio 2 and exhale ratio 3
	/// (durations 2 and 3 via sessionWithHash). It appends the session to the custom list and saves
	/// at once. The custom list must already exist, so init has to have run through one of the
	/// accessors.
	/// </summary>
	public WorkoutSession createNewSession(string name)
	{
		WorkoutSession newSession = sessionWithHash(iTween.Hash("stock", false, "name", name, "scratch_name", name, "inhale", 2, "exhale", 3));
		customSessions_.Add(newSession);
		persistCustomSessions();
		return newSession;
	}
	
	/// <summary>
	/// An index at or past the end is ignored and the list is returned unsaved. Otherwise the
	/// session is removed and the remaining list is persisted. The returned list is the live field,
	/// not a copy.
	/// </summary>
	public List<WorkoutSession> deleteCustomSessionAtIndex(int idx)
	{
		if(idx < customSessions_.Count)
		{
			customSessions_.RemoveAt(idx);
			persistCustomSessions();
		}
		return customSessions_;
	}

	/// <summary>
	/// Chooses a stock session by level (0 beginner, 1 intermediate, 2 advanced) and indexes that
	/// tier with the stored course pattern. For example, level 1 with pattern 2 gives the session
	/// with stock-id 12. Any other level returns null. The pattern must be inside the tier's list,
	/// which holds 2, 3 or 2 sessions.
	/// </summary>
	WorkoutSession courseSessionFromUserOptions()
	{
		WorkoutSession session = null;
		if(UserOptionsManager.sharedManager.workoutLevel < 3)
		{
			if(UserOptionsManager.sharedManager.workoutLevel == 0)
			{
				session = stockBeginnerSessions_[UserOptionsManager.sharedManager.workoutPattern_course];
			}
			else if(UserOptionsManager.sharedManager.workoutLevel == 1)
			{
				session = stockIntermediateSessions_[UserOptionsManager.sharedManager.workoutPattern_course];
			}
			else if(UserOptionsManager.sharedManager.workoutLevel == 2)
			{
				session = stockAdvancedSessions_[UserOptionsManager.sharedManager.workoutPattern_course];
			}
		} // else workoutLevel >= 3 and workout == yoga
		return session;
	}
	
	/// <summary>
	/// Keeps the caller's session object but replaces its name, scratch name and exercises with
	/// those of a freshly built yoga session of the given difficulty. A difficulty outside 0–2
	/// makes yogaSession null, and reading its name then throws.
	/// </summary>
	public void updateDifficultyForYogaSession(WorkoutSession session, int difficulty)
	{
		WorkoutSession yogaSession = sessionWithDifficultyAndExerciseMode(difficulty, UserOptionsManager.sharedManager.exerciseModes);
		session.name = yogaSession.name;
		session.scratchName = yogaSession.scratchName;
		session.exercises = yogaSession.exercises;
	}
	
	public WorkoutSession stockYogaSession()
	{
		if(!initialized_)
		{
			init();
		}
		// Built once and cached. clearForLogout resets only the initialized flag, so this cached
		// session survives it.
		if(stockYogaEasySession_ == null)
		{
			stockYogaEasySession_ = createStockYogaEasySession();
		}
		return stockYogaEasySession_;
	}
	
	/// <summary>
	/// Encodes one session in the same shape persistCustomSessions uses for each list entry. The
	/// fields kept are name, scratch name, and per exercise the truncated durations and one ratio
	/// per breath kind. Repetitions, pre/post durations and pause steps are not written.
	/// </summary>
	public string turnSessionIntoJson(WorkoutSession session)
	{
		Hashtable h = new Hashtable();
		h.Add("name", session.name);
		h.Add("scratch_name", session.scratchName);
		ArrayList arr = new ArrayList();
		for(int i = 0; i < session.exercises.Count; ++i)
		{
			Hashtable eAct = new Hashtable();
			eAct.Add("name", string.Empty);
			// Casting to int truncates, so a selected duration of 1.9 is stored as 1.
			eAct.Add("selectedduration", (int)session.exercises[i].selectedDuration);
			eAct.Add("pauseduration", (int)session.exercises[i].pauseDuration);
			// Each step is tested against all four types, and a later step of a kind overwrites
			// the earlier one. A yoga exercise with six inhales of ratio 2 therefore stores only
			// "inhale": 2.
			for(int j = 0; j < session.exercises[i].steps.Count; ++j)
			{
				if(session.exercises[i].steps[j] is InhaleActivity)
				{
					eAct["inhale"] = session.exercises[i].steps[j].ratio;
				}
				if(session.exercises[i].steps[j] is InhaleRetainActivity)
				{
					eAct["inhaleretain"] = session.exercises[i].steps[j].ratio;
				}
				
				if(session.exercises[i].steps[j] is ExhaleActivity)
				{
					eAct["exhale"] = session.exercises[i].steps[j].ratio;
				}
				if(session.exercises[i].steps[j] is ExhaleRetainActivity)
				{
					eAct["exhaleretain"] = session.exercises[i].steps[j].ratio;
				}
			}
			arr.Add(eAct);
		}
		h.Add("exercises", arr);
		return JsonWriter.Serialize(h);
	}
	
	/// <summary>
	/// Turns a key/value hash into a session with exactly one exercise. "name" must be present,
	/// because a missing key yields null and ToString then throws. Numeric values must be boxed
	/// ints, since unboxing to int fails for any other numeric type. Steps are always added in the
	/// order inhale, inhale-retain, exhale, exhale-retain, whatever the hash order.
	/// </summary>
	public WorkoutSession sessionWithHash(Hashtable info)
	{
		WorkoutSession session = new WorkoutSession();
		session.name = info["name"].ToString();
		if(info.ContainsKey("scratch_name"))
		{
			session.scratchName = info["scratch_name"].ToString();
		}
		// A session counts as stock only when "stock" is present and true. "stock-id" is read only
		// in that case.
		if(info.ContainsKey("stock") && (bool)info["stock"])
		{
			session.isStock = true;
			if(info.ContainsKey("stock-id"))
			{
				session.stockId = (int)info["stock-id"];
			}
		}
		// for now presume session json is something like:
		// {
		//   "name": "session",
		//   "exercises": [
		//      { "inhale": 2, "exhale": 2 }
		//   ]
		// }
		// this is a v1 implementation
		WorkoutExercise exercise = new WorkoutExercise();
		// Repetitions 1, selected duration 1 and no pause are the defaults for every hash-built
		// exercise.
		exercise.name = string.Empty;
		exercise.repetitions = 1;
		exercise.selectedDuration = 1f;
		exercise.pauseDuration = 0f;
		if(info.ContainsKey("inhale"))
		{
			// Duration equals the ratio here, with no 1.25 scaling. For example, "inhale", 1,
			// "exhale", 2 gives an inhale step of duration 1 and ratio 1, then an exhale step of
			// duration 2 and ratio 2.
			exercise.steps.Add(new InhaleActivity("inhale", 1f * (int)info["inhale"], (int)info["inhale"]));
		}
		if(info.ContainsKey("inhaleretain"))
		{
			exercise.steps.Add(new InhaleRetainActivity("inhale retain", 1f * (int)info["inhaleretain"], (int)info["inhaleretain"]));
		}
		if(info.ContainsKey("exhale"))
		{
			exercise.steps.Add(new ExhaleActivity("exhale", 1f * (int)info["exhale"], (int)info["exhale"]));
		}
		if(info.ContainsKey("exhaleretain"))
		{
			exercise.steps.Add(new ExhaleRetainActivity("exhale retain", 1f * (int)info["exhaleretain"], (int)info["exhaleretain"]));
		}
		session.exercises.Add(exercise);
		return session;
	}
	
	/// <summary>
	/// Stock lists are filled before custom sessions are loaded. The flag is set last, so a throw
	/// during loading leaves the library uninitialized and the next accessor retries.
	/// </summary>
	private void init()
	{
		initStockSessions();
		initCustomSessions();
		initialized_ = true;
	}
	
	/// <summary>
	/// Rebuilds the whole custom list as a JSON array on each call. The encoding loses the same
	/// fields turnSessionIntoJson drops, so only one ratio per breath kind per exercise survives a
	/// save and reload.
	/// </summary>
	public void persistCustomSessions() 
	{
		ArrayList customSessionArray = new ArrayList();
		for(int i = 0; i < customSessions_.Count; ++i)
		{
			Hashtable customSession = new Hashtable();
			customSession.Add("name", customSessions_[i].name);
			customSession.Add("scratch_name", customSessions_[i].scratchName);
			ArrayList sesArr = new ArrayList();
			for(int j = 0; j < customSessions_[i].exercises.Count; ++j)
			{
				Hashtable eAct = new Hashtable();
				eAct.Add("name", string.Empty);
				eAct.Add("selectedduration", (int)customSessions_[i].exercises[j].selectedDuration);
				eAct.Add("pauseduration", (int)customSessions_[i].exercises[j].pauseDuration);
				for(int k = 0; k < customSessions_[i].exercises[j].steps.Count; ++k)
				{
					if(customSessions_[i].exercises[j].steps[k] is InhaleActivity)
					{
						eAct["inhale"] = customSessions_[i].exercises[j].steps[k].ratio;
					}
					if(customSessions_[i].exercises[j].steps[k] is InhaleRetainActivity)
					{
						eAct["inhaleretain"] = customSessions_[i].exercises[j].steps[k].ratio;
					}
					
					if(customSessions_[i].exercises[j].steps[k] is ExhaleActivity)
					{
						eAct["exhale"] = customSessions_[i].exercises[j].steps[k].ratio;
					}
					if(customSessions_[i].exercises[j].steps[k] is ExhaleRetainActivity)
					{
						eAct["exhaleretain"] = customSessions_[i].exercises[j].steps[k].ratio;
					}
				}
				sesArr.Add(eAct);
			}
			customSession.Add("exercises", sesArr);
			customSessionArray.Add(customSession);
		}
		// The array is handed to the user options object as a single string. initCustomSessions
		// later parses that shape.
		UserOptionsManager.sharedManager.customSessions = JsonWriter.Serialize(customSessionArray);
	}
	
	/// <summary>
	/// Deserializes the reader's whole content into a dictionary just to test whether a top-level
	/// key is present.
	/// </summary>
	private bool hasAttribute(JsonReader inp, string key)
	{
		Dictionary<string, object> hashResult = inp.Deserialize<Dictionary<string, object>>();
		return hashResult.ContainsKey(key);
	}
	
	public void addExerciseToSession(WorkoutSession sess)
	{
		// The empty name is required because sessionWithHash reads "name" unconditionally. The new
		// exercise has inhale and exhale ratios of 2 and duration 2 each.
		WorkoutSession defaultExercise = sessionWithHash(iTween.Hash("name", string.Empty, "inhale", 2, "exhale", 2));
		sess.exercises.Add(defaultExercise.exercises[0]);
	}
	
	/// <summary>
	/// Replaces the custom list from the saved JSON string. The code casts the parsed data to Array
	/// and Dictionary&lt;string, object&gt; with int values, and any other shape makes a cast
	/// throw.
	/// </summary>
	public void initCustomSessions()
	{
		customSessions_ = new List<WorkoutSession>();
		string savedData = PlayerPrefs.GetString("customSessions", string.Empty);
		// With nothing saved, the list starts with one medium yoga session so it is never empty
		// after loading.
		if(savedData.Length == 0)
		{
			customSessions_.Add(createStockYogaMediumSession());					
		}
		else
		{
			JsonReader jr = new JsonReader(savedData);
			Array sessions = jr.Deserialize<Array>();
			// An empty saved array gets the same medium default. The loop below then adds nothing.
			if(sessions.Length == 0)
			{	
				customSessions_.Add(createStockYogaMediumSession());
			}
			for(int i = 0; i < sessions.Length; ++i)
			{
				WorkoutSession newSession = new WorkoutSession();
				Dictionary<string, object> sessionData = (Dictionary<string, object>)sessions.GetValue(i);
				newSession.name = sessionData["name"].ToString();
				newSession.scratchName = sessionData["scratch_name"].ToString();
				Array customExercises = (Array)sessionData["exercises"];
				for(int j = 0; j < customExercises.Length; ++j)
				{
					WorkoutExercise exercise = new WorkoutExercise();
					// Loaded exercises are renamed "Pattern 1", "Pattern 2" and so on by position,
					// because saved exercise names are ignored.
					exercise.name = "Pattern " + (j+1);
					exercise.selectedDuration = 1f;
					exercise.pauseDuration = 0f;
					Dictionary<string, object> eData = (Dictionary<string, object>)customExercises.GetValue(j);
					if(eData.ContainsKey("inhale"))
					{
						exercise.steps.Add(new InhaleActivity("inhale", 1f, (int)eData["inhale"]));
					}
					if(eData.ContainsKey("inhaleretain"))
					{
						exercise.steps.Add(new InhaleRetainActivity("inhale retain", 1f, (int)eData["inhaleretain"]));
					}
					
					if(eData.ContainsKey("exhale"))
					{
						exercise.steps.Add(new ExhaleActivity("exhale", 1f, (int)eData["exhale"]));
					}
					if(eData.ContainsKey("exhaleretain"))
					{
						exercise.steps.Add(new ExhaleRetainActivity("exhale retain", 1f, (int)eData["exhaleretain"]));
					}

					if(eData.ContainsKey("selectedduration"))
					{
						// Saved durations are whole numbers, since the writer truncates them
						// before storing.
						exercise.selectedDuration = (int)eData["selectedduration"];
					}
					if(eData.ContainsKey("pauseduration"))
					{
						exercise.pauseDuration = (int)eData["pauseduration"];
					}
					// Step durations are rebuilt as ratio × 1.25 to match the yoga builders. For
					// example, a saved exhale ratio of 2 becomes duration 2.5.
					for(int k = 0; k < exercise.steps.Count; ++k)
					{
						exercise.steps[k].duration = exercise.steps[k].ratio*1.25f;
					}
					exercise.repetitions = 1;
					newSession.exercises.Add(exercise);
				}
				customSessions_.Add(newSession);
			}
		}
	}
	
	public void initStockSessions()
	{
		// The stock IDs give the tier: 1–9 beginner, 10–19 intermediate, 20–29 advanced. List
		// positions are what courseSessionFromUserOptions indexes with the course pattern. Each
		// name lists the ratios in step order, e.g. "1 : 4 : 2 : 1".
		stockBeginnerSessions_ = new List<WorkoutSession>();
		stockIntermediateSessions_ = new List<WorkoutSession>();
		stockAdvancedSessions_ = new List<WorkoutSession>();
		// 1-9 beginner
		// 10-19 intermediate
		// 20-29 adv
		stockBeginnerSessions_.Add(sessionWithHash(iTween.Hash("stock", true, "stock-id", 1, "name", "1 : 2", "inhale", 1, "exhale", 2)));
		stockBeginnerSessions_.Add(sessionWithHash(iTween.Hash("stock", true, "stock-id", 2, "name", "1 : 1 : 2", "inhale", 1, "inhaleretain", 1, "exhale", 2)));
		
		stockIntermediateSessions_.Add(sessionWithHash(iTween.Hash("stock", true, "stock-id", 10, "name", "1 : 2 : 2", "inhale", 1, "inhaleretain", 2, "exhale", 2)));
		stockIntermediateSessions_.Add(sessionWithHash(iTween.Hash("stock", true, "stock-id", 11, "name", "1 : 3 : 2", "inhale", 1, "inhaleretain", 3, "exhale", 2)));
		stockIntermediateSessions_.Add(sessionWithHash(iTween.Hash("stock", true, "stock-id", 12, "name", "1 : 4 : 2", "inhale", 1, "inhaleretain", 4, "exhale", 2)));
		
		stockAdvancedSessions_.Add(sessionWithHash(iTween.Hash("stock", true, "stock-id", 20, "name", "1 : 3 : 2 : 1", "inhale", 1, "inhaleretain", 3, "exhale", 2, "exhaleretain", 1)));
		stockAdvancedSessions_.Add(sessionWithHash(iTween.Hash("stock", true, "stock-id", 21, "name", "1 : 4 : 2 : 1", "inhale", 1, "inhaleretain", 4, "exhale", 2, "exhaleretain", 1)));
	}
	
	/// <summary>
	/// Makes a one-repetition exercise whose only step is a delay transition of the given duration.
	/// </summary>
	private WorkoutExercise createDelayExercise(string name, float duration)
	{
		WorkoutExercise exercise = new WorkoutExercise();
		exercise.name = name;
		exercise.repetitions = 1;
		exercise.steps.Add(new DelayTransitionStep(duration));
		return exercise;
	}
	
	/// <summary>
	/// Lays out breath steps round by round. Round i appends, in this order, the (i+1)th inhale,
	/// inhale-retain, exhale and exhale-retain, for each kind whose count is still above i. Every
	/// step's duration is 1.25 × its ratio.
	/// </summary>
	private WorkoutExercise createYogaExercise(string name, int inhaleCount, int retainCount, int exhaleCount, int sustainCount, int reps, 
		float preExerciseDuration, float postExerciseDuration, int inhaleRatio, int retainRatio, int exhaleRatio, int suspendRatio)
	{
		WorkoutExercise exercise = new WorkoutExercise();
		exercise.name = name;
		exercise.repetitions = reps;
		exercise.preExerciseDuration = preExerciseDuration;
		exercise.postExerciseDuration = postExerciseDuration;
		int i = 0;
		bool cont = true;
		while(cont)
		{
			if(i < inhaleCount)
			{
				exercise.steps.Add(new InhaleActivity("inhale"+(i+1), 1.250f*inhaleRatio, inhaleRatio));
			}
			if(i < retainCount)
			{
				exercise.steps.Add(new InhaleRetainActivity("inhaleretain"+(i+1), 1.250f*retainRatio, retainRatio));
			}
			if(i < exhaleCount)
			{
				exercise.steps.Add(new ExhaleActivity("exhale"+(i+1), 1.250f*exhaleRatio, exhaleRatio));
			}
			if(i < sustainCount)
			{
				exercise.steps.Add(new ExhaleRetainActivity("exhaleretain"+(i+1), 1.250f*suspendRatio, suspendRatio));
			}
			++i;
			// The loop stops only once i passes every count, so it runs max count + 1 rounds and
			// the last round adds nothing. For example, counts 2,0,2,0 give inhale1, exhale1,
			// inhale2, exhale2.
			if(i > inhaleCount && i > exhaleCount && i > retainCount && i > sustainCount)
			{ cont = false; }
		}
		// With all counts zero, no breath step is added. A zero-length delay step is added so the
		// exercise never has an empty step list.
		if(exercise.steps.Count == 0)
		{
			exercise.steps.Add(new DelayTransitionStep(0f));
		}
		return exercise;
	}
	
	/// <summary>
	/// Same round-based layout as the other overload, with pause steps spliced in after chosen
	/// breath steps. pauseDurations[j] belongs to pauseLocations[j], so the durations array must be
	/// at least as long as the locations array.
	/// </summary>
	private WorkoutExercise createYogaExercise(string name, int inhaleCount, int retainCount, int exhaleCount, int sustainCount, float[] pauseDurations, 
		int reps, float preExerciseDuration, float postExerciseDuration, int inhaleRatio, int retainRatio, int exhaleRatio, int suspendRatio, 
		string[] pauseLocations)
	{
		WorkoutExercise exercise = new WorkoutExercise();
		exercise.name = name;
		exercise.repetitions = reps;
		exercise.preExerciseDuration = preExerciseDuration;
		exercise.postExerciseDuration = postExerciseDuration;
		int i = 0;
		bool cont = true;
		Dictionary<string, PauseActivity> insertPauses = new Dictionary<string, PauseActivity>();
		Dictionary<string, PauseActivity> insertRetainPauses = new Dictionary<string, PauseActivity>();
		Dictionary<string, PauseActivity> insertExhalePauses = new Dictionary<string, PauseActivity>();
		Dictionary<string, PauseActivity> insertExhaleRetainPauses = new Dictionary<string, PauseActivity>();
		// Each location needs at least three characters, like "e:0", "i:15" or "i:p". Its first
		// letter picks the step kind the pause follows: i inhale, r inhale-retain, e exhale, s
		// exhale-retain. Any other letter is dropped.
		for(int j = 0; j < pauseLocations.Length; ++j)
		{
			// The key is character 2, plus character 3 when present. So "i:15" gives "15", "i:p"
			// gives "p", and digits past the fourth character are ignored. A repeated key in the
			// same group keeps the later pause.
			string key = pauseLocations[j].Length > 3 ? pauseLocations[j][2].ToString()+pauseLocations[j][3].ToString() : pauseLocations[j][2].ToString();
			if(pauseLocations[j][0] == 'i')
			{
				insertPauses[key] = new PauseActivity("pause"+(j+1), pauseDurations[j], 1, pauseLocations[j]);
			}
			else if(pauseLocations[j][0] == 'r')
			{
				insertRetainPauses[key] = new PauseActivity("pause"+(j+1), pauseDurations[j], 1, pauseLocations[j]);						
			}
			else if(pauseLocations[j][0] == 'e')
			{
				insertExhalePauses[key] = new PauseActivity("pause"+(j+1), pauseDurations[j], 1, pauseLocations[j]);
			}
			else if(pauseLocations[j][0] == 's')
			{
				insertExhaleRetainPauses[key] = new PauseActivity("pause"+(j+1), pauseDurations[j], 1, pauseLocations[j]);						
			}
		}
		while(cont)
		{
			// The "p" key is checked only in the inhale group and only in round 0, so it places a
			// pause before the first inhale. A "p" in any other group is never inserted.
			if(i == 0 && insertPauses.ContainsKey("p"))
			{
				exercise.steps.Add(insertPauses["p"]);
			}
			if(i < inhaleCount)
			{
				exercise.steps.Add(new InhaleActivity("inhale"+(i+1), 1.250f*inhaleRatio, inhaleRatio));
			}
			// A pause keyed with round number i comes right after that round's step of its kind.
			// In beg_ustrasana, for example, "e:0" puts the 0.7 pause after exhale1, and "i:6"
			// puts the 1.4 pause between inhale7 and exhale7.
			if(insertPauses.ContainsKey(i.ToString()))
			{
				exercise.steps.Add(insertPauses[i.ToString()]);
			}
			if(i < retainCount)
			{
				exercise.steps.Add(new InhaleRetainActivity("inhaleretain"+(i+1), 1.250f*retainRatio, retainRatio));
			}
			if(insertRetainPauses.ContainsKey(i.ToString()))
			{
				exercise.steps.Add(insertRetainPauses[i.ToString()]);
			}
			if(i < exhaleCount)
			{
				exercise.steps.Add(new ExhaleActivity("exhale"+(i+1), 1.250f*exhaleRatio, exhaleRatio));
			}
			if(insertExhalePauses.ContainsKey(i.ToString()))
			{
				exercise.steps.Add(insertExhalePauses[i.ToString()]);
			}
			if(i < sustainCount)
			{
				exercise.steps.Add(new ExhaleRetainActivity("exhaleretain"+(i+1), 1.250f*suspendRatio, suspendRatio));
			}
			if(insertExhaleRetainPauses.ContainsKey(i.ToString()))
			{
				exercise.steps.Add(insertExhaleRetainPauses[i.ToString()]);
			}
			++i;
			// The extra final round, where i equals the largest count, adds no breath steps. It
			// can still insert a pause keyed with that number after everything else.
			if(i > inhaleCount && i > exhaleCount && i > retainCount && i > sustainCount)
			{ cont = false; }
		}
		if(exercise.steps.Count == 0)
		{
			exercise.steps.Add(new DelayTransitionStep(0f));
		}
		return exercise;
	}
	
	/// <summary>
	/// Arguments after the name are: counts for inhale, retain, exhale and exhale-retain; pause
	/// durations; repetitions; pre- and post-exercise durations; the four ratios; and pause
	/// locations. Ratios 2 and 3 give step durations of 2.5 and 3.75.
	/// </summary>
	private WorkoutSession createStockYogaEasySession()
	{
		// The user's delay is read when the session is built and added to each exercise's post
		// duration, except on the final exercise.
		float delay = UserOptionsManager.sharedManager.delay;
		WorkoutSession session = new WorkoutSession();
		session.name = "Stock Yoga Easy";
		session.scratchName = session.name;
		session.exercises.Add(createYogaExercise("beg_adho", 6, 0, 6, 0, 
			new float[] {0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f}, 1, 7f, 6f+delay, 2, 0, 3, 0, 
			new string[] {"i:0", "i:1", "i:2", "i:3", "i:4", "i:5"}));
		session.exercises.Add(createYogaExercise("beg_ustrasana", 7, 0, 7, 0, 
			new float[] {0.7f, 1.4f}, 1, 6f, 5f+delay, 2, 0, 3, 0, 
			new string[] {"e:0", "i:6"}));
		session.exercises.Add(createYogaExercise("beg_bhu", 7, 0, 7, 0, 
			new float[] {1.2f}, 1, 9f, 4f+delay, 2, 0, 3, 0, 
			new string[] {"i:0"}));
		session.exercises.Add(createYogaExercise("beg_dhan", 7, 0, 7, 0, 
			new float[] {2.3f, 0.75f}, 1, 10f, 10f+delay, 2, 0, 3, 0, 
			new string[] {"i:0", "e:6"}));
		session.exercises.Add(createYogaExercise("beg_ujj", 11, 0, 11, 0, 
			new float[] {2f}, 1, 9f, 9f+delay, 2, 0, 3, 0, 
			new string[] {"i:p"}));
		// The final exercise uses ratios 3 and 4 (durations 3.75 and 5) and gets a 0.3 pause
		// before its first inhale.
		session.exercises.Add(createYogaExercise("beg_anul", 22, 0, 22, 0, 
			new float[] {.3f}, 1, 9f, 9f, 3, 0, 4, 0, 
			new string[] {"i:p"}));
		return session;
	}
	
	/// <summary>
	/// Follows the easy session, with one more breath per pose in the middle exercises. It adds a
	/// 17-breath exercise before the final two, which match easy.
	/// </summary>
	private WorkoutSession createStockYogaMediumSession()
	{
		WorkoutSession session = new WorkoutSession();
		float delay = UserOptionsManager.sharedManager.delay;
		session.name = "Stock Yoga Medium";
		session.scratchName = session.name;
		session.exercises.Add(createYogaExercise("beg_adho", 6, 0, 6, 0, 
			new float[] {0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f}, 1, 7f, 6f+delay, 2, 0, 3, 0, 
			new string[] {"i:0", "i:1", "i:2", "i:3", "i:4", "i:5"}));
		session.exercises.Add(createYogaExercise("ustrasana", 8, 0, 8, 0, 
			new float[] {0.7f, 1.4f}, 1, 6f, 5f+delay, 2, 0, 3, 0, 
			new string[] {"e:0", "i:7"}));
		session.exercises.Add(createYogaExercise("bhu", 8, 0, 8, 0, 
			new float[] {1.2f}, 1, 9f, 4f+delay, 2, 0, 3, 0, 
			new string[] {"i:0"}));
		session.exercises.Add(createYogaExercise("dhan", 8, 0, 8, 0, 
			new float[] {2.3f, 0.75f}, 1, 10f, 10f+delay, 2, 0, 3, 0, 
			new string[] {"i:0", "e:7"}));
		session.exercises.Add(createYogaExercise("jhan", 17, 0, 17, 0, 
			new float[] {0.9f, 1.9f, 0.3f}, 1, 7f, 8f+delay, 2, 0, 3, 0, 
			new string[] {"i:7", "i:15", "i:16"}));
		session.exercises.Add(createYogaExercise("beg_ujj", 11, 0, 11, 0, 
			new float[] {2f}, 1, 9f, 9f+delay, 2, 0, 3, 0, 
			new string[] {"i:p"}));
		session.exercises.Add(createYogaExercise("beg_anul", 22, 0, 22, 0, 
			new float[] {.3f}, 1, 9f, 9f, 3, 0, 4, 0, 
			new string[] {"i:p"}));
		return session;
	}
	
	/// <summary>
	/// Begins with a 12-breath exercise run for three repetitions, with pauses after exhales 2, 3
	/// and 11. The poses that follow get 9 breaths where the medium session has 8.
	/// </summary>
	private WorkoutSession createStockYogaHardSession()
	{
		WorkoutSession session = new WorkoutSession();
		float delay = UserOptionsManager.sharedManager.delay;
		session.name = "Stock Yoga Hard";
		session.scratchName = session.name;
		session.exercises.Add(createYogaExercise("sur", 12, 0, 12, 0, 
			new float[] {.5f, .5f, .5f}, 3, 5f, 5f+delay, 2, 0, 3, 0, 
			new string[] {"e:1", "e:2", "e:10"}));
		session.exercises.Add(createYogaExercise("adho", 5, 0, 5, 0, 
			new float[] {0.5f, 0.5f, 0.5f, 0.5f, 0.5f}, 1, 7f, 6f+delay, 2, 0, 3, 0, 
			new string[] {"i:0", "i:1", "i:2", "i:3", "i:4"}));
		session.exercises.Add(createYogaExercise("adv_ustrasana", 9, 0, 9, 0, 
			new float[] {0.7f, 1.4f}, 1, 6f, 5f+delay, 2, 0, 3, 0, 
			new string[] {"e:0", "i:8"}));
		session.exercises.Add(createYogaExercise("adv_bhu", 9, 0, 9, 0, 
			new float[] {1.2f}, 1, 9f, 4f+delay, 2, 0, 3, 0, 
			new string[] {"i:0"}));
		session.exercises.Add(createYogaExercise("adv_dhan", 9, 0, 9, 0, 
			new float[] {2.3f, 0.75f}, 1, 10f, 10f+delay, 2, 0, 3, 0, 
			new string[] {"i:0", "e:8"}));
		session.exercises.Add(createYogaExercise("jhan", 17, 0, 17, 0, 
			new float[] {0.9f, 1.9f, 0.3f}, 1, 7f, 8f+delay, 2, 0, 3, 0, 
			new string[] {"i:7", "i:15", "i:16"}));
		session.exercises.Add(createYogaExercise("beg_ujj", 11, 0, 11, 0, 
			new float[] {2f}, 1, 9f, 9f+delay, 2, 0, 3, 0, 
			new string[] {"i:p"}));
		session.exercises.Add(createYogaExercise("beg_anul", 22, 0, 22, 0, 
			new float[] {.3f}, 1, 9f, 9f, 3, 0, 4, 0, 
			new string[] {"i:p"}));
		return session;
	}
	
	/// <summary>
	/// Every tier accessor returns the live list, not a copy, so edits by callers change the
	/// library's stock data until the next init.
	/// </summary>
	public List<WorkoutSession> stockBeginnerSessions()
	{
		if(!initialized_)
		{
			init();
		}
		return stockBeginnerSessions_;
	}
	
	public List<WorkoutSession> stockIntermediateSessions()
	{
		if(!initialized_)
		{
			init();
		}
		return stockIntermediateSessions_;
	}
	
	public List<WorkoutSession> stockAdvancedSessions()
	{
		if(!initialized_)
		{
			init();
		}
		return stockAdvancedSessions_;
	}
	
	public List<WorkoutSession> customSessions()
	{
		if(!initialized_)
		{
			init();
		}
		return customSessions_;
	}
	
	public WorkoutSession stockSessionByName(string name)
	{
		if(!initialized_)
		{
			init();
		}
		// Searches beginner, then intermediate, then advanced, and returns the first exact name
		// match, or null when none matches.
		return stockBeginnerSessions_.Concat(stockIntermediateSessions_).Concat(stockAdvancedSessions_).FirstOrDefault(s => s.name == name);
	}
	
	/// <summary>
	/// Only resets the flag. The next guarded accessor then rebuilds the stock lists and reloads
	/// custom sessions from PlayerPrefs.
	/// </summary>
	public void clearForLogout()
	{
		initialized_ = false;
	}

	/// <summary>
	/// False until init completes. Methods that touch the lists without checking it need a guarded
	/// accessor to have run first.
	/// </summary>
	bool initialized_;
	
	List<WorkoutSession> stockBeginnerSessions_;
	List<WorkoutSession> stockIntermediateSessions_;
	List<WorkoutSession> stockAdvancedSessions_;
	WorkoutSession stockYogaBeginnerEasySession_; // beginner
	WorkoutSession stockYogaBeginnerMediumSession_; // beg
	WorkoutSession stockYogaBeginnerHardSession_; // intermediate
	WorkoutSession stockYogaEasySession_;
	WorkoutSession stockYogaMediumSession_;
	WorkoutSession stockYogaHardSession_;
	/// <summary>
	/// Null until initCustomSessions runs. After loading, it holds at least one session.
	/// </summary>
	List<WorkoutSession> customSessions_;
}
