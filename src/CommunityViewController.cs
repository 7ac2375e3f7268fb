/*
 * Sets the attached label's text to a fixed string when the component starts.
 */
using UnityEngine;

public class CommunityViewController : MonoBehaviour
{
	public SpriteText communityLabel;
	
	public void Start()
	{
		communityLabel.Text = "community";
	}

}
