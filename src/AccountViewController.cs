/*
 * Displays the email held by the "Application" object's ApplicationController; logout blanks the
 * stored login info, clears workout sessions, then loads the first scene.
 */
using UnityEngine;
using System.Security;
using System.Security.Cryptography;
using JsonFx;
using JsonFx.Json;

public class AccountViewController : MonoBehaviour
{
	public SpriteText accountLine;
	
	void Start()
	{
		accountLine.Text = GameObject.Find("Application").GetComponent<ApplicationController>().getEmail();
	}
	
	void logoutWasPressed()
	{
		PlayerPrefs.SetString("login_info", string.Empty);
		WorkoutSessionLibrary.sharedManager.clearForLogout();
		Application.LoadLevel(0);
	}
}
