using System;
#if UNITY_EDITOR
using UnityEditor;
using UnityEngine;
#endif

namespace ModTorleNix
{
	[Flags]
	public enum ModClothingMaterialIndex
	{
		None,

		Material_0 = 1 << 0,

		Material_1 = 1 << 1,

		Material_2 = 1 << 2,

		Material_3 = 1 << 3,
	}
	public enum ModClothingSelectionType : byte
	{
		/// <summary>
		/// Nothing
		/// </summary>
		None,

		/// <summary>
		/// Hat, Headwear, glasses, mask etc.
		/// </summary>
		Hat,

		/// <summary>
		/// Full body piece, shirt, jacket etc.
		/// </summary>
		Top,

		/// <summary>
		/// Anything cloth what goes in bottom.
		/// </summary>
		Bottom,
	}
}
