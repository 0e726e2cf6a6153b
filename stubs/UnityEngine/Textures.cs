// Stand-in for Unity's Texture, Texture2D and Sprite: blank images of a size, never drawn. A
// placeholder .png or .jpg under Resources loads as a blank Sprite named after the file.
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }

		public Sprite(Texture2D texture)
		{
			this.texture = texture;
		}

		[ModuleInitializer]
		internal static void RegisterPlaceholders()
		{
			Resources.Placeholders[".png"] = file => new Sprite(new Texture2D(0, 0));
			Resources.Placeholders[".jpg"] = file => new Sprite(new Texture2D(0, 0));
		}
	}
}
