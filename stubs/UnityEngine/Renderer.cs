// Stand-in for the Unity engine: draws an object. Nothing is drawn; it holds its material and sorting.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public Material sharedMaterial = new Material();
		public string sortingLayerName = "Default";
		public int sortingOrder = 0;
	}
}
