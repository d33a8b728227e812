/*
 * Clothing pack asset that lists hats, tops and bottoms and pushes them all through the clothing
 * manager on Register or Unregister. A flag makes repeated calls of the same kind log a warning
 * and return.
 */
using UnityEngine;

namespace ModTorleNix
{
	[CreateAssetMenu(fileName = "Clothes", menuName = "ScriptableObjects/Data/Clothes", order = 1)]
	public class ModClothingScriptableObject : ScriptableObject
	{
		[SerializeField]
		private ModClothingHat[] clothingHats;

		[SerializeField]
		private ModClothingTop[] clothingTops;

		[SerializeField]
		private ModClothingBottom[] clothingBottoms;

		/// <summary>
		/// Not serialized; it tracks registration state in memory only.
		/// </summary>
		private bool bRegistered;

		public void Register()
		{
			if (bRegistered)
			{
				Debug.LogWarning("Clothing Pack " + name + " is already registered");
				return;
			}

			// Set before the manager check, so the pack counts as registered even when no manager
			// is available.
			bRegistered = true;

			ModClothingManager clothingManager = ModClothingManager.Instance;

			if (clothingManager)
			{
				// Listeners receive hats first, then tops, then bottoms.
				clothingManager.Register(clothingHats);
				clothingManager.Register(clothingTops);
				clothingManager.Register(clothingBottoms);
			}
		}

		public void Unregister()
		{
			if (!bRegistered)
			{
				Debug.LogWarning("Clothing Pack " + name + " is not registered");
				return;
			}

			bRegistered = false;

			ModClothingManager clothingManager = ModClothingManager.Instance;

			if (clothingManager)
			{
				clothingManager.Unregister(clothingHats);
				clothingManager.Unregister(clothingTops);
				clothingManager.Unregister(clothingBottoms);
			}
		}
	}
}
