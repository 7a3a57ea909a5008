// Stand-in for the Unity engine: renderers, materials, textures, sprites and particle systems (nothing is drawn).
using System;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		readonly Color[] pixels;
		public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
		public void SetPixel(int x, int y, Color c) => pixels[y * width + x] = c;
		public Color GetPixel(int x, int y) => pixels[y * width + x];
		// Row by row from the bottom, width * height colours.
		public void SetPixels(Color[] colors)
		{
			if (colors.Length != pixels.Length) throw new ArgumentException("SetPixels: wrong number of colours");
			colors.CopyTo(pixels, 0);
		}
		// The block row by row; Unity errors when it leaves the texture.
		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			if (x < 0 || y < 0 || blockWidth < 0 || blockHeight < 0 || x + blockWidth > width || y + blockHeight > height)
				throw new ArgumentException("Texture rectangle is out of bounds");
			Color[] r = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
				Array.Copy(pixels, (y + j) * width + x, r, j * blockWidth, blockWidth);
			return r;
		}
	}

	public class Sprite : Object
	{
		public Sprite(string name) { this.name = name; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material mat;
		/// <summary>
		/// Unity returns a per-renderer copy of the shared material; this stub makes a new white
		/// Material on first read and keeps it.
		/// </summary>
		public Material material { get => mat ??= new Material(); set => mat = value; }
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Bounds localBounds;
	}

	public class TrailRenderer : Renderer { }

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public bool isPlaying { get; private set; }
		public int particleCount { get; private set; }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
		/// <summary>
		/// particleCount only grows here; in Unity emitted particles die when their lifetime ends.
		/// </summary>
		public void Emit(int count) => particleCount += count;
	}
}
