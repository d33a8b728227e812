using System;
using UnityEngine;

namespace ModTorleNix
{
	// This is your normal gamemode.
	public class ModBaseGamemode : MonoBehaviour
	{
		public delegate void StaticModGamemodeAssigned(ModBaseGamemode gamemode);

		public delegate void ModSpawnPlayerCharacter(ModPlayerController playerController, Action<ModPlayerCharacter> onSpawned, bool bOwnerFocus);

		/// <summary>
		/// Static, so listeners added before any gamemode exists hear every later gamemode's Awake.
		/// </summary>
		private static StaticModGamemodeAssigned onStaticGamemodeAssigned;

		/// <summary>
		/// Set from outside to do the actual spawning. While it is unset, SpawnPlayerCharacter does
		/// nothing.
		/// </summary>
		public ModSpawnPlayerCharacter internal_spawnPlayerCharacter;

		public static void AddAssignedCallback(StaticModGamemodeAssigned callback) { onStaticGamemodeAssigned += callback; }
		public static void RemoveAssignedCallback(StaticModGamemodeAssigned callback) { onStaticGamemodeAssigned -= callback; }

		/// <summary>
		/// Announces this gamemode on Awake. Callbacks added afterwards are not told about
		/// gamemodes that already woke.
		/// </summary>
		void Awake()
		{
			onStaticGamemodeAssigned?.Invoke(this);
		}

		/// <summary>
		/// Empty virtual Unity messages, so subclasses override them instead of hiding them.
		/// </summary>
		protected virtual void Start() { }
		protected virtual void OnEnable() { }
		protected virtual void OnDisable() { }
		protected virtual void Update() { }
		protected virtual void FixedUpdate() { }
		protected virtual void LateUpdate() { }
		protected virtual void OnDestroy() { }

		/// <summary>
		/// Spawns the player into this gamemode.
		/// onSpawned - this is a callback that is called when the player character is spawned.
		/// bOwnerFocus - if true, is the local player. If false it just spawns a character, and doesn't cause a transition between gamemodes.
		/// </summary>
		public virtual void SpawnPlayerCharacter(ModPlayerController playerController, Action<ModPlayerCharacter> onSpawned = null, bool bOwnerFocus = true)
		{
			internal_spawnPlayerCharacter?.Invoke(playerController, onSpawned, bOwnerFocus);
		}

		/// <summary>
		/// Called when the player controller is spawned.
		/// </summary>
		/// <param name="playerController"></param>
		public virtual void OnSpawnedPlayerController(ModPlayerController playerController)
		{

		}

		/// <summary>
		/// The base provides no spawn point and returns null.
		/// </summary>
		public virtual ModPlayerCharacterSpawnPoint GetPlayerSpawnPoint(ModPlayerController playerController)
		{
			return null;
		}

		/// <summary>
		/// Respawning is off unless a subclass overrides this.
		/// </summary>
		public virtual bool IsRespawningAllowed()
		{
			return false;
		}
	}
}
