// Test helper: a player who steers the jumper with the arrow keys towards the next platform.
using System.Collections;
using UnityEngine;

public static class Bot
{
	/// <summary>Holds left or right for one frame, towards the platform the jumper should land on next.</summary>
	public static void Steer(TestGame game)
	{
		Jumper j = GameplayManager.instance.jumper;
		Vector3 feet = j.displayObject.position;
		Platform best = null;
		float bestY = float.MaxValue;
		foreach (Platform p in PlatformSpawner.instance.platformsList)
		{
			if (!p || !p.gameObject.active) continue;
			float top = p.collider.bounds.max.y;
			// the highest platform below the top of the jump (the layer is drawn at displayScale)
			float apex = feet.y + (j.mVelocityY > 0 ? Config.displayScale * j.mVelocityY * j.mVelocityY / (2 * j.GRAVITY) : 0) - 20;
			float score = top < apex ? -top : float.MaxValue;
			if (score < bestY) { bestY = score; best = p; }
		}
		Input.held.Remove("left"); Input.held.Remove("right");
		if (best != null)
		{
			float dx = best.transform.position.x - feet.x;
			if (dx > 15) Input.held.Add("right");
			else if (dx < -15) Input.held.Add("left");
		}
		game.Frames(1);
	}

	public static void Release() { Input.held.Remove("left"); Input.held.Remove("right"); }
}
