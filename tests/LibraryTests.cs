/*
 * Checks the shared session library: a new session's JSON, the stock beginner, intermediate,
 * advanced and yoga sessions, the pauses placed in a yoga exercise, and custom sessions saved to
 * PlayerPrefs and read back after logout. Each test starts from the PlayerPrefs and library that
 * SceneTest's constructor has just cleared, and none of them loads the scene.
 */
using System.Collections.Generic;
using JsonFx.Json;
using Xunit;

public class LibraryTests : SceneTest
{
	/// <summary>
	/// The singleton itself, so every test works on the state that SceneTest's constructor reset.
	/// </summary>
	WorkoutSessionLibrary library = WorkoutSessionLibrary.sharedManager;
	
	[Fact]
	public void createdSessionTurnsIntoJsonWithItsRatios()
	{
		this.library.customSessions();
		WorkoutSession session = this.library.createNewSession("Evening");
		
		// JsonReader hands back objects as dictionaries, arrays as object[] and whole numbers as
		// int, which is why each value is cast before it is compared.
		Dictionary<string, object> json = new JsonReader(this.library.turnSessionIntoJson(session)).Deserialize<Dictionary<string, object>>();
		Dictionary<string, object> exercise = (Dictionary<string, object>)((object[])json["exercises"])[0];
		Assert.Equal("Evening", json["name"]);
		// A new session's first exercise breathes in at ratio 2 and out at ratio 3.
		Assert.Equal(2, (int)exercise["inhale"]);
		Assert.Equal(3, (int)exercise["exhale"]);
		
		// The default custom session's yoga exercise has an inhale step per breath.
		json = new JsonReader(this.library.turnSessionIntoJson(this.library.customSessions()[0])).Deserialize<Dictionary<string, object>>();
		Assert.Equal(2, (int)((Dictionary<string, object>)((object[])json["exercises"])[0])["inhale"]);
	}
	
	[Fact]
	public void stockListsHoldTheirSessions()
	{
		WorkoutSession first = this.library.stockBeginnerSessions()[0];
		Assert.Equal("1 : 2", first.name);
		Assert.Equal(1, first.stockId);
		Assert.True(first.isStock);
		Assert.Equal(3, this.library.stockIntermediateSessions().Count);
		Assert.Equal(2, this.library.stockAdvancedSessions().Count);
	}
	
	[Fact]
	public void stockSessionByNameSearchesEveryList()
	{
		// One lookup covers the intermediate and advanced lists alike, and a name found in none of
		// them gives null.
		Assert.Equal(12, this.library.stockSessionByName("1 : 4 : 2").stockId);
		Assert.Equal(21, this.library.stockSessionByName("1 : 4 : 2 : 1").stockId);
		Assert.Null(this.library.stockSessionByName("1 : 9"));
	}
	
	[Fact]
	public void stockYogaSessionIsTheEasySessionMadeOnce()
	{
		WorkoutSession session = this.library.stockYogaSession();
		Assert.Equal("Stock Yoga Easy", session.name);
		Assert.Equal(6, session.exercises.Count);
		// Assert.Same requires the second call to return the very same instance, not an equal new
		// one.
		Assert.Same(session, this.library.stockYogaSession());
	}
	
	[Fact]
	public void yogaExercisePutsPausesAtTheirLocations()
	{
		// "e:0" after the first exhale, "i:6" after the seventh inhale.
		List<WorkoutStep> steps = this.library.stockYogaSession().exercises[1].steps;
		Assert.IsType<ExhaleActivity>(steps[1]);
		Assert.Equal("e:0", ((PauseActivity)steps[2]).location);
		Assert.Equal("i:6", ((PauseActivity)steps[steps.Count - 2]).location);
		Assert.Equal(1.4f, steps[steps.Count - 2].duration);
	}
	
	[Fact]
	public void savedCustomSessionsComeBackAfterLogout()
	{
		this.library.customSessions();
		WorkoutSession session = this.library.createNewSession("Evening");
		this.library.addExerciseToSession(session);
		this.library.persistCustomSessions();
		// The delete comes after the save, and clearForLogout then makes the next customSessions()
		// read what PlayerPrefs holds.
		this.library.deleteCustomSessionAtIndex(0);
		this.library.clearForLogout();
		
		WorkoutSession back = Assert.Single(this.library.customSessions());
		Assert.Equal("Evening", back.name);
		Assert.Equal("Evening", back.scratchName);
		Assert.Equal(2, back.exercises.Count);
		Assert.Equal(new[] { 2, 3 }, back.exercises[0].steps.ConvertAll(s => s.ratio));
		// The added exercise is an inhale and an exhale at ratio 2 each, and 2 × 1.25 gives its
		// 2.5-second exhale.
		Assert.Equal(new[] { 2, 2 }, back.exercises[1].steps.ConvertAll(s => s.ratio));
		Assert.IsType<ExhaleActivity>(back.exercises[1].steps[1]);
		Assert.Equal(2.5f, back.exercises[1].steps[1].duration);
	}
	
	[Fact]
	public void emptySavedListGivesTheMediumYogaSession()
	{
		this.library.customSessions();
		this.library.deleteCustomSessionAtIndex(0);
		// With the only session deleted before logout, the reload falls back to the medium yoga
		// session.
		this.library.clearForLogout();
		
		Assert.Equal("Stock Yoga Medium", Assert.Single(this.library.customSessions()).name);
	}
}
