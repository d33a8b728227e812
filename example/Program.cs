// Plays the game's part: subscribes to the kit, loads a small mod as the engine loads a prefab, runs it, unloads it and quits.
using System;
using System.Reflection;
using ModTorleNix;
using UnityEngine;
using Object = UnityEngine.Object;

// The game subscribes.
ModClothingManager.Instance.AddRegisterCallback(piece => Console.WriteLine($"Game: registered {GetDescription(piece)}"));
// Fires when the register's object is destroyed and when the pack unregisters, both near the end.
ModClothingManager.Instance.AddUnregisterCallback(piece => Console.WriteLine($"Game: unregistered {GetDescription(piece)}"));
ModGUIDComponentManager.Instance.AddSetupCallback(component => Console.WriteLine($"Game: set up {component.name}, GUID {component.GetGUID()}"));
// The spawn closure below reads this. The assigned callback sets it when the freemode component
// wakes at activation, which is before any player is spawned.
ModBaseGamemode gamemode = null;
ModBaseGamemode.AddAssignedCallback(assigned =>
{
	gamemode = assigned;
	Console.WriteLine($"Game: gamemode {assigned.name} assigned");
	// Takes the game's part in spawning: the gamemode's SpawnPlayerCharacter forwards to this
	// delegate.
	assigned.internal_spawnPlayerCharacter = (controller, onSpawned, bOwnerFocus) =>
	{
		ModPlayerCharacterSpawnPoint characterSpawnPoint = gamemode.GetPlayerSpawnPoint(controller);
		ModPlayerCharacter character = new GameObject("Player Character").AddComponent<ModPlayerCharacter>();
		// The spawn point has an override transform, so the character lands at the override's
		// position, (10.0, 0.0, 5.0).
		character.transform.position = characterSpawnPoint.GetSpawnTransform().position;
		Console.WriteLine($"Game: spawned {character.name} for {controller.name} at {character.transform.position}, ragdoll {characterSpawnPoint.IsRagdoll()}");
		// Freemode passes a null callback, so nothing is invoked here.
		onSpawned?.Invoke(character);
	};
});

// The mod loads: each object inactive while its serialized fields are set, then activated.
GameObject hat = GetLoading("Cowboy Hat");
GameObject top = GetLoading("Leather Jacket");
GameObject bottom = GetLoading("Jeans");
GameObject mod = GetLoading("Mod");
GameObject spawn = GetLoading("Spawn Point");
GameObject freemode = GetLoading("Freemode");
GameObject[] loaded = { hat, top, bottom, mod, spawn, freemode };
// Hat and top go to the register component; the jeans go only to the pack.
ModClothingPiece[] clothes = { hat.AddComponent<ModClothingHat>(), top.AddComponent<ModClothingTop>() };
ModClothingBottom jeans = bottom.AddComponent<ModClothingBottom>();

foreach (GameObject piece in new[] { hat, top, bottom })
{
	piece.AddComponent<ModGUIDComponent>();
	// Reset gives each GUID component a non-empty GUID before Start.
	piece.SendMessage("Reset");
}

// The component is added while its object is inactive. It therefore wakes, and registers hat and
// top, only at activation, after this field is set.
SetField(mod.AddComponent<ModClothingRegister>(), "clothesToRegister", clothes);
ModClothingScriptableObject pack = new ModClothingScriptableObject { name = "Summer Pack" };
SetField(pack, "clothingHats", new ModClothingHat[0]);
SetField(pack, "clothingTops", new ModClothingTop[0]);
SetField(pack, "clothingBottoms", new[] { jeans });
Transform overrideTransform = new GameObject("Spawn Override").transform;
overrideTransform.position = new Vector3(10f, 0f, 5f);
ModPlayerCharacterSpawnPoint spawnPoint = spawn.AddComponent<ModPlayerCharacterSpawnPoint>();
SetField(spawnPoint, "overrideTransform", overrideTransform);
SetField(freemode.AddComponent<ModFreemodeGamemode>(), "defaultSpawnPoint", spawnPoint);

// Waking in this order registers the clothes first and then announces the freemode gamemode.
foreach (GameObject gameObject in loaded)
{
	gameObject.SetActive(true);
}

// It runs: the first frame, the pack, a player, the editor's gizmo.
foreach (GameObject gameObject in loaded)
{
	// Start hands each GUID component to the GUID manager, which calls the setup callback.
	gameObject.SendMessage("Start");
}

pack.Register();
// The second call only warns that the pack is already registered.
pack.Register();
// Freemode spawns the controller at its default spawn point, with owner focus and no callback.
gamemode.OnSpawnedPlayerController(new GameObject("Player Controller").AddComponent<ModPlayerController>());
// Prints a wire cube half a unit above the override, at (10.0, 0.5, 5.0).
spawn.SendMessage("OnDrawGizmosSelected");

// It unloads, then quits.
Object.Destroy(mod);
// Destroying the mod object above unregistered hat and top; this call unregisters the jeans.
pack.Unregister();

foreach (GameObject manager in new[] { ModClothingManager.Instance.gameObject, ModGUIDComponentManager.Instance.gameObject })
{
	manager.SendMessage("OnApplicationQuit");
	Object.Destroy(manager);
}

// Each cast uses the engine's bool conversion, which is false for null or destroyed objects.
Console.WriteLine($"Game: quit, managers left: {(bool)ModClothingManager.Instance}, {(bool)ModGUIDComponentManager.Instance}");

// The object starts inactive, so components added later wait for SetActive(true) before Awake
// runs.
static GameObject GetLoading(string name)
{
	GameObject gameObject = new GameObject(name);
	gameObject.SetActive(false);
	return gameObject;
}

static void SetField(object target, string name, object value)
{
	// Without DeclaredOnly and a walk over base types, this lookup finds no private field declared
	// on a base class.
	target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
}

static string GetDescription(ModClothingPiece piece)
{
	return $"{piece.name}: {piece.GetClothingSelectionType()}, colour {piece.GetDefaultPrimaryColor()}, {piece.GetMaterialPropertyIndex()}, colour may change {piece.IsAllowedToChangePrimaryColor()}";
}
