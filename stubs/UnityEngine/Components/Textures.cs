// Plain stand-in for UnityEngine.Texture, Texture2D, RenderTexture and Sprite (Unity engine stand-in): named
// placeholders with no pixels.
namespace UnityEngine
{
	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
		public Texture2D(string name)
		{
			this.name = name;
		}
	}

	public class RenderTexture : Texture
	{
	}

	public class Sprite : Object
	{
		public Sprite(string name)
		{
			this.name = name;
		}
	}
}
