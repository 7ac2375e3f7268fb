/*
 * Holds one language's user-facing text as public serialized fields, each set per instance in the
 * Unity Inspector and grouped by the screen that shows it. The class only stores text and has no
 * methods of its own.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LanguagePack : MonoBehaviour
{
	/// <summary>
	/// A plain string label for this pack; nothing in this class checks it against other packs or
	/// keeps it unique.
	/// </summary>
	public string languageName;
	
	//About TitleScreen
	public string info_pranayama;
	public string info_breathing;
	public string info_exercise;
	public string info_music;
	public string info_animation;
	
	//GuidedExerciseTitleScreen
	public string beginner;
	public string intermediate;
	public string advanced;
	public string addCustomSession;
	public string breathsPerMin;
	public string inhale;
	public string retain;
	public string exhale;
	public string sustain;
	public string create;
	public string newSessionName;
	public string paused;
	public string counts;
	public string reset;
	
	//ListenScreen
	public string timeSpent;
	public string atLevel;
	
	//TitleScreen
	public string style;
	public string foregroundVolume;
	public string backgroundVolume;
	public string chimeBetweenExercises;
	public string chimeAtEndOfWorkout;
	public string buyFullVersion;
	// yoga info pop-up
	public string adho;
	public string ustrasana;
	public string bhu;
	public string dhan;
	public string ujj;
	public string anul;
	public string jhan;
	public string sur;
	
	/// <summary>
	/// Unlike the single titles above, these are arrays, so a pose or technique can carry several
	/// detail lines, each sized in the Inspector; an array can be left empty.
	/// </summary>
	public string[] adhoDetail;
	public string[] ustrasanaDetail;
	public string[] bhuDetail;
	public string[] dhanDetail;
	public string[] ujjDetail;
	public string[] anulDetail;
	public string[] jhanDetail;
	public string[] surDetail;
	
	//LoginController
	public string language;
	public string blogError; // "Error received...etc."
	public string easy;
	public string normal;
	
	//AccountController
	public string noLoginText;
	public string username;
	public string password;
	public string starting;
	public string submit;
}
