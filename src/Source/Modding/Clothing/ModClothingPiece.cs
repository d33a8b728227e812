/*
 * Abstract base for clothing pieces: it holds the inspector-set renderer, icon, primary-color
 * settings and material index, exposes them through getters, and leaves each subclass to report
 * which selection slot it fills.
 */
using UnityEngine;

namespace ModTorleNix
{
	/// <summary>
	/// Each piece needs a ModGUIDComponent on its GameObject, and only one piece may sit on a
	/// GameObject.
	/// </summary>
	[RequireComponent(typeof(ModGUIDComponent))]
	[DisallowMultipleComponent]
	public abstract class ModClothingPiece : MonoBehaviour
	{
		[SerializeField]
		private SkinnedMeshRenderer skinnedMeshRenderer;

		[SerializeField]
		private Sprite iconSprite;

		[SerializeField]
		private bool bIsAllowedToChangePrimaryColor = true;

		[SerializeField]
		private Color defaultPrimaryColor = Color.white;

		/// <summary>
		/// This is a Flags value, so several material bits can be set at once; it defaults to the
		/// first material only.
		/// </summary>
		[SerializeField]
		private ModClothingMaterialIndex materialPropertyIndex = ModClothingMaterialIndex.Material_0;

		[SerializeField]
		private Renderer[] externalRenderers;

		/// <summary>
		/// Get cloth main type
		/// </summary>
		public abstract ModClothingSelectionType GetClothingSelectionType();

		public SkinnedMeshRenderer GetSkinnedMeshRenderer() => skinnedMeshRenderer;
		public Sprite GetIconSprite() => iconSprite;

		public Color GetDefaultPrimaryColor() => defaultPrimaryColor;

		public ModClothingMaterialIndex GetMaterialPropertyIndex() => materialPropertyIndex;
		public bool IsAllowedToChangePrimaryColor() => bIsAllowedToChangePrimaryColor;

	}
}
