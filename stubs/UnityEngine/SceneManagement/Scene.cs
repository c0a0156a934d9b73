// Stand-in for UnityEngine.SceneManagement: only the Scene handle that the game names (scenes are loaded by Application.LoadLevel here).
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
	}
}
