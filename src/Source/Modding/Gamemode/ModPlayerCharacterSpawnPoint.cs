using UnityEngine;

namespace ModTorleNix
{
	public class ModPlayerCharacterSpawnPoint : MonoBehaviour
	{
		[SerializeField]
		private Transform overrideTransform;

		[SerializeField]
		private bool bRagdoll = false;

		private Transform transform = null;

		public bool IsRagdoll() => bRagdoll;

		public Transform GetSpawnTransform()
		{
			if (transform == null)
			{
				if (overrideTransform)
				{
					transform = overrideTransform;
				}
				else
				{
					transform = gameObject.transform;
				}
			}

			return transform;
		}

		void OnDrawGizmosSelected()
		{
			Gizmos.color = Color.black;

			Gizmos.DrawWireCube(GetSpawnTransform().position + (Vector3.up * 0.5f), Vector3.one);
		}
	}
}
