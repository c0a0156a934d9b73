/*
 * Plain data holders for one gacha draw. GachaResultData carries the diamond count, the replay
 * cost, the button and gacha parameters, and one GachaGainCharData per character obtained. Each
 * GachaGainCharData holds that character's ids, rarity, display names, skill names and stat list.
 */
using System.Collections.Generic;

namespace Soccer.UIScene
{
    public class GachaResultData
    {
        public int have_diamond;
        public int replay_cost;
        public int button_id;
        public bool send_present_box;
        public Soccer.Common.GachaModelAbstract.Param reply_gacha;
        public string gacha_name;

        /// <summary>
        /// Holds one entry per character gained. No list is created here, so the field stays null
        /// until a caller assigns one.
        /// </summary>
        public List<GachaGainCharData> resultCharDataList; 
    }

    public class GachaGainCharData
    {
        public bool is_new;             //新規取得かどうか
        public int crystal_id;          //結晶化先ID
        public string crystal_name;     //結晶化したキャラ名
        public int personId;
        public int cardId;
        public int teamId;
        public int modelId;
        public int rarity;

        public string player_name;
        public string player_specialname;
        public string release_date;
        public int positionType;
        public string action_skill_name;
        public List<string> action_skill_names;   // アクションスキル複数対応用
        public string captain_skill_name;
        public List<string> passive_skill_name_list;
        public List<int> player_param_list;     //６個

        public bool is_legend;
    }
    
}
