/*
 * Marks where a player character spawns, optionally at another transform, and whether it spawns as
 * a ragdoll.
 */
using UnityEngine;

namespace ModTorleNix
{
	public class ModPlayerCharacterSpawnPoint : MonoBehaviour
	{
		[SerializeField]
		private Transform overrideTransform;

		[SerializeField]
		private bool bRagdoll = false;

		private Transform spawnTransform = null;

		public bool IsRagdoll() => bRagdoll;

		public Transform GetSpawnTransform()
		{
			// Resolved once and cached, so changing overrideTransform afterwards has no effect.
			if (spawnTransform == null)
			{
				if (overrideTransform)
				{
					spawnTransform = overrideTransform;
				}
				else
				{
					spawnTransform = gameObject.transform;
				}
			}

			return spawnTransform;
		}

		void OnDrawGizmosSelected()
		{
			Gizmos.color = Color.black;

			// A unit cube raised half a unit, so its base sits on the spawn point.
			Gizmos.DrawWireCube(GetSpawnTransform().position + (Vector3.up * 0.5f), Vector3.one);
		}
	}
}
