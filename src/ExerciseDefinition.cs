using UnityEngine;

// One pose of the scene's "Exercises": the name that finds it and its frame in the pose sprite.
public class ExerciseDefinition : MonoBehaviour
{
	public string lookupName;
	public int spriteIndex;
}
