// Stands in for the Unity engine's AndroidJavaClass: a Java class by name, whose static calls are
// kept like AndroidJavaObject's (there is no Java VM).
namespace UnityEngine
{
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
			: base(className)
		{
		}
	}
}
