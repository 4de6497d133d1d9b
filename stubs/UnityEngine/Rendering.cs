// Stand-in for the Unity engine: renderers, meshes, materials, textures, fonts and particle systems, with no pixels drawn (plain headless replacement, not Unity's code).
using System;

namespace UnityEngine
{
	public class Shader : Object
	{
		public static Shader Find(string name)
		{
			// Any name gives a new shader in this stub, unlike Unity, which returns null for a
			// shader it cannot find.
			return new Shader { name = name };
		}
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;

		public Material(Shader shader)
		{
			this.shader = shader;
			name = shader == null ? "" : shader.name;
		}

		public Material(Material source)
		{
			shader = source.shader;
			color = source.color;
			mainTexture = source.mainTexture;
			name = source.name;
		}
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture2D : Texture
	{
		Color[] pixels;
		public TextureFormat format;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			this.format = format;
			pixels = new Color[width * height];
		}

		public Color GetPixel(int x, int y)
		{
			return pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
		}

		public void SetPixel(int x, int y, Color c)
		{
			if(x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c;
		}

		// The headless screen is blank: the part of the rect on the screen reads as black.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for(int y = 0; y < (int)source.height; y++)
			{
				for(int x = 0; x < (int)source.width; x++)
				{
					int sx = (int)source.x + x, sy = (int)source.y + y;
					if(sx >= 0 && sy >= 0 && sx < Screen.width && sy < Screen.height) SetPixel(destX + x, destY + y, Color.black);
				}
			}
		}

		// No GPU: the pixels set are already what GetPixel reads.
		public void Apply() { }
	}

	public class Font : Object
	{
	}

	public class Mesh : Object
	{
		Vector3[] mVertices = new Vector3[0];
		int[] mTriangles = new int[0];
		public Bounds bounds;

		public Vector3[] vertices { get { return (Vector3[])mVertices.Clone(); } set { mVertices = (Vector3[])value.Clone(); } }
		public int[] triangles { get { return (int[])mTriangles.Clone(); } set { mTriangles = (int[])value.Clone(); } }
		public int vertexCount { get { return mVertices.Length; } }

		public void RecalculateBounds()
		{
			bounds = new Bounds(mVertices.Length > 0 ? mVertices[0] : Vector3.zero, Vector3.zero);
			foreach(Vector3 v in mVertices) bounds.Encapsulate(v);
		}

		public void Clear()
		{
			mVertices = new Vector3[0];
			mTriangles = new int[0];
			bounds = new Bounds();
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;

		public Mesh mesh
		{
			get
			{
				// This returns the shared mesh itself, and makes an empty one only when none is
				// set. Unity instead duplicates an assigned shared mesh on first access, so that
				// edits do not reach other users of it.
				if(sharedMesh == null) sharedMesh = new Mesh();
				return sharedMesh;
			}
			set { sharedMesh = value; }
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] mMaterials = new Material[0];
		[NonSerialized] bool instanced;

		public Material sharedMaterial
		{
			get { return mMaterials.Length > 0 ? mMaterials[0] : null; }
			set
			{
				if(mMaterials.Length == 0) mMaterials = new Material[1];
				mMaterials[0] = value;
				instanced = false;
			}
		}

		// The renderer's own copy of its first material, made on first use, as Unity does.
		public Material material
		{
			get
			{
				if(!instanced)
				{
					Material m = sharedMaterial;
					sharedMaterial = m == null ? new Material(Shader.Find("Diffuse")) : new Material(m) { name = m.name + " (Instance)" };
					instanced = true;
				}
				return sharedMaterial;
			}
			set
			{
				sharedMaterial = value;
				instanced = true;
			}
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])mMaterials.Clone(); }
			set { mMaterials = (Material[])value.Clone(); instanced = false; }
		}

		public Material[] materials
		{
			// Only the first material gets its own copy here, through the material getter. Unity
			// gives every material in the array its own copy.
			get { return material == null ? null : sharedMaterials; }
			set { sharedMaterials = value; }
		}

		// The world box of the mesh (or of a point where there is none).
		public Bounds bounds
		{
			get
			{
				Bounds local;
				if(!LocalBounds(out local)) return new Bounds(transform.position, Vector3.zero);
				Bounds b = new Bounds(transform.TransformPoint(local.min), Vector3.zero);
				Vector3 lo = local.min, hi = local.max;
				for(int i = 0; i < 8; i++) b.Encapsulate(transform.TransformPoint(new Vector3((i & 1) == 0 ? lo.x : hi.x, (i & 2) == 0 ? lo.y : hi.y, (i & 4) == 0 ? lo.z : hi.z)));
				return b;
			}
		}

		internal virtual bool LocalBounds(out Bounds b)
		{
			MeshFilter mf = GetComponent<MeshFilter>();
			b = mf != null && mf.sharedMesh != null ? mf.sharedMesh.bounds : new Bounds();
			return mf != null && mf.sharedMesh != null;
		}
	}

	public class MeshRenderer : Renderer { }

	public class ParticleSystemRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		public Transform[] bones;
		public Transform rootBone;
		public Bounds localBounds;
		public bool updateWhenOffscreen;
		public Mesh sharedMesh;

		internal override bool LocalBounds(out Bounds b)
		{
			b = localBounds;
			return true;
		}
	}

	// No particles drawn: Play makes isPlaying true for duration seconds (always when looping).
	[RequireComponent(typeof(ParticleSystemRenderer))]
	public class ParticleSystem : Component
	{
		public float duration = 1f;
		public bool loop;
		[NonSerialized] float elapsed;
		[NonSerialized] bool playing;
		[NonSerialized] int count;

		public bool isPlaying { get { return playing; } }
		public int particleCount { get { return count; } }

		public void Play(bool withChildren = true)
		{
			foreach(ParticleSystem p in Family(withChildren))
			{
				p.playing = true;
				p.elapsed = 0f;
				// One particle stands for any emission in this stub. In Unity the count follows
				// the system's emission settings.
				p.count = 1;
			}
		}

		public void Stop(bool withChildren = true)
		{
			foreach(ParticleSystem p in Family(withChildren)) p.playing = false;
		}

		public void Clear(bool withChildren = true)
		{
			foreach(ParticleSystem p in Family(withChildren)) p.count = 0;
		}

		ParticleSystem[] Family(bool withChildren)
		{
			return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
		}

		internal void Tick(float dt)
		{
			if(!playing) return;
			elapsed += dt;
			if(loop || elapsed < duration) return;
			playing = false;
			count = 0;
		}
	}
}
