// Stand-in for the Voxel Play voxel engine and renderer: a plain stand-in holding only what the
// project's scripts read and set. Each behaviour sets its instance when it wakes in a scene.
using System.Collections.Generic;
using UnityEngine;

namespace VoxelPlay
{
	public class VoxelDefinition : ScriptableObject
	{
		public enum VoxelType { FullBlock, Vegetation }

		public Texture2D textureSide;
		public int voxelID;
		public VoxelType voxelType;
	}

	public class ModelDefinition : ScriptableObject { }

	public class VoxelPlayEnvironment : MonoBehaviour
	{
		public static VoxelPlayEnvironment instance;
		public List<VoxelDefinition> voxelDefinitions = new List<VoxelDefinition>();

		void Awake() { instance = this; }
	}

	public class VoxelPlayPlayer : MonoBehaviour
	{
		public static VoxelPlayPlayer instance;
		int selected;

		public int selectedItemIndex
		{
			get { return selected; }
			set
			{
				selected = value;
				Debug.Log("[VoxelPlay] selected item index " + value);
			}
		}

		void Awake() { instance = this; }
	}

	public class VoxelPlayUI : MonoBehaviour
	{
		public static VoxelPlayUI instance;
		public GameObject canvas;

		void Awake() { instance = this; }
	}

	public class VoxelPlayFirstPersonController : MonoBehaviour
	{
		public static VoxelPlayFirstPersonController instance;

		void Awake() { instance = this; }

		public void BuildTorch(int index) { Debug.Log("[VoxelPlay] torch " + index + " built"); }
	}
}
