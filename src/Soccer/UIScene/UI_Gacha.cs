/*
 * Gacha scene controller. Open instantiates the gacha prefab, finds its Gacha component and
 * requests the cabinet list. When the response arrives, it turns the banners into EventBannerData
 * and passes everything to InitGacha. A coroutine polls IsReady once per frame and calls
 * onComplete only when it returns true. Close stops all sounds and tears down the instance, the
 * gacha and the tutorial overlay.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Soccer.Common;
using Soccer.UI.Dialog;

namespace Soccer.UIScene
{
	public class UI_Gacha : UI_Scene<UI_Gacha>
	{
		[SerializeField]
		private Prefab GachaMain_prefab  ;
        private GameObject						mGachaMainGo  ;
        private Gacha mGachaScr  ;

        private List<EventBannerData> event_banner_data_list;


		/// <summary>
		/// In the diamond message, {0} is the cost, {1} is the gacha name and {2} is the diamonds
		/// held. MESSAGE2 uses only {2}, so both strings can be formatted with the same argument
		/// order.
		/// </summary>
		public static string GACHA_PLAY_CONFIRMATION_MESSAGE = "Ｊダイヤ{0}個で\n{1}\nを引きますか？\n(所持Ｊダイヤ:{2}個)";
        public static string GACHA_PLAY_CONFIRMATION_MESSAGE2 = "ガチャチケットを使って\nチケットガチャ\nを引きますか？\n(所持ガチャチケット:{2}枚)";
		public static string GACHA_LACK_OF_DIAMOND_MESSAGE = "Ｊダイヤが不足しています。\n購入しますか？";


		protected override void Awake()
		{
			base.Awake();
		}

		public override void Open (System.Action<bool> onComplete)
		{
			Singleton<Soccer.Common.UIManager> .I.SetDisplayFooter(true);
			Singleton<Soccer.Common.UIManager> .I.SetDisplayHeader(true);
			Singleton<Soccer.Common.UIManager> .I.SetDisplayScreenTap(true);

			mGachaMainGo = GameObject.Instantiate(GachaMain_prefab.gameObject);

			mGachaScr = mGachaMainGo.GetComponentInChildren<Gacha>();

            InitRequest();

            // Started by name with onComplete as its single argument, so completion waits for
            // InitializeWait.
            StartCoroutine("InitializeWait", onComplete);
		}

		private IEnumerator InitializeWait( System.Action<bool> onComplete)
		{
			while (!mGachaScr.IsReady()) yield return null;
			
			onComplete(true);
			yield break;
		}
		
		
		
		void InitRequest()
		{
			Soccer.Common.AjaxGachaController.CardGachaCabinetList.Action(result =>
			{
                // When banners is null, event_banner_data_list keeps its previous value (null on
                // the first open), and that value is what InitGacha receives.
                if (result.banners != null)
                {
                    event_banner_data_list = new List<EventBannerData>();
                    foreach (var event_data in result.banners)
                    {
                        event_banner_data_list.Add(new EventBannerData(event_data));
                    }
                }
                mGachaScr.InitGacha(result.user, result.gachaCabinets, result.leaderSkills, result.actionSkills, result.passiveSkills, event_banner_data_list,result.gachaTickets, result.userGachaTickets,result.descriptionText,result.cabinetDescriptionTextIds,result.descriptionTextList,result.gachaListFlg,result.actionSkillDangles, result.jDiaCampaignId ,result.jDiaCampaignExpireTime );
			},
			error => { });
			
		}
		
		void DestroyGameObject()
		{
			GameObject.Destroy(mGachaMainGo)  ;
		}
		
		public override void Close()
		{
			Singleton<SoundUtil>.I.StopAllSound(string.Empty);

			DestroyGameObject()  ;
			// This runs after Destroy, which Unity defers to the end of the frame, so mGachaScr
			// can still be called here.
			mGachaScr.DestroyGacha();
            Soccer.UI.Tutorial.UI_TutoProgGacha.Destroy();
			base.Close();
		}
		

		public override bool OnBackButton ()
		{
			// During the tutorial, back quits the application. If a result dialog exists, it
			// handles back. Otherwise the method returns false only when the gacha exists and
			// reports IsBackOk.
			if (Soccer.UI.Tutorial.TutorialProgress.IsTutorial())
			{
				Native.applicationQuit();
				return true;
			}

            // 結果ボタンダイアログが開かれていたらダイアログの方で戻る処理をする
            UI_GachaResultDialog resultDialog = FindObjectOfType<UI_GachaResultDialog>();
            if (resultDialog != null)
            {
                resultDialog.OnCheckAndBack();
                 return true;
            }
            

			if (mGachaScr != null && mGachaScr.IsBackOk() == true )
			{
				return false;
			}
			// 何かのタイミングで外されているかも
			return true;
		}
	}
}
