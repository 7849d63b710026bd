// Plain stand-in for UnityEngine.Renderer and its kinds (Unity engine stand-in): keeps materials, enabled and
// sortingOrder. As in Unity, reading material(s) gives this renderer its own copies of shared materials.
// Graphics.Blit draws nothing.
namespace UnityEngine
{
	public class Renderer : Component
	{
		private Material[] _materials = new Material[0];
		private bool _enabled = true;
		private int _sortingOrder;

		public bool enabled { get { return _enabled; } set { _enabled = value; } }
		public int sortingOrder { get { return _sortingOrder; } set { _sortingOrder = value; } }

		public Material material
		{
			get
			{
				if (_materials.Length == 0)
				{
					Material m = new Material();
					m.name = gameObject.name;
					m.owner = this;
					_materials = new Material[] { m };
				}
				return materials[0];
			}
			set
			{
				Material[] copy = _materials.Length == 0 ? new Material[1] : (Material[])_materials.Clone();
				copy[0] = value;
				_materials = copy;
			}
		}

		public Material[] materials
		{
			get
			{
				bool copied = false;
				for (int i = 0; i < _materials.Length; i++)
				{
					if (_materials[i] == null || _materials[i].owner == this)
						continue;
					if (!copied)
					{
						_materials = (Material[])_materials.Clone();
						copied = true;
					}
					Material m = new Material(_materials[i]);
					m.owner = this;
					_materials[i] = m;
				}
				return (Material[])_materials.Clone();
			}
			set
			{
				_materials = value == null ? new Material[0] : (Material[])value.Clone();
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	public sealed class SpriteRenderer : Renderer
	{
		private Color _color = Color.white;

		public Color color { get { return _color; } set { _color = value; } }
	}

	public static class Graphics
	{
		/// <summary>
		/// Does nothing in this stub; Unity's Blit draws source into dest through the material's
		/// shader.
		/// </summary>
		public static void Blit(Texture source, RenderTexture dest, Material mat)
		{
		}
	}
}
