using UnityEngine;

namespace ModTorleNix
{
	[DisallowMultipleComponent]
	public class ModGUIDComponentManager : MonoBehaviour
	{
		public delegate void ModGuidSetupCallback(ModGUIDComponent component);

		private static ModGUIDComponentManager instance;

		private static bool bApplicationQuit;

		private ModGuidSetupCallback setupCallback;

		/// <summary>
		/// Same lazy rule as the clothing manager: created on first access, never after quit.
		/// </summary>
		public static ModGUIDComponentManager Instance
		{
			get
			{
				if (instance == null && !bApplicationQuit) // Avoid creating another managers after application quits
				{
					instance = new GameObject(typeof(ModGUIDComponentManager).Name)
												 .AddComponent<ModGUIDComponentManager>();
				}

				return instance;
			}
		}

		/// <summary>
		/// The first instance is kept across scene loads; any other instance destroys its own game
		/// object.
		/// </summary>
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
					Destroy(gameObject);

					Debug.LogWarning($"Destroying duplicate {GetType()}");
				}
			}
		}

		private void Initalize()
		{

		}

		public void AddSetupCallback(ModGuidSetupCallback callback) { setupCallback += callback; }
		public void RemoveSetupCallback(ModGuidSetupCallback callback) { setupCallback -= callback; }

		/// <summary>
		/// Only raises the callback. Components set up before a listener was added are not
		/// replayed.
		/// </summary>
		public void Setup(ModGUIDComponent component)
		{
			setupCallback?.Invoke(component);
		}

		private void OnApplicationQuit()
		{
			bApplicationQuit = true;
		}
	}
}
