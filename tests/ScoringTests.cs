/*
 * Checks how the target and the ground turn arriving arrows into scores. The target scores by ring
 * distance from its centre, every arrow is stopped where it lands, and an arrow landing on the
 * ground or leaving the range scores zero.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScoringTests : SceneTest
{
	[Fact]
	public void TargetScoresByRingAndStopsEachArrow()
	{
		Load(2);
		Game game = Find<Game>();
		// Offsets are in ring widths: 0 scores 10, 3.5 falls in the fourth ring for 7, and 12.5
		// lies past every ring for 0, a total of 17.
		GameObject centre = Hit(0), fourth = Hit(3.5f), beyond = Hit(12.5f);

		Assert.Equal(new object[] { 10, 7, 0 }, game.scores.ToArray());
		Assert.Equal(17, game.totalScore);
		foreach (GameObject arrow in new[] { centre, fourth, beyond }) {
			Assert.True(arrow.GetComponent<Rigidbody>().isKinematic);
			Assert.Equal(Vector3.zero, arrow.GetComponent<Rigidbody>().velocity);
		}
		// The hit display shows the last score, the 0.
		Assert.Equal("0", Find<HitDisplay>().GetComponent<Text>().text);
	}

	[Fact]
	public void ShotOnTargetScoresAndIsShown()
	{
		Load(2);
		EngineHost.Run(2);
		Play.Shoot(Play.Centre);
		EngineHost.Run(0.2f);

		Assert.Equal(new object[] { 10 }, Find<Game>().scores.ToArray());
		Assert.Equal("10", Find<HitDisplay>().GetComponent<Text>().text);
	}

	[Fact]
	public void GroundAndOutOfBoundsScoreZero()
	{
		Load(2);
		Game game = Find<Game>();
		var grounded = new GameObject("Arrow", typeof(Rigidbody));
		grounded.GetComponent<Rigidbody>().velocity = new Vector3(0, -1, 5);
		// A grounded arrow is stopped just like a target hit.
		EngineHost.Collide(Scenes.Ground, grounded);
		Assert.True(grounded.GetComponent<Rigidbody>().isKinematic);
		Assert.Equal(Vector3.zero, grounded.GetComponent<Rigidbody>().velocity);

		// An arrow placed 9 units below is deactivated within a frame and, like the grounded one,
		// scores 0.
		var lost = (GameObject)Object.Instantiate(Find<Bow>().arrow, new Vector3(0, -9, 5), Quaternion.identity);
		EngineHost.Frame();

		Assert.False(lost.activeSelf);
		Assert.Equal(new object[] { 0, 0 }, game.scores.ToArray());
	}
}
