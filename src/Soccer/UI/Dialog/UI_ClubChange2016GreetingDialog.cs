using Soccer.UIScene;

namespace Soccer.UI.Dialog
{
	/// <summary>
	/// クラブチェンジ開始時の挨拶. The guide says the greeting messages (0 to 2), then the scene asks
	/// whether to keep or change the club and this dialog closes.
	/// </summary>
	public class UI_ClubChange2016GreetingDialog : UI_DialogAbstract
	{
		private int mCharType;
		private UI_ClubChange2016 mParent;

		// サーバーからの登場キャラ設定
		public void SetCallCharacter(int type)
		{
			mCharType = type;
		}

		// 親の登録
		public void SetParent(UI_ClubChange2016 parent)
		{
			mParent = parent;
		}

		public override void Open()
		{
			mParent.SetMessage(0, 3, mCharType, () =>
			{
				mParent.CreateIsChangeClubDialog();
				Close();
			}).Open();
		}

		public override void Close()
		{
			Destroy(gameObject);
		}
	}
}
