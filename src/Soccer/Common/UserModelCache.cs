/*
 * Fetches the user model for its cache from AjaxUserController.My, passing on only result.user.
 */
namespace Soccer.Common
{

	public class UserModelCache : ModelCacheAbstrcat<UserModelCache, UserModel.Param>
	{
		protected override void Action(System.Action<UserModel.Param> callback)
		{
			AjaxUserController.My.Action((result) =>
			{
				callback(result.user);
			});
		}
	}

}
