/*
 * Sends the Setup and Account screens' messages through the scene and checks the pose shown, the
 * difficulty and pose-mode buttons, the pose info pop-up and logout. Choices are read back through
 * UserOptionsManager and PlayerPrefs, and restart() checks what a fresh scene shows from what was
 * saved.
 */
using UnityEngine;
using Xunit;

public class SetupTests : SceneTest
{
	[Fact]
	public void startShowsFirstPoseOfSavedDifficulty()
	{
		// 2 is hard, so the first pose shown is the hard session's, at sprite frame 7.
		UserOptionsManager.sharedManager.breathingDifficulty = 2;
		this.start();
		
		Assert.Equal("1. Sun Salutation", text("exerciseName"));
		Assert.Equal(7, find<PackedSprite>("poseView").frame);
	}
	
	[Fact]
	public void difficultyChangesPosesAndIsRemembered()
	{
		this.start();
		this.scene.send("Setup", "didSelectHardMode", null);
		Assert.Equal("1. Sun Salutation", text("exerciseName"));
		this.scene.send("Setup", "didSelectMediumMode", null);
		this.scene.send("Setup", "didSelectPoseLeft", null);
		// From the medium session's first pose, left wraps round to its last pose, number 7.
		Assert.Equal("7. Alternate Nostril", text("exerciseName"));
		
		this.scene.send("Setup", "didSelectHardMode", null);
		this.restart();
		// After restart the saved hard difficulty comes back: its button is opaque and easy is
		// dimmed to alpha 0.3.
		Assert.Equal("1. Sun Salutation", text("exerciseName"));
		Assert.Equal(1f, GameObject.Find("hardMode").renderer.material.color.a);
		Assert.Equal(0.3f, GameObject.Find("easyMode").renderer.material.color.a);
	}
	
	[Fact]
	public void leftAndRightWrapAroundThePoses()
	{
		this.start();
		this.scene.send("Setup", "didSelectPoseLeft", null);
		// With nothing saved the difficulty is easy, which has six poses, so left from the first
		// wraps to pose 6 and right wraps back to 1.
		Assert.Equal("6. Alternate Nostril", text("exerciseName"));
		Assert.Equal(5, find<PackedSprite>("poseView").frame);
		this.scene.send("Setup", "didSelectPoseRight", null);
		Assert.Equal("1. Downward Dog", text("exerciseName"));
	}
	
	[Fact]
	public void poseInfoOpensClosesAndOpensAgain()
	{
		this.start();
		GameObject detail = GameObject.Find("ExerciseDetail");
		this.scene.send("Setup", "didSelectPose", null);
		
		UIScrollList lines = find<UIScrollList>("TextScroller");
		// Opening the pose info activates the pop-up and turns its camera on.
		Assert.True(detail.active);
		Assert.True(find<Camera>("detailTextureRenderer").enabled);
		Assert.Equal("Downward Dog", text("titleLabel"));
		Assert.Equal("back.", lines.GetItem(2).Text);
		Assert.Equal("Press the heels towards", lines.GetItem(3).Text);
		for (int i = 0; i < lines.Count; ++i) {
			// The pose text is broken into lines of 1 to 24 characters, so one sentence can run
			// over several list items.
			Assert.InRange(lines.GetItem(i).Text.Length, 1, 24);
		}
		
		this.scene.send("Setup", "closePoseWasHit", null);
		Assert.False(detail.active);
		Assert.False(find<Camera>("detailTextureRenderer").enabled);
		// The closing tween finishes at once, and the pop-up's scale is back at 1 for the next
		// opening.
		Assert.Equal(1f, detail.transform.localScale.x);
		
		this.scene.send("Setup", "didSelectPose", null);
		Assert.True(detail.active);
		Assert.Equal(6, lines.Count);
	}
	
	[Fact]
	public void poseModesAreSavedAndShownAtNextStart()
	{
		this.start();
		this.scene.send("Setup", "didSelectBeginnerPoseMode", null);
		this.scene.send("Setup", "didSelectPoseRight", null);
		this.scene.send("Setup", "didSelectBeginnerPoseMode", null);
		this.scene.send("Setup", "normalWasHitDetail", null);
		this.restart();
		// Beginner at the first pose saves 0, while at the second pose beginner and then the
		// pop-up's normal leave 1.
		Assert.Equal(new[] { 0, 1, 1, 1, 1, 1, 1, 1 }, UserOptionsManager.sharedManager.exerciseModes);
		Assert.Equal(1f, GameObject.Find("beginnerPoseMode").renderer.material.color.a);
		Assert.Equal(0.3f, GameObject.Find("normalPoseMode").renderer.material.color.a);
		
		// The pop-up's easy is sent as the pose index plus 8.
		this.scene.send("Setup", "didSelectPoseRight", null);
		// One pose right of the first, easy arrives as 9, and 9 ≥ 8 gives index 1 and mode 0.
		this.scene.send("Setup", "easyWasHitDetail", null);
		Assert.Equal(new[] { 0, 0, 1, 1, 1, 1, 1, 1 }, UserOptionsManager.sharedManager.exerciseModes);
		
		// The pop-up's normal for the hard session's eighth pose is its own.
		this.scene.send("Setup", "didSelectHardMode", null);
		this.scene.send("Setup", "didSelectPoseLeft", null);
		this.scene.send("Setup", "didSelectBeginnerPoseMode", null);
		// Normal at the eighth pose sends 7, which is below 8, so it sets index 7 to mode 1 and
		// undoes the beginner press.
		this.scene.send("Setup", "normalWasHitDetail", null);
		Assert.Equal(new[] { 0, 0, 1, 1, 1, 1, 1, 1 }, UserOptionsManager.sharedManager.exerciseModes);
	}
	
	[Fact]
	public void accountShowsSavedEmailAndLogoutClearsIt()
	{
		PlayerPrefs.SetString("login_info", "ana@example.com");
		this.start();
		Assert.Equal("ana@example.com", text("accountLine"));
		
		this.scene.send("Account", "logoutWasPressed", null);
		// Logout leaves an empty login string and loads level 0.
		Assert.Equal(string.Empty, PlayerPrefs.GetString("login_info", null));
		Assert.Equal(0, Application.loadedLevel);
	}
	
	[Fact]
	public void communityLabelShows()
	{
		this.start();
		Assert.Equal("community", text("communityLabel"));
	}
}
