// Plain stand-in for Unity's Standard Assets image effects (UnityStandardAssets.ImageEffects): the base class's
// material and the noise effect's scratch texture are kept; nothing is drawn.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class ImageEffectBase : MonoBehaviour
	{
		private Material _material;

		protected Material material
		{
			get
			{
				if (_material == null)
					_material = new Material();
				return _material;
			}
		}
	}

	public class NoiseAndScratches : MonoBehaviour
	{
		public Texture scratchTexture;
	}
}
