using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 8-18: a level from its start to its end, in the gameplay scene.</summary>
public class Gameplay_Tests
{
	[Fact]
	public void A_shot_along_the_aim_uses_one_shot_and_comes_to_rest ()
	{
		Session.Start (Session.Veteran);
		Session.Play (1);
		Session.Shoot (0.2f);
		Assert.Equal ("Shots Remaining : 03", Session.Get ("UI_Manager.T_Shots_Left.text"));
		Vector3 ball = Session.Find<Input_Control> ().Ball.position;
		Assert.True (ball.z > 2f && ball.z < 10f && Mathf.Abs (ball.x) < 0.01f, ball.ToString ());
	}

	[Fact]
	public void The_ball_in_the_goal_completes_the_level_with_full_credits ()
	{
		Session.Start (Session.Veteran);
		Session.Play (1);
		Session.Shoot (0.6f);
		Engine.Frames (200);
		Assert.True (Session.Find<UI_Manager> ().Panel_Level_Completed.activeSelf);
		Assert.Equal (100, PlayerPrefs.GetInt ("Credits"));
		Assert.Equal (1, PlayerPrefs.GetInt ("Levels_Played"));
		Assert.Equal (1, PlayerPrefs.GetInt ("Best_Shots_1"));
	}
}
