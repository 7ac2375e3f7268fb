using System;
using UnityEngine;
using Xunit;

// The tests share the app's singletons and PlayerPrefs.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the example's scene as the app starts, with nothing saved yet.
public abstract class SceneTest : IDisposable
{
	protected Scene scene;
	
	protected SceneTest()
	{
		// The singletons outlive each test, so every test begins from empty prefs and a reset
		// library.
		PlayerPrefs.DeleteAll();
		WorkoutSessionLibrary.sharedManager.clearForLogout();
	}
	
	protected void start()
	{
		this.scene = new Scene();
		this.scene.start();
	}
	
	// The app's next start: a new scene and a library that reads what was saved.
	protected void restart()
	{
		this.scene.unload();
		WorkoutSessionLibrary.sharedManager.clearForLogout();
		this.start();
	}
	
	protected static T find<T>(string name) where T : Component
	{
		// This throws if no object has that name.
		return GameObject.Find(name).GetComponent<T>();
	}
	
	protected static string text(string name)
	{
		return find<SpriteText>(name).Text;
	}
	
	public void Dispose()
	{
		// The scene is null when the test never called start.
		if (this.scene != null) {
			this.scene.unload();
		}
	}
}
