/*
 * Clothing piece subclass that always reports its selection type as Hat.
 */
namespace ModTorleNix
{
	public class ModClothingHat : ModClothingPiece
	{
		public override ModClothingSelectionType GetClothingSelectionType() => ModClothingSelectionType.Hat;
	}
}
