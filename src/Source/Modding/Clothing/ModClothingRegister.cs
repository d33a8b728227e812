/*
 * Registers its inspector-listed clothing pieces with the clothing manager on Awake and
 * unregisters the same pieces on OnDestroy.
 */
using UnityEngine;

namespace ModTorleNix
{
	public class ModClothingRegister : MonoBehaviour
	{
		[SerializeField]
		private ModClothingPiece[] clothesToRegister;

		void Awake()
		{
			ModClothingManager clothingManager = ModClothingManager.Instance;

			// Skipped when Instance is null or destroyed, as after application quit, when no new
			// manager is made.
			if (clothingManager)
			{
				foreach (ModClothingPiece clothingPiece in clothesToRegister)
				{
					clothingManager.Register(clothingPiece);
				}
			}
		}

		void OnDestroy()
		{
			ModClothingManager clothingManager = ModClothingManager.Instance;

			if (clothingManager)
			{
				foreach (ModClothingPiece clothingPiece in clothesToRegister)
				{
					clothingManager.Unregister(clothingPiece);
				}
			}
		}
	}
}
