using UnityEngine;
using System.Collections.Generic;

// Clears away, at the round's end, the particle fields of the timeline zones: the "Particles-" objects of
// TimelineZoneManager's pool, wherever they are left in the game scene. The background particles stay.
public static class PartilclesCleanup
{
	private const string PARTICLES_PREFIX = "Particles-";

	public static void Destroy()
	{
		Console.LogMethod("PartilclesCleanup Destroy");

		List<GameObject> particles = new List<GameObject>();
		FindParticles(SceneLoader.GetScene(AppState.GAME).transform, particles);

		for (int i = 0; i < particles.Count; i++)
		{
			iTween.Stop(particles[i], true);
			SceneTools.DestroyObject(particles[i]);
		}
	}

	private static void FindParticles(Transform parent, List<GameObject> particles)
	{
		foreach (Transform child in parent)
		{
			if (child.gameObject.name.StartsWith(PARTICLES_PREFIX))
			{
				particles.Add(child.gameObject);
			}
			else
			{
				FindParticles(child, particles);
			}
		}
	}
}
