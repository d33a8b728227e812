/*
 * Lazily created, scene-persistent singleton that relays clothing registration and unregistration
 * to subscribed callbacks. Register and Unregister store nothing and only invoke the matching
 * delegate. A listener added later never hears about earlier pieces, and registering the same
 * piece again fires the callback again. The array overloads forward each element in order.
 */
using UnityEngine;

namespace ModTorleNix
{
	[DisallowMultipleComponent]
	public class ModClothingManager : MonoBehaviour
	{
		public delegate void ModClothingCallback(ModClothingPiece clothingPiece);

		private static ModClothingManager instance;

		/// <summary>
		/// Static and never reset, so once quitting starts, Instance stops creating managers and
		/// may return null.
		/// </summary>
		private static bool bApplicationQuit;

		private ModClothingCallback onRegisterCallback;

		private ModClothingCallback onUnregisterCallback;

		public static ModClothingManager Instance
		{
			get
			{
				if (instance == null && !bApplicationQuit) // Avoid creating another managers after application quits
				{
					// AddComponent runs Awake at once while instance is still null, so Awake
					// claims this object and marks it DontDestroyOnLoad before the assignment
					// stores the same reference.
					instance = new GameObject(typeof(ModClothingManager).Name)
												 .AddComponent<ModClothingManager>();
				}

				return instance;
			}
		}

		void Awake()
		{
			if (!instance)
			{
				// Here we save our singleton instance
				instance = this;

				// Furthermore we make sure that we don't destroy between scenes (this is optional)
				DontDestroyOnLoad(gameObject);

				// Call setup
				Initalize();
			}
			else
			{
				if (instance != this)
				{
					// Destroys the whole duplicate GameObject, leaving the first instance and its
					// callbacks in place.
					Destroy(gameObject);

					Debug.LogWarning($"Destroying duplicate {GetType()}");
				}
			}
		}

		private void Initalize()
		{
		}

		public void AddRegisterCallback(ModClothingCallback callback) { onRegisterCallback += callback; }
		public void RemoveRegisterCallback(ModClothingCallback callback) { onRegisterCallback -= callback; }

		public void AddUnregisterCallback(ModClothingCallback callback) { onUnregisterCallback += callback; }
		public void RemoveUnregisterCallback(ModClothingCallback callback) { onUnregisterCallback -= callback; }


		public void Register(ModClothingPiece[] clothingPieces)
		{
			for (int i = 0; i < clothingPieces.Length; i++)
			{
				Register(clothingPieces[i]);
			}
		}

		public void Unregister(ModClothingPiece[] clothingPieces)
		{
			for (int i = 0; i < clothingPieces.Length; i++)
			{
				Unregister(clothingPieces[i]);
			}
		}

		public void Register(ModClothingPiece clothingPiece)
		{
			onRegisterCallback?.Invoke(clothingPiece);
		}

		public void Unregister(ModClothingPiece clothingPiece)
		{
			onUnregisterCallback?.Invoke(clothingPiece);
		}

		private void OnApplicationQuit()
		{
			bApplicationQuit = true;
		}
	}
}
