namespace ModTorleNix
{
	/// <summary>
	/// Clothing piece that always reports the Top selection type.
	/// </summary>
	public class ModClothingTop : ModClothingPiece
	{
		public override ModClothingSelectionType GetClothingSelectionType() => ModClothingSelectionType.Top;
	}
}
