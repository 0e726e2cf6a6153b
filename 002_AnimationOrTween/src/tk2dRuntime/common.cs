using System;

/// <summary>
/// Interface for ISpriteCollectionForceBuild
/// </summary>
namespace tk2dRuntime
{
	public interface ISpriteCollectionForceBuild
	{
		bool UsesSpriteCollection(tk2dSpriteCollectionData spriteCollection);
		void ForceBuild();
	}
}
[Flags]
public enum tk2dTileFlags
{
	None = 0,
	/// <summary>
	/// These flags use bits 24 to 26 and leave the lower 24 bits clear, so FlipX | Rot90 is
	/// 0x05000000.
	/// </summary>
	FlipX = 1 << 24, // horizontal flip
	FlipY = 1 << 25, // vertical flip
	Rot90 = 1 << 26, // anti-clockwise 90 degrees rotation
}
