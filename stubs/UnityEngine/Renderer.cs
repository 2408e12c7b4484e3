// Stand-in for the Unity engine (UnityEngine): not the engine itself, only what the game calls.
namespace UnityEngine
{
	// Nothing is drawn: a renderer only keeps its materials and switches.
	public class Renderer : Component
	{
		Material[] mMaterials = new Material[0];

		public bool enabled { get; set; } = true;
		public bool receiveShadows { get; set; }
		public bool useLightProbes { get; set; }

		public Material sharedMaterial
		{
			get { return mMaterials.Length > 0 ? mMaterials[0] : null; }
			set
			{
				if (mMaterials.Length == 0) mMaterials = new Material[1];
				mMaterials[0] = value;
			}
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])mMaterials.Clone(); }
			set { mMaterials = value == null ? new Material[0] : (Material[])value.Clone(); }
		}

		public Material material
		{
			// Returns the shared material itself, not the per-renderer copy that Unity's material
			// makes.
			get
			{
				if (sharedMaterial == null) sharedMaterial = new Material();
				return sharedMaterial;
			}
			set { sharedMaterial = value; }
		}

		public Material[] materials
		{
			get { return sharedMaterials; }
			set { sharedMaterials = value; }
		}
	}
}
