/*
 * Wraps the two calls of the gacha controller. Each nested class pairs a static Action with a
 * Model whose Param is what success receives. Action builds the form from alternating name and
 * value arguments and names the endpoint in the first argument of I.Post. It forwards only
 * m.result to success through AjaxForm.Call, while error and complete are passed on untouched. The
 * cabinet list sends an empty form; a draw sends id and useTicket.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soccer.Common
{
	/// <summary>
	/// ajax/gacha のAPI
	/// </summary>
	public class AjaxGachaController : AjaxController<AjaxGachaController>
	{
		protected override string GetControllerName()
		{
			// Each controller in this folder overrides this member with its own name string, and
			// it is the only override this class adds to AjaxController<AjaxGachaController>.
			return "gacha";
		}

		public class CardGachaCabinetList
		{
			public static void Action(Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				I.Post<Model>("cardGachaCabinetList", AjaxForm.Create(), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				/// <summary>
				/// The success lambda in Action passes on only this field, so callers that need the
				/// whole Model use complete, which is typed to take it.
				/// </summary>
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					public Dictionary<int, ActionSkillDangleModel.Param> actionSkillDangles;
					public Dictionary<int, ActionSkillModel.Param> actionSkills;
					public List<BannerModel.Param> banners;
					public Dictionary<int, GachaCabinetDescriptionIdModel.Param> cabinetDescriptionTextIds;
					public string descriptionText;
					public Dictionary<int, DescriptionTextModel.Param> descriptionTextList;
					public List<GachaCabinetModel.Param> gachaCabinets;
					public bool gachaListFlg;
					public Dictionary<int, GachaTicketModelAbstract.Param> gachaTickets;
					public long jDiaCampaignExpireTime;
					public int jDiaCampaignId;
					public Dictionary<int, LeaderSkillModel.Param> leaderSkills;
					public Dictionary<int, PassiveSkillModel.Param> passiveSkills;
					public UserModel.Param user;
					public List<UserGachaTicketModel.Param> userGachaTickets;
				}
			}
		}

		public class DrawCardGacha
		{
			public static void Action(int id, bool useTicket, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				// AjaxForm.Create takes its arguments in name and value order, so "id" goes with
				// id and "useTicket" with useTicket; moving one value out of place breaks its
				// pairing.
				I.Post<Model>("drawCardGacha", AjaxForm.Create("id", id, "useTicket", useTicket), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					public List<CardModel.Param> cards;
					public GachaModel.Param gacha;
					public List<PersonCustomModel.Param> persons;
					public UserGachaTicketModel.Param usedUserGachaTicket;
					public UserModel.Param user;
					public List<UserCardModel.Param> userCards;
				}
			}
		}
	}
}
