/*
 * Tests of the mod kit, run against the engine stub. Engine builds components in one of two ways:
 * Create makes them active, so Awake runs at once, and Load sets private fields first and wakes
 * them afterwards. Engine can also capture console output, or the register and unregister
 * callbacks, as strings for comparison. JobTests cover the normal paths: clothing register and
 * pack, piece data, manager singletons, the GUID component, gamemodes and the spawn point.
 * ErrorPathTests cover warnings and errors. Callbacks added to the managers or the gamemode class
 * are removed inside the test that adds them, so later tests don't see them.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The managers, the assigned callback and the quit flag are process-wide.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ModTorleNix.Tests
{
	public static class Engine
	{
		/// <summary>
		/// The object is active, so Awake runs inside AddComponent before any field could be set,
		/// and the component keeps its defaults.
		/// </summary>
		public static T Create<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

		/// <summary>
		/// Loads a component as Unity does: inactive while its serialized fields are set, then activated.
		/// </summary>
		public static T Load<T>(string name, params (string name, object value)[] fields) where T : Component, new()
		{
			GameObject gameObject = new GameObject(name);
			gameObject.SetActive(false);
			// While the object is inactive, AddComponent only queues Awake. The SetActive(true)
			// below runs it after the fields are set.
			T component = gameObject.AddComponent<T>();

			foreach ((string name, object value) field in fields)
			{
				SetField(component, field.name, field.value);
			}

			gameObject.SetActive(true);
			return component;
		}

		public static void SetField(object target, string name, object value)
		{
			// Private fields are only visible through their declaring type, so each base type is
			// searched with DeclaredOnly. A name found nowhere is skipped silently.
			for (Type type = target.GetType(); type != null; type = type.BaseType)
			{
				type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)?.SetValue(target, value);
			}
		}

		/// <summary>
		/// Runs the action and gives what it wrote to the console.
		/// </summary>
		public static string GetConsole(Action action)
		{
			// The previous writer is put back afterwards, so output written outside the action
			// still reaches the real console.
			TextWriter console = Console.Out;
			StringWriter output = new StringWriter();
			Console.SetOut(output);
			action();
			Console.SetOut(console);
			return output.ToString();
		}

		/// <summary>
		/// Runs the action and gives the pieces handed to the game: "+" registered, "-" unregistered.
		/// </summary>
		public static string GetClothing(Action action)
		{
			string clothing = "";
			// Each callback appends, so registering Hat and then Top gives "+Hat +Top ".
			ModClothingManager.ModClothingCallback onRegister = piece => clothing += "+" + piece.name + " ";
			ModClothingManager.ModClothingCallback onUnregister = piece => clothing += "-" + piece.name + " ";
			ModClothingManager.Instance.AddRegisterCallback(onRegister);
			ModClothingManager.Instance.AddUnregisterCallback(onUnregister);
			action();
			// Removing the callbacks keeps later tests from appending to this closure.
			ModClothingManager.Instance.RemoveRegisterCallback(onRegister);
			ModClothingManager.Instance.RemoveUnregisterCallback(onUnregister);
			return clothing;
		}

		public static ModClothingScriptableObject GetPack()
		{
			// Each list holds one piece. Registering therefore hands over Hat, Top and Bottom in
			// that order, which the expected strings rely on.
			ModClothingScriptableObject pack = new ModClothingScriptableObject { name = "Pack" };
			SetField(pack, "clothingHats", new[] { Create<ModClothingHat>("Hat") });
			SetField(pack, "clothingTops", new[] { Create<ModClothingTop>("Top") });
			SetField(pack, "clothingBottoms", new[] { Create<ModClothingBottom>("Bottom") });
			return pack;
		}
	}

	public class JobTests
	{
		[Fact]
		public void ClothingRegisterRegistersOnAwakeAndUnregistersOnDestroy()
		{
			ModClothingPiece[] clothes = { Engine.Create<ModClothingHat>("Hat"), Engine.Create<ModClothingTop>("Top") };

			// Load wakes the register after clothesToRegister is set, which registers both pieces.
			// Destroying its GameObject sends OnDestroy, which unregisters them in the same order.
			string clothing = Engine.GetClothing(() => UnityEngine.Object.Destroy(Engine.Load<ModClothingRegister>("Mod", ("clothesToRegister", clothes)).gameObject));

			Assert.Equal("+Hat +Top -Hat -Top ", clothing);
		}

		[Fact]
		public void ClothingPackRegistersAndUnregistersAllItsPieces()
		{
			ModClothingScriptableObject pack = Engine.GetPack();

			Assert.Equal("+Hat +Top +Bottom -Hat -Top -Bottom ", Engine.GetClothing(() => { pack.Register(); pack.Unregister(); }));
		}

		[Fact]
		public void ClothingPiecesGiveTheirTypeAndData()
		{
			SkinnedMeshRenderer skinnedMeshRenderer = Engine.Create<SkinnedMeshRenderer>("Renderer");
			Sprite sprite = new Sprite();
			ModClothingHat hat = Engine.Create<ModClothingHat>("Hat");
			// Each tuple sets a private serialized field before Awake, as a loaded prefab would.
			ModClothingTop top = Engine.Load<ModClothingTop>("Top", ("skinnedMeshRenderer", skinnedMeshRenderer), ("iconSprite", sprite), ("defaultPrimaryColor", Color.black),
				("materialPropertyIndex", ModClothingMaterialIndex.Material_0 | ModClothingMaterialIndex.Material_2), ("bIsAllowedToChangePrimaryColor", false));

			Assert.Equal(ModClothingSelectionType.Hat, hat.GetClothingSelectionType());
			Assert.Equal(ModClothingSelectionType.Top, top.GetClothingSelectionType());
			Assert.Equal(ModClothingSelectionType.Bottom, Engine.Create<ModClothingBottom>("Bottom").GetClothingSelectionType());
			// A hat created without loaded fields keeps its defaults: white, Material_0, and a
			// colour that may change.
			Assert.Equal((Color.white, ModClothingMaterialIndex.Material_0, true), (hat.GetDefaultPrimaryColor(), hat.GetMaterialPropertyIndex(), hat.IsAllowedToChangePrimaryColor()));
			Assert.Equal((skinnedMeshRenderer, sprite, Color.black, ModClothingMaterialIndex.Material_0 | ModClothingMaterialIndex.Material_2, false),
				(top.GetSkinnedMeshRenderer(), top.GetIconSprite(), top.GetDefaultPrimaryColor(), top.GetMaterialPropertyIndex(), top.IsAllowedToChangePrimaryColor()));
		}

		[Fact]
		public void ManagersAreSingletonsAndForgetRemovedCallbacks()
		{
			ModClothingManager clothingManager = ModClothingManager.Instance;
			ModGUIDComponentManager guidManager = ModGUIDComponentManager.Instance;
			// The callbacks throw, so any call reaching them after removal fails the test.
			ModClothingManager.ModClothingCallback onClothing = piece => throw new Exception("Removed callback called");
			ModGUIDComponentManager.ModGuidSetupCallback onSetup = component => throw new Exception("Removed callback called");
			clothingManager.AddRegisterCallback(onClothing);
			clothingManager.AddUnregisterCallback(onClothing);
			guidManager.AddSetupCallback(onSetup);
			clothingManager.RemoveRegisterCallback(onClothing);
			clothingManager.RemoveUnregisterCallback(onClothing);
			guidManager.RemoveSetupCallback(onSetup);
			clothingManager.Register(Engine.Create<ModClothingHat>("Hat"));
			clothingManager.Unregister(Engine.Create<ModClothingHat>("Hat"));
			// These calls would reach the removed callbacks if removal had no effect.
			guidManager.Setup(Engine.Create<ModGUIDComponent>("Hat"));

			Assert.Same(clothingManager, ModClothingManager.Instance);
			Assert.Same(guidManager, ModGUIDComponentManager.Instance);
		}

		[Fact]
		public void GuidComponentKeepsItsGuidAndHandsItselfToTheGame()
		{
			ModGUIDComponent component = Engine.Create<ModGUIDComponent>("Hat");
			string changes = "";
			// This callback records every GUID change, separated by spaces.
			component.AddGuidChangedCallback((changed, guid) => changes += guid + " ");
			ModGUIDComponent setup = null;
			ModGUIDComponentManager.ModGuidSetupCallback onSetup = changed => setup = changed;
			ModGUIDComponentManager.Instance.AddSetupCallback(onSetup);

			// Reset and GenerateNewGUID add nothing to changes. Only the two SetGUID calls do,
			// which is why changes ends as "reset generated ".
			component.gameObject.SendMessage("Reset");
			Guid reset = component.GetGUID();
			component.GenerateNewGUID();
			Guid generated = component.GetGUID();
			Assert.Equal(generated.ToString(), component.GetGUIDString());
			component.SetGUID(reset);
			component.SetGUID(generated.ToString());
			// Start hands the component to the GUID manager, which passes it to onSetup.
			component.gameObject.SendMessage("Start");
			ModGUIDComponentManager.Instance.RemoveSetupCallback(onSetup);

			Assert.NotEqual(Guid.Empty, reset);
			Assert.NotEqual(reset, generated);
			Assert.Equal(generated, component.GetGUID());
			Assert.Equal($"{reset} {generated} ", changes);
			Assert.Same(component, setup);
			// A guidString loaded before Awake gives back the same GUID.
			Assert.Equal(reset, Engine.Load<ModGUIDComponent>("Loaded", ("guidString", reset.ToString())).GetGUID());
		}

		[Fact]
		public void GamemodeIsAnnouncedAndHandsSpawningToTheGame()
		{
			string assigned = "";
			ModBaseGamemode.StaticModGamemodeAssigned onAssigned = gamemode => assigned += gamemode.name + " ";
			ModBaseGamemode.StaticModGamemodeAssigned onRemoved = gamemode => assigned += "removed ";
			ModBaseGamemode.AddAssignedCallback(onAssigned);
			ModBaseGamemode.AddAssignedCallback(onRemoved);
			// onRemoved is removed before any gamemode exists, so "removed" never appears in
			// assigned.
			ModBaseGamemode.RemoveAssignedCallback(onRemoved);
			// Both the base gamemode and the freemode announce themselves when they wake, in
			// creation order.
			ModBaseGamemode gamemode = Engine.Create<ModBaseGamemode>("Gamemode");
			Engine.Create<ModFreemodeGamemode>("Freemode");
			ModBaseGamemode.RemoveAssignedCallback(onAssigned);
			ModPlayerController controller = Engine.Create<ModPlayerController>("Controller");
			Action<ModPlayerCharacter> onSpawned = character => { };
			// This call runs before internal_spawnPlayerCharacter is set, and spawn stays null
			// from it.
			gamemode.SpawnPlayerCharacter(controller, onSpawned, false);
			object spawn = null;
			// The delegate records its arguments so they can be compared as a tuple.
			gamemode.internal_spawnPlayerCharacter = (spawned, onSpawnedCharacter, bOwnerFocus) => spawn = (spawned, onSpawnedCharacter, bOwnerFocus);

			gamemode.SpawnPlayerCharacter(controller, onSpawned, false);

			Assert.Equal("Gamemode Freemode ", assigned);
			Assert.Equal((controller, onSpawned, false), spawn);
			// The base gamemode gives no spawn point and disallows respawning.
			Assert.Null(gamemode.GetPlayerSpawnPoint(controller));
			Assert.False(gamemode.IsRespawningAllowed());
		}

		[Fact]
		public void FreemodeSpawnsEachControllerAtItsDefaultSpawnPoint()
		{
			ModPlayerController controller = Engine.Create<ModPlayerController>("Controller");
			ModPlayerCharacterSpawnPoint spawnPoint = Engine.Create<ModPlayerCharacterSpawnPoint>("Spawn");
			ModFreemodeGamemode freemode = Engine.Load<ModFreemodeGamemode>("Freemode", ("defaultSpawnPoint", spawnPoint));
			object spawn = null;
			freemode.internal_spawnPlayerCharacter = (spawned, onSpawned, bOwnerFocus) => spawn = (spawned, onSpawned, bOwnerFocus);

			freemode.OnSpawnedPlayerController(controller);

			// Freemode spawns with no callback and with owner focus set.
			Assert.Equal((controller, (Action<ModPlayerCharacter>)null, true), spawn);
			Assert.Same(spawnPoint, freemode.GetPlayerSpawnPoint(controller));
			// A freemode created without defaultSpawnPoint gives null.
			Assert.Null(Engine.Create<ModFreemodeGamemode>("Empty").GetPlayerSpawnPoint(controller));
			Assert.True(freemode.IsRespawningAllowed());
		}

		[Fact]
		public void SpawnPointGivesItsTransformAndDrawsItsGizmo()
		{
			ModPlayerCharacterSpawnPoint plain = Engine.Create<ModPlayerCharacterSpawnPoint>("Plain");
			Transform overrideTransform = new GameObject("Override").transform;
			overrideTransform.position = new Vector3(2f, 3f, 4f);
			// Both the override transform and the ragdoll flag are set before Awake.
			ModPlayerCharacterSpawnPoint spawnPoint = Engine.Load<ModPlayerCharacterSpawnPoint>("Spawn", ("overrideTransform", overrideTransform), ("bRagdoll", true));

			string gizmo = Engine.GetConsole(() => spawnPoint.gameObject.SendMessage("OnDrawGizmosSelected"));

			// Without an override, the spawn transform is the spawn point's own.
			Assert.Same(plain.gameObject.transform, plain.GetSpawnTransform());
			Assert.False(plain.IsRagdoll());
			Assert.Same(overrideTransform, spawnPoint.GetSpawnTransform());
			Assert.True(spawnPoint.IsRagdoll());
			// The cube sits half a unit above the override position, so y goes from 3 to 3.5. Its
			// size is one and its colour black.
			Assert.Contains("wire cube at (2.0, 3.5, 4.0), size (1.0, 1.0, 1.0), colour RGBA(0.00, 0.00, 0.00, 1.00)", gizmo);
		}
	}

	public class ErrorPathTests
	{
		[Fact]
		public void ClothingPackWarnsOnSecondRegisterAndUnregisteredUnregister()
		{
			ModClothingScriptableObject pack = Engine.GetPack();
			string clothing = null;

			// Unregistering first only warns and hands nothing over. The second Register only
			// warns, so the pieces appear once.
			string warnings = Engine.GetConsole(() => clothing = Engine.GetClothing(() => { pack.Unregister(); pack.Register(); pack.Register(); }));

			Assert.Equal("+Hat +Top +Bottom ", clothing);
			Assert.Contains("Clothing Pack Pack is not registered", warnings);
			Assert.Contains("Clothing Pack Pack is already registered", warnings);
		}

		[Fact]
		public void InvalidGuidStringIsRefused()
		{
			ModGUIDComponent component = Engine.Create<ModGUIDComponent>("Hat");
			component.GenerateNewGUID();
			Guid guid = component.GetGUID();

			// The unparseable string is reported as an error, and both the GUID and its string
			// stay as they were.
			string error = Engine.GetConsole(() => component.SetGUID("not a guid"));

			Assert.Contains("GUID isn't valid", error);
			Assert.Equal(guid, component.GetGUID());
			Assert.Equal(guid.ToString(), component.GetGUIDString());
		}

		[Fact]
		public void DuplicateManagerIsDestroyed()
		{
			ModClothingManager clothingManager = ModClothingManager.Instance;
			ModGUIDComponentManager guidManager = ModGUIDComponentManager.Instance;
			bool bDestroyed = false;

			// Each duplicate is destroyed when it wakes, and the stub's bool conversion is false
			// for destroyed objects. bDestroyed is true only if both were destroyed.
			string warnings = Engine.GetConsole(() => bDestroyed = !Engine.Create<ModClothingManager>("Duplicate") && !Engine.Create<ModGUIDComponentManager>("Duplicate"));

			Assert.True(bDestroyed);
			Assert.Same(clothingManager, ModClothingManager.Instance);
			Assert.Same(guidManager, ModGUIDComponentManager.Instance);
			Assert.Contains("Destroying duplicate ModTorleNix.ModClothingManager", warnings);
			Assert.Contains("Destroying duplicate ModTorleNix.ModGUIDComponentManager", warnings);
		}
	}
}
