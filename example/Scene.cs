// The scene that the app's scripts expect, as the Unity scene holds it. The example and the tests build it.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the objects and components the app's controllers need, wires each controller's fields to
/// its child objects, and plays the Unity loop over them by broadcasting Start and Update.
/// </summary>
public class Scene
{
	// Every object of the scene, in the order it was made.
	public readonly List<GameObject> objects = new List<GameObject>();
	
	/// <summary>
	/// Objects are added parent first, and this order is the order in which start and update reach
	/// them, so Application gets Start before the panels do.
	/// </summary>
	public Scene()
	{
		GameObject application = this.add(null, "Application");
		ApplicationController app = application.AddComponent<ApplicationController>();
		// The language pack and the skin sit on the Application object beside the controller that
		// points at them.
		app.activeLanguage = this.english(application.AddComponent<LanguagePack>());
		app.activeSkin = application.AddComponent<Skin>();
		
		GameObject exercises = this.add(null, "Exercises");
		// Each pose object is named by its lookupName, and its index here becomes its spriteIndex:
		// dhan gets 3.
		string[] poses = { "adho", "ustrasana", "bhu", "dhan", "ujj", "anul", "jhan", "sur" };
		for (int i = 0; i < poses.Length; ++i) {
			ExerciseDefinition pose = this.add(exercises, poses[i]).AddComponent<ExerciseDefinition>();
			pose.lookupName = poses[i];
			pose.spriteIndex = i;
		}
		
		app.setupPanel = this.add(null, "Setup");
		SetupViewController setup = app.setupPanel.AddComponent<SetupViewController>();
		setup.poseView = this.add<PackedSprite>(app.setupPanel, "poseView");
		setup.exerciseName = this.add<SpriteText>(app.setupPanel, "exerciseName");
		// Each difficulty gets a one-element array holding one object.
		setup.easyMode = new GameObject[] { this.add(app.setupPanel, "easyMode") };
		setup.mediumMode = new GameObject[] { this.add(app.setupPanel, "mediumMode") };
		setup.hardMode = new GameObject[] { this.add(app.setupPanel, "hardMode") };
		setup.beginnerPoseMode = this.add(app.setupPanel, "beginnerPoseMode");
		setup.normalPoseMode = this.add(app.setupPanel, "normalPoseMode");
		setup.menuActivator = this.add(app.setupPanel, "menuActivator");
		// add<Camera> returns the Camera component, so .gameObject is needed to store the object
		// itself.
		setup.detailTextureRenderer = this.add<Camera>(app.setupPanel, "detailTextureRenderer").gameObject;
		setup.exerciseDetail = this.add(app.setupPanel, "ExerciseDetail");
		// titleLabel and TextScroller are made under ExerciseDetail but are stored in no
		// controller field.
		this.add<SpriteText>(setup.exerciseDetail, "titleLabel");
		this.add<UIScrollList>(setup.exerciseDetail, "TextScroller");
		setup.easySpriteTextDetail = this.add(setup.exerciseDetail, "easySpriteTextDetail");
		setup.normalSpriteTextDetail = this.add(setup.exerciseDetail, "normalSpriteTextDetail");
		setup.stringItemPrefab = this.add(setup.exerciseDetail, "stringItemPrefab");
		// Turns ExerciseDetail and its five children off before start; SendMessage skips inactive
		// objects, so they get neither Start nor Update until they are turned on.
		setup.exerciseDetail.SetActiveRecursively(false);
		
		app.sessionEditPanel = this.add(null, "SessionEdit");
		SessionEditViewController edit = app.sessionEditPanel.AddComponent<SessionEditViewController>();
		edit.sessionLabel = this.add<SpriteText>(app.sessionEditPanel, "sessionLabel");
		edit.durationLabel = this.add<SpriteText>(app.sessionEditPanel, "durationLabel");
		edit.pauseDurationLabel = this.add<SpriteText>(app.sessionEditPanel, "pauseDurationLabel");
		edit.inhaleCountLabel = this.add<SpriteText>(app.sessionEditPanel, "inhaleCountLabel");
		edit.inhaleRetainCountLabel = this.add<SpriteText>(app.sessionEditPanel, "inhaleRetainCountLabel");
		edit.exhaleCountLabel = this.add<SpriteText>(app.sessionEditPanel, "exhaleCountLabel");
		edit.exhaleRetainCountLabel = this.add<SpriteText>(app.sessionEditPanel, "exhaleRetainCountLabel");
		// patternPie is a bare object; Program reads whatever texture is set on its renderer's
		// material.
		edit.patternPie = this.add(app.sessionEditPanel, "patternPie");
		
		GameObject sessionsPanel = this.add(null, "Sessions");
		SessionsViewController sessions = sessionsPanel.AddComponent<SessionsViewController>();
		sessions.workoutLabel = this.add<SpriteText>(sessionsPanel, "workoutLabel");
		sessions.patternScrollList = this.add<UIScrollList>(sessionsPanel, "patternScrollList");
		sessions.patternItemPrefab = this.add(sessionsPanel, "patternItemPrefab");
		
		GameObject accountPanel = this.add(null, "Account");
		// AddComponent returns the new controller, so its field is set in the same statement.
		accountPanel.AddComponent<AccountViewController>().accountLine = this.add<SpriteText>(accountPanel, "accountLine");
		
		GameObject communityPanel = this.add(null, "Community");
		communityPanel.AddComponent<CommunityViewController>().communityLabel = this.add<SpriteText>(communityPanel, "communityLabel");
	}
	
	// As Unity starts a scene: Start on every object, then the first Update.
	public void start()
	{
		this.broadcast("Start");
		this.update();
	}
	
	public void update()
	{
		this.broadcast("Update");
	}
	
	// A press on a button: its message to the named object, then one Update.
	public void send(string objectName, string message, object argument)
	{
		// Find returns the first object of that name among all living objects, not only this
		// scene's. The two-argument SendMessage requires a receiver, so a message that no
		// component handles writes an error instead of throwing.
		GameObject.Find(objectName).SendMessage(message, argument);
		this.update();
	}
	
	public void unload()
	{
		// Only root objects are passed to Destroy, which takes each one together with its
		// descendants out of what Find searches; this list still holds them all.
		foreach (GameObject g in this.objects) {
			if (g.transform.parent == null) {
				GameObject.Destroy(g);
			}
		}
	}
	
	private void broadcast(string message)
	{
		foreach (GameObject g in this.objects) {
			// DontRequireReceiver keeps objects that have no Start or Update from reporting
			// errors.
			g.SendMessage(message, null, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// Registers the object in objects, which fixes the order of later broadcasts.
	/// </summary>
	private GameObject add(GameObject parent, string name)
	{
		GameObject g = new GameObject(name);
		if (parent != null) {
			// The parent setter also adds g to the parent's children, which descendants and
			// SetActiveRecursively walk.
			g.transform.parent = parent.transform;
		}
		this.objects.Add(g);
		return g;
	}
	
	private T add<T>(GameObject parent, string name) where T : Component, new()
	{
		return this.add(parent, name).AddComponent<T>();
	}
	
	/// <summary>
	/// Fills one name and one detail array for each pose lookupName, plus the pack's own name and
	/// the words for easy and normal.
	/// </summary>
	private LanguagePack english(LanguagePack language)
	{
		language.languageName = "English";
		language.easy = "easy";
		language.normal = "normal";
		language.adho = "Downward Dog";
		language.ustrasana = "Camel";
		language.bhu = "Cobra";
		language.dhan = "Bow";
		language.ujj = "Victorious Breath";
		language.anul = "Alternate Nostril";
		language.jhan = "Head to Knee";
		language.sur = "Sun Salutation";
		// adhoDetail holds two text pieces; every other pose holds one.
		language.adhoDetail = new string[] { "From hands and knees, lift the hips up and back. <br> ", "Press the heels towards the floor and breathe slowly through the nose." };
		language.ustrasanaDetail = new string[] { "Kneel, hands on the heels, and open the chest to the sky as you breathe in." };
		language.bhuDetail = new string[] { "Lying on the belly, lift the chest on an inhale and lower it on the exhale." };
		language.dhanDetail = new string[] { "Hold the ankles and rise into a bow, rocking gently with the breath." };
		language.ujjDetail = new string[] { "Breathe through the nose with the throat slightly closed, a soft ocean sound." };
		language.anulDetail = new string[] { "Close one nostril, breathe in through the other, then change sides to breathe out." };
		language.jhanDetail = new string[] { "Sit with one leg bent and fold over the straight leg as you breathe out." };
		language.surDetail = new string[] { "A flowing chain of poses, each movement led by an inhale or an exhale." };
		return language;
	}
}
