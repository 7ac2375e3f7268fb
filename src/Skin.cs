using UnityEngine;

// The colours of the steps in the pattern pie.
public class Skin : MonoBehaviour
{
	public Color inhaleColor = new Color(0.3f, 0.7f, 1.0f, 1.0f);
	public Color retainColor = new Color(0.2f, 0.3f, 0.9f, 1.0f);
	public Color exhaleColor = new Color(1.0f, 0.6f, 0.2f, 1.0f);
	public Color sustainColor = new Color(0.8f, 0.2f, 0.2f, 1.0f);
	public Color pauseColor = new Color(0.6f, 0.6f, 0.6f, 1.0f);
}
