/*
 * Clothing piece subclass whose selection type is always Bottom.
 */
namespace ModTorleNix
{
	public class ModClothingBottom : ModClothingPiece
	{
		public override ModClothingSelectionType GetClothingSelectionType() => ModClothingSelectionType.Bottom;
	}
}
