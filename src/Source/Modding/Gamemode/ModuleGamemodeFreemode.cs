/*
 * Free-roam gamemode that spawns a character as soon as a player controller spawns, always allows
 * respawning, and prefers an inspector-set spawn point.
 */
using UnityEngine;

namespace ModTorleNix
{
	// Use this for public gamemodes, kind of like a free roam.
	public class ModFreemodeGamemode : ModBaseGamemode
	{
		[SerializeField]
		private ModPlayerCharacterSpawnPoint defaultSpawnPoint;

		public override void OnSpawnedPlayerController(ModPlayerController playerController)
		{
			base.OnSpawnedPlayerController(playerController);

			// Uses the defaults of no spawn callback and owner focus on; nothing spawns unless
			// internal_spawnPlayerCharacter is assigned.
			SpawnPlayerCharacter(playerController);
		}

		public override ModPlayerCharacterSpawnPoint GetPlayerSpawnPoint(ModPlayerController playerController)
		{
			ModPlayerCharacterSpawnPoint characterSpawnPoint = base.GetPlayerSpawnPoint(playerController);

			// The base returns null, so the result is defaultSpawnPoint or null.
			if (defaultSpawnPoint)
				return defaultSpawnPoint;

			return characterSpawnPoint;
		}

		public override bool IsRespawningAllowed()
		{
			return true;
		}
	}
}
