// Stand-in for the namespace UnityEngine.Assertions, which the game imports (no member of it is called).
namespace UnityEngine.Assertions
{
	public static class Assert
	{
	}
}
