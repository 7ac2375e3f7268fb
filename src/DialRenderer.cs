/*
 * Paints an exercise as a pie in a square ARGB32 texture. Set skin and exercise before calling
 * render, which sums the step durations, maps the angle of each pixel inside the circle to a time,
 * and colours the pixel by the kind of step found at that time.
 */
using System;
using UnityEngine;

// Draws an exercise as a pie: each step a slice from twelve o'clock clockwise, sized by its duration.
public class DialRenderer
{
	public DialRenderer(int size, bool mipmap, int anisoLevel)
	{
		texture_ = new Texture2D(size, size, TextureFormat.ARGB32, mipmap);
		texture_.anisoLevel = anisoLevel;
	}
	
	public Texture2D texture
	{
		get { return texture_; }
	}
	
	public Skin skin
	{
		get { return skin_; }
		set { skin_ = value; }
	}
	
	public WorkoutExercise exercise
	{
		get { return exercise_; }
		set { exercise_ = value; }
	}
	
	public void render()
	{
		// If the total is 0, which includes an empty step list, every pixel stays clear and
		// stepAtTime is never called.
		float total = 0f;
		for(int i = 0; i < exercise_.steps.Count; ++i) {
			total += exercise_.steps[i].duration;
		}
		
		float radius = texture_.width / 2f;
		for(int y = 0; y < texture_.height; ++y) {
			for(int x = 0; x < texture_.width; ++x) {
				float dx = x + 0.5f - radius;
				float dy = y + 0.5f - radius;
				Color color = Color.clear;
				if (total > 0f && dx * dx + dy * dy <= radius * radius) {
					// Texture rows go up, so twelve o'clock is +y and clockwise turns towards +x.
					double turn = (Math.Atan2(dx, dy) / (2.0 * Math.PI) + 1.0) % 1.0;
					// A pixel right of centre has dx > 0 and dy = 0, so turn is 0.25 and it shows
					// the step a quarter of the way through the total.
					color = colorForStep(stepAtTime((float)turn * total));
				}
				texture_.SetPixel(x, y, color);
			}
		}
		texture_.Apply();
	}
	
	private WorkoutStep stepAtTime(float time)
	{
		int i = 0;
		// Subtracts each duration until the time falls inside a step; the last step takes any
		// remainder. With durations 4, 2, 2 and a time of 4.8, the first step is skipped and the
		// second is returned.
		while (i < exercise_.steps.Count - 1 && time >= exercise_.steps[i].duration) {
			time -= exercise_.steps[i].duration;
			++i;
		}
		return exercise_.steps[i];
	}
	
	private Color colorForStep(WorkoutStep step)
	{
		// PauseActivity, DelayTransitionStep and any other kind fall through to pauseColor.
		if (step is InhaleActivity) {
			return skin_.inhaleColor;
		} else if (step is InhaleRetainActivity) {
			return skin_.retainColor;
		} else if (step is ExhaleActivity) {
			return skin_.exhaleColor;
		} else if (step is ExhaleRetainActivity) {
			return skin_.sustainColor;
		}
		return skin_.pauseColor;
	}
	
	Texture2D texture_;
	Skin skin_;
	WorkoutExercise exercise_;
}
