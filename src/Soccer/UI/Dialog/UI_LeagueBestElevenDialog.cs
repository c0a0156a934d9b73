/*
 * Shows the last league reward's best eleven as a formation of card images plus a model view, with
 * a detail panel per card. ShowDialog creates the dialog from a resource path, then calls Init and
 * Open. Init stores the data, sets the card sprites while the formation is hidden, locks the close
 * button and loads the Besteleven_dialog model bundle. The load callback reveals the formation,
 * plays a sound and, after two seconds, requests the model and unlocks closing. Close releases
 * that model, hands onClose to Util.Action.CallOnce and destroys the dialog immediately.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Soccer.Common;
using Soccer.Common.Util;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Soccer.UI.Dialog
{
    public class UI_LeagueBestElevenDialog : UI_DialogAbstract
    {
        /// <summary>
        /// Reward data set in Init; all card and person lookups read its position lists and
        /// dictionaries.
        /// </summary>
        private AjaxLeagueController.GetLastReward.Model.Param mModel;

        [SerializeField, Header("FormationView")]
        private GameObject m_FormationView;

        /// <summary>
        /// Slot i shows the id at index i of GetFormationCardIds, so the inspector order must be FW
        /// 0–2, MF 3–6, DF 7–9 and GK 10.
        /// </summary>
        [SerializeField]
        private Image[] m_Cards;

        [SerializeField, Header("CardDetail")]
        private UI_LeaguePlayerDetail m_Detail;

        [SerializeField]
        private Button m_CloseButton;

        private System.Action onClose;

        private List<UserLeagueTalentCardModelAbstract.Param> data;

        /// <summary>
        /// Init runs before Open because Open does nothing here; all contents and the loading start
        /// come from Init.
        /// </summary>
        public static void ShowDialog(AjaxLeagueController.GetLastReward.Model.Param mParam, System.Action close)
        {
            var d = UIManager.I.CreateDialog<UI_LeagueBestElevenDialog>(new ResourceInfo("UI/Dialog/League/UI_LeagueBestElevenDialog"));
            d.Init(mParam, close);
            d.Open();
        }

        public override void Open()
        {
        }

        /// <summary>
        /// There is no fade here: the model is released first, then onClose runs, then the
        /// GameObject is destroyed.
        /// </summary>
        public override void Close()
        {
            ModelUIManager.I.ReleaseObject(ModelUIManager.ModelType.Besteleven_dialog);
            Util.Action.CallOnce(ref onClose);
            Destroy(gameObject);
        }

        /// <summary>
        /// The close button stays non-interactable until ShowModelUIInvoke finishes, so the dialog
        /// cannot be closed during the bundle load or the delay that follows it.
        /// </summary>
        public void Init(AjaxLeagueController.GetLastReward.Model.Param model, System.Action close)
        {
            mModel = model;
            onClose = close;

            InitFormation();

            m_Detail.gameObject.SetActive(false);

            m_CloseButton.interactable = false;

            // Three calls in this order: start a load collection, append the model entry, then
            // load what was collected.
            AssetBundleManager.I.LoadCollectInit();

            ModelUIManager.I.AddAssetBundlesLoadCollectAppend(new List<ModelUIManager.ModelUIDataFromAssetBundle>()
            {
                new ModelUIManager.ModelUIDataFromAssetBundle( ModelUIManager.ModelType.Besteleven_dialog,1,0,1 )
            });

            // ShowFormation is reached only from this load callback; the loaded pointers passed to
            // it are ignored.
            AssetBundleManager.I.LoadCollectLoad((ptrs) =>
            {
                ShowFormation();
            });
        }


        /// <summary>
        /// 先に表示する情報を設定しておく
        /// </summary>
        public void InitFormation()
        {
            // The formation stays hidden while the sprites are set. Slots whose id is -1 have
            // their Image disabled instead of getting a sprite, and the loop stops at the shorter
            // of the id list and m_Cards.
            m_FormationView.SetActive(false);
            var cardIds = GetFormationCardIds();

            for (int i = 0; i < cardIds.Count && i < m_Cards.Length; i++)
            {
                if (cardIds[i] > 0)
                {
                    m_Cards[i].SetAssetBundleSprite(AssetBundleManager.PlayerCard.CardPath(cardIds[i]));
                }
                else
                {
                    m_Cards[i].enabled = false;
                }
            }

        }

        /// <summary>
        /// The view is revealed at once, but the model request waits in a coroutine owned by this
        /// MonoBehaviour, and Unity stops that coroutine if the dialog is destroyed first.
        /// </summary>
        public void ShowFormation()
        {
            m_FormationView.SetActive(true);

            //カード音を再生
            SoundUtil.I.CallSound("se_adc_202");

            StartCoroutine(ShowModelUIInvoke(ModelUIManager.ModelType.Besteleven_dialog, 2f));

        }

        /// <summary>
        /// Waits sec seconds (2 when called from ShowFormation), then requests the model and only
        /// after that allows closing.
        /// </summary>
        IEnumerator ShowModelUIInvoke(ModelUIManager.ModelType modeltype, float sec)
        {
            yield return new WaitForSeconds(sec);

            ModelUIManager.I.RequestShow(modeltype);

            m_CloseButton.interactable = true;
        }

        IEnumerator coShowFormation()
        {
            yield return null;
        }

        /// <summary>
        /// Always returns eleven ids: three FW, four MF, three DF and one GK. Missing entries are
        /// padded with -1 so slot positions stay fixed; for example, with only two FW cards the
        /// list starts [id0, id1, -1, …] and slot 2 is disabled.
        /// </summary>
        private List<int> GetFormationCardIds()
        {
            List<int> cards = new List<int>();

            //FWのカードID取得
            for (var i = 0; i < 3; i++)
            {
                if (mModel.userLeagueTalentCardsFw.Count > i)
                {
                    cards.Add(mModel.userLeagueTalentCardsFw[i].CardId);
                }
                else
                {
                    cards.Add(-1);
                }
            }

            //MFのカードID取得
            for (var i = 0; i < 4; i++)
            {
                if (mModel.userLeagueTalentCardsMf.Count > i)
                {
                    cards.Add(mModel.userLeagueTalentCardsMf[i].CardId);
                }
                else
                {
                    cards.Add(-1);
                }
            }

            //DFのカードID取得
            for (var i = 0; i < 3; i++)
            {
                if (mModel.userLeagueTalentCardsDf.Count > i)
                {
                    cards.Add(mModel.userLeagueTalentCardsDf[i].CardId);
                }
                else
                {
                    cards.Add(-1);
                }
            }

            //GKのカードID取得
            if (mModel.userLeagueTalentCardsGk.Count > 0)
            {
                cards.Add(mModel.userLeagueTalentCardsGk[0].CardId);
            }
            else
            {
                cards.Add(-1);
            }

            return cards;
        }

        public void OnBackButton()
        {
            Close();
        }

        /// <summary>
        /// Maps the clicked image's name to a position entry, then looks up its card and person,
        /// and returns early at the first null. On success the formation fades out over 0.3 seconds
        /// and stops taking raycasts, so nothing behind the detail can be clicked. The callback
        /// given to m_Detail.Show fades it back in and re-enables raycasts only once that fade
        /// completes.
        /// </summary>
        public void onClickCardDetail(RectTransform m_Image)
        {
            var talent = GetTalentData(m_Image.name);

            if (talent == null)
                return;

            var card = mModel.talentCards[talent.CardId];

            if (card == null)
                return;

            var person = mModel.talentPersons[card.PersonId];

            if (person == null)
                return;

            // A CanvasGroup is added on the first click if the view has none, and later clicks
            // reuse it.
            var cg = m_FormationView.GetComponent<CanvasGroup>();

            if (null == cg)
            {
                cg = m_FormationView.AddComponent<CanvasGroup>();
            }

            cg.DOFade(0, 0.3f);
            cg.blocksRaycasts = false;
            m_Detail.Show(talent.TotalPlayPoint, card, person, mModel.talentActionSkills, mModel.actionSkillDangles, () =>
            {
                cg.DOFade(1, 0.3f).OnComplete(() => { cg.blocksRaycasts = true; });
            });
        }

        /// <summary>
        /// Uses the same name-to-position mapping as GetTalentData but returns the card model. An
        /// unknown name keeps cardId at -1 and passes that to GetValueOrNull.
        /// </summary>
        private CardModel.Param GetCardData(string imgname)
        {
            int cardId = -1;

            switch (imgname)
            {
                case "FW1": cardId = mModel.userLeagueTalentCardsFw[0].CardId; break;
                case "FW2": cardId = mModel.userLeagueTalentCardsFw[1].CardId; break;
                case "FW3": cardId = mModel.userLeagueTalentCardsFw[2].CardId; break;

                case "MF1": cardId = mModel.userLeagueTalentCardsMf[0].CardId; break;
                case "MF2": cardId = mModel.userLeagueTalentCardsMf[1].CardId; break;
                case "MF3": cardId = mModel.userLeagueTalentCardsMf[2].CardId; break;
                case "MF4": cardId = mModel.userLeagueTalentCardsMf[3].CardId; break;

                case "DF1": cardId = mModel.userLeagueTalentCardsDf[0].CardId; break;
                case "DF2": cardId = mModel.userLeagueTalentCardsDf[1].CardId; break;
                case "DF3": cardId = mModel.userLeagueTalentCardsDf[2].CardId; break;

                case "GK": cardId = mModel.userLeagueTalentCardsGk[0].CardId; break;

                default: break;
            }

            return mModel.talentCards.GetValueOrNull(cardId);
        }

        /// <summary>
        /// The names match the card image object names: FW and DF take indexes 0–2, MF 0–3 and GK
        /// 0. Any other name returns null, which makes onClickCardDetail return early.
        /// </summary>
        private UserLeagueTalentCardModelAbstract.Param GetTalentData(string imgname)
        {
            switch (imgname)
            {
                case "FW1": return mModel.userLeagueTalentCardsFw[0];
                case "FW2": return mModel.userLeagueTalentCardsFw[1];
                case "FW3": return mModel.userLeagueTalentCardsFw[2];

                case "MF1": return mModel.userLeagueTalentCardsMf[0];
                case "MF2": return mModel.userLeagueTalentCardsMf[1];
                case "MF3": return mModel.userLeagueTalentCardsMf[2];
                case "MF4": return mModel.userLeagueTalentCardsMf[3];

                case "DF1": return mModel.userLeagueTalentCardsDf[0];
                case "DF2": return mModel.userLeagueTalentCardsDf[1];
                case "DF3": return mModel.userLeagueTalentCardsDf[2];

                case "GK": return mModel.userLeagueTalentCardsGk[0];
            }

            return null;
        }

        /// <summary>
        /// Test hook run from the component's context menu. It fills every slot with the same fixed
        /// card id and shows the formation without Init or the bundle load, and the model request
        /// still follows two seconds later.
        /// </summary>
        [ContextMenu("Test")]
        public void ShowBestEleven()
        {
            m_FormationView.SetActive(false);
            var cardIds = new List<int>() { 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 };

            for (int i = 0; i < cardIds.Count && i < m_Cards.Length; i++)
            {
                if (cardIds[i] > 0)
                {
                    m_Cards[i].SetAssetBundleSprite(AssetBundleManager.PlayerCard.CardPath(cardIds[i]));
                }
                else
                {
                    m_Cards[i].enabled = false;
                }
            }
            ShowFormation();
        }
    }
}
