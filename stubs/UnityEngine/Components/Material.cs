// Plain stand-in for UnityEngine.Material (Unity engine stand-in): keeps the colours, floats and textures set on
// it. color is "_Color" and mainTexture is "_MainTex", as in Unity's standard shaders.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		private Dictionary<string, Color> _colors = new Dictionary<string, Color>();
		private Dictionary<string, float> _floats = new Dictionary<string, float>();
		private Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();
		private Vector2 _mainTextureOffset;
		// The renderer that made this instance through Renderer.material(s); others copy it before changing it.
		internal Renderer owner;

		public Material()
		{
			_colors["_Color"] = Color.white;
		}

		public Material(Material source)
		{
			name = source.name;
			_colors = new Dictionary<string, Color>(source._colors);
			_floats = new Dictionary<string, float>(source._floats);
			_textures = new Dictionary<string, Texture>(source._textures);
			_mainTextureOffset = source._mainTextureOffset;
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return _mainTextureOffset; } set { _mainTextureOffset = value; } }

		public void SetColor(string name, Color value) { _colors[name] = value; }
		public void SetFloat(string name, float value) { _floats[name] = value; }
		public void SetTexture(string name, Texture value) { _textures[name] = value; }

		public Color GetColor(string name)
		{
			Color c;
			return _colors.TryGetValue(name, out c) ? c : Color.clear;
		}

		public float GetFloat(string name)
		{
			float f;
			return _floats.TryGetValue(name, out f) ? f : 0f;
		}

		public Texture GetTexture(string name)
		{
			Texture t;
			return _textures.TryGetValue(name, out t) ? t : null;
		}
	}
}
