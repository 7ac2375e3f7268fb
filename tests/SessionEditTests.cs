/*
 * Drives the session editor through scene messages and checks its labels, the steps of the first
 * custom session's first exercise, and the pixels of the pattern pie. The editor changes that
 * exercise inside the shared library, so steps() reads each result from there. The pie is a
 * 256-pixel texture, sampled by angle with pixelAt.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SessionEditTests : SceneTest
{
	// The exercise the editor is handed: exercise 1 of the first custom session, when nothing is saved
	// the medium yoga session's: six times inhale 2, a pause, exhale 3.
	List<WorkoutStep> steps()
	{
		return WorkoutSessionLibrary.sharedManager.customSessions()[0].exercises[0].steps;
	}
	
	void press(string button)
	{
		// Button presses carry no parameter.
		this.scene.send("SessionEdit", button, null);
	}
	
	[Fact]
	public void editorShowsTheFirstCustomExercise()
	{
		this.start();
		Assert.Equal("Stock Yoga Medium - Exercise 1", text("sessionLabel"));
		// With nothing saved, the editor starts at 1 minute with a 0-second pause, and "-" marks a
		// retain step that is absent.
		Assert.Equal("1 minutes", text("durationLabel"));
		Assert.Equal("0 seconds", text("pauseDurationLabel"));
		Assert.Equal(new[] { "2", "-", "3", "-" }, new[] { text("inhaleCountLabel"), text("inhaleRetainCountLabel"), text("exhaleCountLabel"), text("exhaleRetainCountLabel") });
	}
	
	[Fact]
	public void inhaleAndExhaleChangeCountAndRatio()
	{
		this.start();
		this.press("didSelectInhaleRight");
		this.press("didSelectExhaleLeft");
		this.press("didSelectExhaleLeft");
		
		Assert.Equal("3", text("inhaleCountLabel"));
		Assert.Equal(3, this.steps()[0].ratio);
		// Ratio 3 lasts 3.75 seconds, 1.25 per ratio unit, just as ratio 2 lasts 2.5.
		Assert.Equal(3.75f, this.steps()[0].duration);
		// Two left presses take the exhale count from 3 to 12, on both the label and the step.
		Assert.Equal("12", text("exhaleCountLabel"));
		Assert.Equal(12, this.steps()[2].ratio);
	}
	
	[Fact]
	public void retainStepsAreAddedChangedAndRemoved()
	{
		this.start();
		this.press("didSelectInhaleRetainRight");
		this.press("didSelectInhaleRetainRight");
		this.press("didSelectExhaleRetainLeft");
		
		Assert.Equal("3", text("inhaleRetainCountLabel"));
		// The inhale retain goes in at index 1, right after the inhale, which pushes the exhale to
		// 3 and puts the exhale retain at 4.
		Assert.Equal(3, Assert.IsType<InhaleRetainActivity>(this.steps()[1]).ratio);
		Assert.Equal("12", text("exhaleRetainCountLabel"));
		Assert.Equal(12, Assert.IsType<ExhaleRetainActivity>(this.steps()[4]).ratio);
		
		this.press("didSelectInhaleRetainLeft");
		this.press("didSelectInhaleRetainLeft");
		this.press("didSelectExhaleRetainRight");
		// Two left presses take the inhale retain from 3 back to none, and one right press takes
		// the exhale retain from 12 back to none, which removes both steps.
		Assert.Equal("-", text("inhaleRetainCountLabel"));
		Assert.Equal("-", text("exhaleRetainCountLabel"));
		Assert.DoesNotContain(this.steps(), s => s is InhaleRetainActivity || s is ExhaleRetainActivity);
	}
	
	[Fact]
	public void durationAndPauseWrapAtBothEnds()
	{
		this.start();
		this.press("didSelectDurationLeft");
		this.press("didSelectPauseLeft");
		// One left press from the lowest value wraps to the highest, and one right press from
		// there wraps back.
		Assert.Equal("30 minutes", text("durationLabel"));
		Assert.Equal("120 seconds", text("pauseDurationLabel"));
		
		this.press("didSelectDurationRight");
		this.press("didSelectPauseRight");
		Assert.Equal("1 minutes", text("durationLabel"));
		Assert.Equal("0 seconds", text("pauseDurationLabel"));
	}
	
	[Fact]
	public void pieSlicesFollowTheCounts()
	{
		this.start();
		Texture2D pie = (Texture2D)GameObject.Find("patternPie").renderer.material.mainTexture;
		Skin skin = find<Skin>("Application");
		Assert.Equal(256, pie.width);
		Assert.Equal(Color.clear, pie.GetPixel(0, 0));
		
		// Of 45 seconds, the first inhale takes 2.5 (0 to 20 degrees), the pause 1.25, the exhale 3.75.
		Assert.Equal(skin.inhaleColor, pixelAt(pie, 10));
		Assert.Equal(skin.pauseColor, pixelAt(pie, 25));
		Assert.Equal(skin.exhaleColor, pixelAt(pie, 45));
		
		// Inhale 3: 3.75 of 46.25 seconds, up to 29 degrees.
		this.press("didSelectInhaleRight");
		Assert.Equal(skin.inhaleColor, pixelAt(pie, 25));
		Assert.Equal(skin.pauseColor, pixelAt(pie, 35));
	}
	
	[Fact]
	public void exerciseWithNoTimeDrawsNothing()
	{
		WorkoutExercise exercise = new WorkoutExercise();
		exercise.steps.Add(new DelayTransitionStep(0f));
		DialRenderer dial = new DialRenderer(16, true, 1);
		dial.exercise = exercise;
		dial.render();
		// When the only step lasts 0 seconds, even the centre of the 16-pixel texture stays clear.
		Assert.Equal(Color.clear, dial.texture.GetPixel(8, 8));
	}
	
	[Fact]
	public void sessionsButtonsShowTheCustomSessionsAndStopAtTheEnds()
	{
		WorkoutSessionLibrary.sharedManager.createNewSession("Evening");
		this.start();
		this.scene.send("Sessions", "workoutDidSelectRightButton", null);
		this.scene.send("Sessions", "workoutDidSelectRightButton", null);
		// Two right presses end on Evening, and two left presses come back to the first session.
		Assert.Equal("Evening", text("workoutLabel"));
		this.scene.send("Sessions", "workoutDidSelectLeftButton", null);
		this.scene.send("Sessions", "workoutDidSelectLeftButton", null);
		Assert.Equal("Stock Yoga Medium", text("workoutLabel"));
	}
	
	// The pixel 64 pixels from the centre, at that many degrees clockwise from twelve o'clock.
	static Color pixelAt(Texture2D pie, double degrees)
	{
		double angle = degrees * Math.PI / 180.0;
		// At 10 degrees, 64 × sin gives 11.1 and 64 × cos gives 63.0, so truncation picks pixel
		// (139, 191); y grows with cos, which puts 0 degrees straight up.
		return pie.GetPixel((int)(128 + 64 * Math.Sin(angle)), (int)(128 + 64 * Math.Cos(angle)));
	}
}
