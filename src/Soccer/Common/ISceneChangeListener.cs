/*
 * Declares a listener that is notified when a scene change starts and when it completes.
 */
namespace Soccer.Common
{
	public interface ISceneChangeListener
	{
		void OnStartChangeScene(SceneManager.Scene sceneType);
		void OnCompleteChangeScene(SceneManager.Scene sceneType);
	}
}
