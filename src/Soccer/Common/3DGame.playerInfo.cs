/*
 * Holds one player's card stats for a match and turns raw card values into in-game parameters. A
 * PlStatus is filled either from a user card status record or from a card row plus a person row. A
 * parameterless constructor leaves every stat at zero. Each constructor also builds its own table
 * that maps a stat name to a pair {minimum, step}. RecalcParam then rewrites each listed stat in
 * place as minimum + step × raw value. It must therefore run after the stats are loaded, and only
 * once per instance, because a second call maps already-converted numbers again.
 */
using System.Collections.Generic;
using Soccer.Common;

namespace Soccer.Common
{
    /// <summary>
    /// Serializable, so the public fields below can be handled by a serializer. Every stat is a
    /// public field and keeps its type default (0, null or false) until a constructor or caller
    /// sets it.
    /// </summary>
    [System.Serializable]
    public class PlStatus : BaseModel
    {
        /// <summary>
        /// Identity, card and personality data copied straight from the source record. RecalcParam
        /// changes none of the fields from here down to frendlyPlayer.
        /// </summary>
        public string name;
        public string shortName;
        public int rarity;
        public int rarityBehaviorNo;
        public int cardType;
        /// <summary>
        /// Holds the source Position value; isGK treats 4 as goalkeeper.
        /// </summary>
        public int category;
        public int dominantFoot;
        public int captainSkill;
        /// <summary>
        /// Five slots, set to zero by both loading constructors and not otherwise filled in this
        /// class.
        /// </summary>
        public int[] frendlyPlayer;

        public int creativity;
        public int cooperativeness;
        public int emotionality;
        public int solidity;
        /// <summary>
        /// Holds the raw card value until RecalcParam runs, then 1 + 0.0004 × raw, so a raw 500
        /// becomes 1.2.
        /// </summary>
        public float bodyRange;

        /// <summary>
        /// Source IDs. userCardId is 0 when the card-and-person constructor builds the instance.
        /// </summary>
        public int cardId;
        public int personId;
        public int personTeamId;
        public long userCardId;
        /// <summary>
        /// Set only by the user card constructor; the card-and-person path leaves both null.
        /// </summary>
        public string goalAnimation;
        public string enemyGoalAnimation;

        /// <summary>
        /// From here on, stat fields hold raw card values after construction and in-game values
        /// after RecalcParam. skillPointMax and skillPointAdd have no table entry and keep their
        /// raw values.
        /// </summary>
        public float staminaMax;
        public float staminaSub;
        public float staminaAdd;
        public float skillPointMax;
        public float skillPointAdd;  
        public float speedMax;
        public float dribbleMaxSpeed;
        public float ballKeepPower;
        public float speedRunResponse;

        /// <summary>
        /// Shooting, passing and ball-control stats. Each has a table entry, but RecalcParam sets
        /// ballTrapResponse to 0 instead of mapping it.
        /// </summary>
        public float shootRange;
        public float shootPower;
        public float shootBlur;
        public float shootAbility;
        public float shootVolleyBlur;
        public float shootHeadPower;
        public float shootHeadBlur;
        public float passPower;
        public float passBlurRange;
        public float passBlur;
        public float passVolleyBlur;
        public float passHeadBlur;
        public float ballTrapFailRate;
        public float ballTrapResponse;
        public float freeKickAbility;
        public float penaltyKickAbility;        

        public float speedBallChaseRate;        

        /// <summary>
        /// Tackle, body-strength and throw stats, all mapped by RecalcParam; e.g. a raw tacklePower
        /// of 1000 becomes 0.5 + 0.5 = 1.0.
        /// </summary>
        public float tacklePower;
        public float tackleFreezeTime;
        public float powerChargePower;
        public float powerDogFightPower;
        public float powerThrowIn;
        public float gkPowerThrow;

        /// <summary>
        /// An int, so its converted value is truncated toward zero after the float calculation in
        /// RecalcParam.
        /// </summary>
        public int tackleFoulRate;
        public float zoneDefenceWidth;
        public float passCutRange;
        public float passCutPower;
        public float gkCatchRange;
        public float gkCatchPower;
        public float gkColliderSize;
        public float gkPoorCourse;
        public float gkHighPower;
        public float gkHighResponse;
        public float gkResponseMaxSpeed;
        public float gkResponse;
        public float gkResponseFreezeTime;
        public float gkFlyOutRange;
        public float gkFlyOutMaxSpeed;

        public int goodArea;

        /// <summary>
        /// Both loading constructors set this to 0.
        /// </summary>
        public int multiType;
        /// <summary>
        /// Keeps the first raw action skill ID even when it is 0, unlike actionSkillList, which
        /// skips such IDs.
        /// </summary>
        public int actionSkill;
        /// <summary>
        /// Holds up to five action skill IDs, only those greater than 0, in slot order. It stays
        /// null after the parameterless constructor.
        /// </summary>
        public List<int> actionSkillList;
        /// <summary>
        /// Always holds five levels, one per slot, including slots whose ID was skipped. An index
        /// here therefore matches actionSkillList only while no earlier slot was skipped.
        /// </summary>
        public List<int> actionSkillLvList;
        public int actionSkillLevel;
        /// <summary>
        /// Six passive skill IDs, copied by slot with zeros included.
        /// </summary>
        public int[] passiveSkill;
        public int modelId;
        public string spikeName;
        public string gloveName;
        public int uniformNumber;
        public int uniformIdFP;
        public int uniformIdGK;
        public int captainMarkNoFP;
        public int captainMarkNoGK;
        public CharaLoadDataPlayer.ModelType modelTypeFP;
        public CharaLoadDataPlayer.ModelType modelTypeGK;
        /// <summary>
        /// Only the user card constructor sets this; otherwise it stays false.
        /// </summary>
        public bool isHelper;

        /// <summary>
        /// No constructor here sets this, so it stays false unless a caller assigns it.
        /// </summary>
        public bool forceSkipLoad;

        /// <summary>
        /// Per-stat conversion table. The key is the field name as text and the value is {minimum,
        /// step}. Each instance builds its own table, so editing one instance's entries does not
        /// affect others. RecalcParam reads every key through the indexer, so removing an entry
        /// makes it throw KeyNotFoundException.
        /// </summary>
        public Dictionary<string, System.Collections.Generic.List<float>> inGameParamBaseField;

        /// <summary>
        /// Leaves all stats at zero and both action skill lists null. Calling RecalcParam on such
        /// an instance sets each listed stat to its minimum, e.g. speedMax becomes 5.65 and
        /// staminaMax 4000.
        /// </summary>
        public PlStatus()
        {
            // Fixed sizes: five friendly slots and six passive skill slots, matching the indices
            // the other constructors write.
            frendlyPlayer = new int[5];
            passiveSkill = new int[6];

            // The same table is built in all three constructors, so an entry changed here must
            // change in the other two to keep conversion consistent. A negative step lowers the
            // value as raw stats grow, as with shootBlur. A zero step, as with passPower and
            // gkPoorCourse, yields the minimum whatever the raw value.
            inGameParamBaseField = new Dictionary<string, System.Collections.Generic.List<float>>()
            {                
                {"shootPower",      new List<float>() {1f, 0.0005f}},
                {"shootRange",      new List<float>() {19f, 0.019f}},
                {"shootBlur",       new List<float>() {1f, -0.001f}},
                {"shootVolleyBlur", new List<float>() {1.2f, -0.0012f}},
                {"shootAbility",    new List<float>() {0f, 0.001f}},
                {"shootHeadPower",  new List<float>() {1f, 0.0005f}},
                {"shootHeadBlur",   new List<float>() {1.5f, -0.0015f}},
                {"dribbleMaxSpeed", new List<float>() {5.15f, 0.00235f}},
                {"gkResponseMaxSpeed", new List<float>() {1f, 0.0005f}},
                {"gkResponse",      new List<float>() {0.3f, -0.0003f}},
                {"gkResponseFreezeTime", new List<float>() {0.3f, -0.0003f}},
                {"gkFlyOutMaxSpeed", new List<float>() {1f, 0.0005f}},
                {"gkFlyOutRange", new List<float>() {3f, 0.027f}},
                {"zoneDefenceWidth", new List<float>() {0f, 0.001f}},
                {"bodyRange",         new List<float>() {1f, 0.0004f}},
                {"tackleFoulRate",   new List<float>() {7f, -0.014f}},
                {"tacklePower",     new List<float>() {0.5f, 0.0005f}},
                {"tackleFreezeTime", new List<float>() {0.1f, -0.0001f}},
                {"passCutPower",     new List<float>() {0f, 0.001f}},
                {"passCutRange",     new List<float>() {0f, 0.015f}},
                {"gkColliderSize",     new List<float>() {1f, 0.001f}},
                {"gkCatchRange",     new List<float>() {0.6f, 0.0008f}},
                {"gkCatchPower",     new List<float>() {0f, 0.001f}},
                {"gkPoorCourse",     new List<float>() {0f, 0}},
                {"gkHighPower",     new List<float>() {0f, 0.001f}},
                {"gkHighResponse",     new List<float>() {0.5f, 0.0005f}},

                {"passPower",       new List<float>() {1f, 0}},
                {"passBlurRange",   new List<float>() {1f, -0.001f}},
                {"passBlur",        new List<float>() {1f, -0.001f}},
                {"passVolleyBlur",  new List<float>() {1.2f, -0.0012f}},
                {"passHeadBlur",    new List<float>() {1.5f, -0.0015f}},
                {"ballKeepPower",   new List<float>() {0.5f, 0.0005f}},
                {"ballTrapFailRate",new List<float>() {0.12f, -0.00012f}},
                {"ballTrapResponse",new List<float>() {0.2f, -0.0002f}},
                {"freeKickAbility", new List<float>() {0f, 0.001f}},
                {"penaltyKickAbility", new List<float>() {0f, 0.001f}},
                {"speedMax",        new List<float>() {5.65f, 0.00185f}},
                {"speedRunResponse",new List<float>() {0.1f, -0.0001f}},
                {"speedBallChaseRate",new List<float>() {1f, 0.0001f}},
                {"powerChargePower",new List<float>() {0.5f, 0.0005f}},
                {"powerDogFightPower",new List<float>() {0.3f, 0.0015f}},
                {"powerThrowIn",        new List<float>() {1f, 0.0005f}},
                {"gkPowerThrow",        new List<float>() {1f, 0.0005f}},
                {"staminaMax",      new List<float>() {4000f, 5f}},
                {"staminaSub",      new List<float>() {10f, -0.005f}},
                {"staminaAdd",      new List<float>() {20f, 0.01f}},
            };
        }

        /// <summary>
        /// Loads a player from a user card status record, copying its raw stats, skill IDs, skill
        /// levels and appearance data. The stats stay raw until RecalcParam runs.
        /// </summary>
        public PlStatus(UserCardStatusModel.Param userCardStatus)
        {
            frendlyPlayer = new int[5];
            passiveSkill = new int[6];

            // Identical entries to the table in the parameterless constructor.
            inGameParamBaseField = new Dictionary<string, System.Collections.Generic.List<float>>()
            {                
                {"shootPower",      new List<float>() {1f, 0.0005f}},
                {"shootRange",      new List<float>() {19f, 0.019f}},
                {"shootBlur",       new List<float>() {1f, -0.001f}},
                {"shootVolleyBlur", new List<float>() {1.2f, -0.0012f}},
                {"shootAbility",    new List<float>() {0f, 0.001f}},
                {"shootHeadPower",  new List<float>() {1f, 0.0005f}},
                {"shootHeadBlur",   new List<float>() {1.5f, -0.0015f}},
                {"dribbleMaxSpeed", new List<float>() {5.15f, 0.00235f}},
                {"gkResponseMaxSpeed", new List<float>() {1f, 0.0005f}},
                {"gkResponse",      new List<float>() {0.3f, -0.0003f}},
                {"gkResponseFreezeTime", new List<float>() {0.3f, -0.0003f}},
                {"gkFlyOutMaxSpeed", new List<float>() {1f, 0.0005f}},
                {"gkFlyOutRange", new List<float>() {3f, 0.027f}},
                {"zoneDefenceWidth", new List<float>() {0f, 0.001f}},
                {"bodyRange",         new List<float>() {1f, 0.0004f}},
                {"tackleFoulRate",   new List<float>() {7f, -0.014f}},
                {"tacklePower",     new List<float>() {0.5f, 0.0005f}},
                {"tackleFreezeTime", new List<float>() {0.1f, -0.0001f}},
                {"passCutPower",        new List<float>() {0f, 0.001f}},
                {"passCutRange",        new List<float>() {0f, 0.015f}},
                {"gkColliderSize",     new List<float>() {1f, 0.001f}},
                {"gkCatchRange",     new List<float>() {0.6f, 0.0008f}},
                {"gkCatchPower",     new List<float>() {0f, 0.001f}},
                {"gkPoorCourse",     new List<float>() {0f, 0}},
                {"gkHighPower",     new List<float>() {0f, 0.001f}},
                {"gkHighResponse",     new List<float>() {0.5f, 0.0005f}},
                {"passPower",       new List<float>() {1f, 0}},
                {"passBlurRange",   new List<float>() {1f, -0.001f}},
                {"passBlur",        new List<float>() {1f, -0.001f}},
                {"passVolleyBlur",  new List<float>() {1.2f, -0.0012f}},
                {"passHeadBlur",    new List<float>() {1.5f, -0.0015f}},
                {"ballKeepPower",   new List<float>() {0.5f, 0.0005f}},
                {"ballTrapFailRate",new List<float>() {0.12f, -0.00012f}},
                {"ballTrapResponse",new List<float>() {0.2f, -0.0002f}},
                {"freeKickAbility", new List<float>() {0f, 0.001f}},
                {"penaltyKickAbility", new List<float>() {0f, 0.001f}},
                {"speedMax",        new List<float>() {5.65f, 0.00185f}},
                {"speedRunResponse",new List<float>() {0.1f, -0.0001f}},
                {"speedBallChaseRate",new List<float>() {1f, 0.0001f}},
                {"powerChargePower",new List<float>() {0.5f, 0.0005f}},
                {"powerDogFightPower",new List<float>() {0.3f, 0.0015f}},
                {"powerThrowIn",        new List<float>() {1f, 0.0005f}},
                {"gkPowerThrow",        new List<float>() {1f, 0.0005f}},
                {"staminaMax",      new List<float>() {4000f, 5f}},
                {"staminaSub",      new List<float>() {10f, -0.005f}},
                {"staminaAdd",      new List<float>() {20f, 0.01f}},
            };

            name = userCardStatus.Name;
            cardId = userCardStatus.CardId;
            // userCardId takes the record's own Id, while cardId takes its CardId.
            userCardId = userCardStatus.Id;
            personId = userCardStatus.PersonId;
            personTeamId = userCardStatus.TeamId;
            shortName = userCardStatus.ShortName;
            rarity = userCardStatus.Rarity;
            cardType = userCardStatus.CardType;
            rarityBehaviorNo = userCardStatus.RarityBehaviorNo;
            dominantFoot = userCardStatus.DominantFoot;

            // Position becomes category, which isGK compares with 4. LeaderSkillId becomes
            // captainSkill.
            category = userCardStatus.Position;
            captainSkill = userCardStatus.LeaderSkillId;
            // new int[5] already zeroed the array; these writes keep it at zero explicitly.
            frendlyPlayer[0] = 0;
            frendlyPlayer[1] = 0;
            frendlyPlayer[2] = 0;
            frendlyPlayer[3] = 0;
            frendlyPlayer[4] = 0;

            creativity = userCardStatus.Creativity;
            cooperativeness = userCardStatus.Cooperativeness;
            emotionality = userCardStatus.Emotionality;
            solidity = userCardStatus.Solidity;

            goalAnimation = userCardStatus.GoalAnimationName;
            // The opponent-goal name comes from the record's InGameAnimationName.
            enemyGoalAnimation = userCardStatus.InGameAnimationName;

            bodyRange = userCardStatus.BodyRange;

            // Raw copies. RecalcParam later converts all of these except skillPointMax and
            // skillPointAdd.
            staminaMax = userCardStatus.StaminaMax;
            staminaSub = userCardStatus.StaminaSub;
            staminaAdd = userCardStatus.StaminaAdd;
            skillPointMax = userCardStatus.SkillPointMax;
            skillPointAdd = userCardStatus.SkillPointAdd;

            speedMax = userCardStatus.SpeedMax;
            dribbleMaxSpeed = userCardStatus.DribbleMaxSpeed;
            ballKeepPower = userCardStatus.BallKeepPower;           
            speedRunResponse = userCardStatus.SpeedRunResponse;

            shootRange = userCardStatus.ShootRange;
            shootPower = userCardStatus.ShootPower;
            shootBlur = userCardStatus.ShootBlur;
            shootAbility = userCardStatus.ShootAbility;
            shootVolleyBlur = userCardStatus.ShootVolleyBlur;
            shootHeadPower = userCardStatus.ShootHeadPower;
            shootHeadBlur = userCardStatus.ShootHeadBlur;
            passPower = userCardStatus.PassPower;
            passBlurRange = userCardStatus.PassBlurRange;
            passBlur = userCardStatus.PassBlur;
            passVolleyBlur = userCardStatus.PassVolleyBlur;
            passHeadBlur = userCardStatus.PassHeadBlur;
            ballTrapFailRate = userCardStatus.BallTrapFailRate;
            ballTrapResponse = userCardStatus.BallTrapResponse;
            freeKickAbility = userCardStatus.FreeKickAbility;
            penaltyKickAbility = userCardStatus.PenaltyKickAbility;

            speedBallChaseRate = userCardStatus.SpeedBallChaseRate;
            tacklePower = userCardStatus.TacklePower;
            tackleFreezeTime = userCardStatus.TackleFreezeTime;
            powerChargePower = userCardStatus.PowerChargePower;
            powerDogFightPower = userCardStatus.PowerDogFightPower;
            powerThrowIn = userCardStatus.PowerThrowIn;
            gkPowerThrow = userCardStatus.GkPowerThrow;

            tackleFoulRate = userCardStatus.TackleFoulRate;
            zoneDefenceWidth = userCardStatus.ZoneDefenceWidth;
            passCutRange = userCardStatus.PassCutRange;
            passCutPower = userCardStatus.PassCutPower;
            gkCatchRange = userCardStatus.GkCatchRange;
            gkCatchPower = userCardStatus.GkCatchPower;
            gkColliderSize = userCardStatus.GkColliderSize;
            gkPoorCourse = userCardStatus.GkPoorCourse;
            gkHighPower = userCardStatus.GkHighPower;
            gkHighResponse = userCardStatus.GkHighResponse;
            gkResponseMaxSpeed = userCardStatus.GkResponseMaxSpeed;
            gkResponse = userCardStatus.GkResponse;
            gkResponseFreezeTime = userCardStatus.GkResponseFreezeTime;
            gkFlyOutRange = userCardStatus.GkFlyOutRange;
            gkFlyOutMaxSpeed = userCardStatus.GkFlyOutMaxSpeed;

            goodArea = userCardStatus.GoodArea;

            actionSkill = userCardStatus.ActionSkillId;
            // A new list per instance. It is filled with each ID greater than 0 in slot order 1 to
            // 5, so IDs 10, 0, 30, 0, 0 give [10, 30].
            actionSkillList = new System.Collections.Generic.List<int>();

            if(userCardStatus.ActionSkillId > 0)
            {
                actionSkillList.Add(userCardStatus.ActionSkillId);
            }
            if(userCardStatus.ActionSkillId2 > 0)
            {
                actionSkillList.Add(userCardStatus.ActionSkillId2);
            }
            if(userCardStatus.ActionSkillId3 > 0)
            {
                actionSkillList.Add(userCardStatus.ActionSkillId3);
            }
            if(userCardStatus.ActionSkillId4 > 0)
            {
                actionSkillList.Add(userCardStatus.ActionSkillId4);
            }
            if(userCardStatus.ActionSkillId5 > 0)
            {
                actionSkillList.Add(userCardStatus.ActionSkillId5);
            }
            multiType = 0;
            // actionSkillLevel comes from SkillUpCountActionSkill, not from ActionSkillLv.
            actionSkillLevel = userCardStatus.SkillUpCountActionSkill;

            // All five level values are added without the > 0 filter used for IDs, so this list
            // always has five entries.
            actionSkillLvList = new System.Collections.Generic.List<int>();
            actionSkillLvList.Add(userCardStatus.ActionSkillLv);
            actionSkillLvList.Add(userCardStatus.ActionSkillLv2);
            actionSkillLvList.Add(userCardStatus.ActionSkillLv3);
            actionSkillLvList.Add(userCardStatus.ActionSkillLv4);
            actionSkillLvList.Add(userCardStatus.ActionSkillLv5);


            // Passive skill IDs are stored by slot with no filtering.
            passiveSkill[0] = userCardStatus.PassiveSkillId1;
            passiveSkill[1] = userCardStatus.PassiveSkillId2;
            passiveSkill[2] = userCardStatus.PassiveSkillId3;
            passiveSkill[3] = userCardStatus.PassiveSkillId4;
            passiveSkill[4] = userCardStatus.PassiveSkillId5;
            passiveSkill[5] = userCardStatus.PassiveSkillId6;
            
            // Model and uniform data. The spike and glove names come from the record's
            // SpikeNameFix and GloveNameFix fields.
            modelId = userCardStatus.ModelId;
            spikeName = userCardStatus.SpikeNameFix;
            gloveName = userCardStatus.GloveNameFix;
            uniformNumber = userCardStatus.UniformNumber;
            uniformIdFP = userCardStatus.UniformIdFP;
            uniformIdGK = userCardStatus.UniformIdGK;

            modelTypeFP = userCardStatus.ModelTypeFP;
            modelTypeGK = userCardStatus.ModelTypeGK;

            isHelper = userCardStatus.IsHelper;
            captainMarkNoFP = userCardStatus.captainMarkNoFP;
            captainMarkNoGK = userCardStatus.captainMarkNoGK;
        }

        /// <summary>
        /// Builds a player from a card row and a person row with no user card behind it. userCardId
        /// is 0 and all action skill levels are 0. Fields with no source here (cardType,
        /// rarityBehaviorNo, captainSkill, both goal animations and isHelper) keep their defaults.
        /// </summary>
        public PlStatus(bool debug,CardModel.Param card, PersonCustomModel.Param person)
        {
            frendlyPlayer = new int[5];
            passiveSkill = new int[6];

            // Same entries as the tables in the other two constructors.
            inGameParamBaseField = new Dictionary<string, System.Collections.Generic.List<float>>()
            {                
                {"shootPower",      new List<float>() {1f, 0.0005f}},
                {"shootRange",      new List<float>() {19f, 0.019f}},
                {"shootBlur",       new List<float>() {1f, -0.001f}},
                {"shootVolleyBlur", new List<float>() {1.2f, -0.0012f}},
                {"shootAbility",    new List<float>() {0f, 0.001f}},
                {"shootHeadPower",  new List<float>() {1f, 0.0005f}},
                {"shootHeadBlur",   new List<float>() {1.5f, -0.0015f}},
                {"dribbleMaxSpeed", new List<float>() {5.15f, 0.00235f}},
                {"gkResponseMaxSpeed", new List<float>() {1f, 0.0005f}},
                {"gkResponse",      new List<float>() {0.3f, -0.0003f}},
                {"gkResponseFreezeTime", new List<float>() {0.3f, -0.0003f}},
                {"gkFlyOutMaxSpeed", new List<float>() {1f, 0.0005f}},
                {"gkFlyOutRange", new List<float>() {3f, 0.027f}},
                {"zoneDefenceWidth", new List<float>() {0f, 0.001f}},
                {"bodyRange",         new List<float>() {1f, 0.0004f}},
                {"tackleFoulRate",   new List<float>() {7f, -0.014f}},
                {"tacklePower",     new List<float>() {0.5f, 0.0005f}},
                {"tackleFreezeTime", new List<float>() {0.1f, -0.0001f}},
                {"passCutPower",     new List<float>() {0f, 0.001f}},
                {"passCutRange",     new List<float>() {0f, 0.015f}},
                {"gkColliderSize",     new List<float>() {1f, 0.001f}},
                {"gkCatchRange",     new List<float>() {0.6f, 0.0008f}},
                {"gkCatchPower",     new List<float>() {0f, 0.001f}},
                {"gkPoorCourse",     new List<float>() {0f, 0}},
                {"gkHighPower",     new List<float>() {0f, 0.001f}},
                {"gkHighResponse",     new List<float>() {0.5f, 0.0005f}},
                {"passPower",       new List<float>() {1f, 0}},
                {"passBlurRange",   new List<float>() {1f, -0.001f}},
                {"passBlur",        new List<float>() {1f, -0.001f}},
                {"passVolleyBlur",  new List<float>() {1.2f, -0.0012f}},
                {"passHeadBlur",    new List<float>() {1.5f, -0.0015f}},
                {"ballKeepPower",   new List<float>() {0.5f, 0.0005f}},
                {"ballTrapFailRate",new List<float>() {0.12f, -0.00012f}},
                {"ballTrapResponse",new List<float>() {0.2f, -0.0002f}},
                {"freeKickAbility", new List<float>() {0f, 0.001f}},
                {"penaltyKickAbility", new List<float>() {0f, 0.001f}},
                {"speedMax",        new List<float>() {5.65f, 0.00185f}},
                {"speedRunResponse",new List<float>() {0.1f, -0.0001f}},
                {"speedBallChaseRate",new List<float>() {1f, 0.0001f}},
                {"powerChargePower",new List<float>() {0.5f, 0.0005f}},
                {"powerDogFightPower",new List<float>() {0.3f, 0.0015f}},
                {"powerThrowIn",        new List<float>() {1f, 0.0005f}},
                {"gkPowerThrow",        new List<float>() {1f, 0.0005f}},
                {"staminaMax",      new List<float>() {4000f, 5f}},
                {"staminaSub",      new List<float>() {10f, -0.005f}},
                {"staminaAdd",      new List<float>() {20f, 0.01f}},
                
            };

            // Name, IDs, foot and position come from the person row; rarity and every stat come
            // from the card row.
            name = person.Name;
            cardId = card.Id;
            // 0 because no user-owned card backs this instance.
            userCardId = 0;
            personId = person.Id;
            personTeamId = person.TeamId;
            shortName = person.ShortName;
            
            dominantFoot = person.DominantFoot;
            rarity = card.Rarity;   

            category = person.Position;
            frendlyPlayer[0] = 0;
            frendlyPlayer[1] = 0;
            frendlyPlayer[2] = 0;
            frendlyPlayer[3] = 0;
            frendlyPlayer[4] = 0;

            // Stats are copied raw from the card row in the same layout as the user card path, so
            // RecalcParam treats both paths alike.
            creativity = card.Creativity;
            cooperativeness = card.Cooperativeness;
            emotionality = card.Emotionality;
            solidity = card.Solidity;

            bodyRange = card.BodyRange;

            staminaMax = card.StaminaMax;
            staminaSub = card.StaminaSub;
            staminaAdd = card.StaminaAdd;
            skillPointMax = card.SkillPointMax;
            skillPointAdd = card.SkillPointAdd;

            speedMax = card.SpeedMax;
            dribbleMaxSpeed = card.DribbleMaxSpeed;
            ballKeepPower = card.BallKeepPower;           
            speedRunResponse = card.SpeedRunResponse;

            shootRange = card.ShootRange;
            shootPower = card.ShootPower;
            shootBlur = card.ShootBlur;
            shootAbility = card.ShootAbility;
            shootVolleyBlur = card.ShootVolleyBlur;
            shootHeadPower = card.ShootHeadPower;
            shootHeadBlur = card.ShootHeadBlur;
            passPower = card.PassPower;
            passBlurRange = card.PassBlurRange;
            passBlur = card.PassBlur;
            passVolleyBlur = card.PassVolleyBlur;
            passHeadBlur = card.PassHeadBlur;
            ballTrapFailRate = card.BallTrapFailRate;
            ballTrapResponse = card.BallTrapResponse;
            freeKickAbility = card.FreeKickAbility;
            penaltyKickAbility = card.PenaltyKickAbility;

            speedBallChaseRate = card.SpeedBallChaseRate;
            tacklePower = card.TacklePower;
            tackleFreezeTime = card.TackleFreezeTime;
            powerChargePower = card.PowerChargePower;
            powerDogFightPower = card.PowerDogFightPower;
            powerThrowIn = card.PowerThrowIn;
            gkPowerThrow = card.GkPowerThrow;

            tackleFoulRate = card.TackleFoulRate;
            zoneDefenceWidth = card.ZoneDefenceWidth;
            passCutRange = card.PassCutRange;
            passCutPower = card.PassCutPower;
            gkCatchRange = card.GkCatchRange;
            gkCatchPower = card.GkCatchPower;
            gkColliderSize = card.GkColliderSize;
            gkPoorCourse = card.GkPoorCourse;
            gkHighPower = card.GkHighPower;
            gkHighResponse = card.GkHighResponse;
            gkResponseMaxSpeed = card.GkResponseMaxSpeed;
            gkResponse = card.GkResponse;
            gkResponseFreezeTime = card.GkResponseFreezeTime;
            gkFlyOutRange = card.GkFlyOutRange;
            gkFlyOutMaxSpeed = card.GkFlyOutMaxSpeed;

            goodArea = card.GoodArea;

            actionSkill = card.ActionSkillId;
            actionSkillList = new System.Collections.Generic.List<int>();
            // Uses the same > 0 filter and slot order as the user card path.
            if(card.ActionSkillId > 0)
            {
                actionSkillList.Add(card.ActionSkillId);
            }
            if(card.ActionSkillId2 > 0)
            {
                actionSkillList.Add(card.ActionSkillId2);
            }
            if(card.ActionSkillId3 > 0)
            {
                actionSkillList.Add(card.ActionSkillId3);
            }
            if(card.ActionSkillId4 > 0)
            {
                actionSkillList.Add(card.ActionSkillId4);
            }
            if(card.ActionSkillId5 > 0)
            {
                actionSkillList.Add(card.ActionSkillId5);
            }
            multiType = 0;
            // 0 because this path has no user card level data.
            actionSkillLevel = 0;

            // Five zero levels keep this list the same length as in the user card path.
            actionSkillLvList = new System.Collections.Generic.List<int>();
            actionSkillLvList.Add(0);
            actionSkillLvList.Add(0);
            actionSkillLvList.Add(0);
            actionSkillLvList.Add(0);
            actionSkillLvList.Add(0);

            passiveSkill[0] = card.PassiveSkillId1;
            passiveSkill[1] = card.PassiveSkillId2;
            passiveSkill[2] = card.PassiveSkillId3;
            passiveSkill[3] = card.PassiveSkillId4;
            passiveSkill[4] = card.PassiveSkillId5;
            passiveSkill[5] = card.PassiveSkillId6;
            // Appearance and captain mark data come from the person row.
            modelId = person.ModelId;
            spikeName = person.SpikeNameFix;
            gloveName = person.GloveNameFix;
            uniformNumber = person.UniformNumber;
            uniformIdFP = person.UniformIdFP;
            uniformIdGK = person.UniformIdGK;
            modelTypeFP = person.ModelTypeFP;
            modelTypeGK = person.ModelTypeGK;
            captainMarkNoFP = person.captainMarkNoFP;
            captainMarkNoGK = person.captainMarkNoGK;
        }               

        /// <summary>
        /// True only when category equals 4.
        /// </summary>
        public bool isGK
        {
            get
            {
                return this.category == 4;
            }
        }

        /// <summary>
        /// Converts every listed raw stat into its in-game value in place and returns this
        /// instance, so the call can be chained after a constructor. It is not idempotent. A raw
        /// speedMax of 1000 becomes 7.5 on the first call, and a second call turns it into 5.65 +
        /// 0.00185 × 7.5, about 5.664.
        /// </summary>
        public PlStatus RecalcParam()
        {
            // Local alias for the table: p[key][0] is the minimum and p[key][1] is the step.
            Dictionary<string, System.Collections.Generic.List<float>> p = inGameParamBaseField;

            shootPower = CalcInGameParam(shootPower, p["shootPower"][0],p["shootPower"][1]);
            // A raw shootRange of 1000 gives 19 + 0.019 × 1000 = 38.
            shootRange = CalcInGameParam(shootRange, p["shootRange"][0],p["shootRange"][1]);
            // With a negative step, a raw 500 gives 1 − 0.001 × 500 = 0.5, and a raw 1000 gives 0.
            shootBlur = CalcInGameParam(shootBlur, p["shootBlur"][0],p["shootBlur"][1]);
            shootVolleyBlur = CalcInGameParam(shootVolleyBlur, p["shootVolleyBlur"][0],p["shootVolleyBlur"][1]);
            shootAbility = CalcInGameParam(shootAbility, p["shootAbility"][0],p["shootAbility"][1]);
            shootHeadPower = CalcInGameParam(shootHeadPower, p["shootHeadPower"][0],p["shootHeadPower"][1]);
            shootHeadBlur = CalcInGameParam(shootHeadBlur, p["shootHeadBlur"][0],p["shootHeadBlur"][1]);                      
            // A raw 1000 gives 5.15 + 2.35 = 7.5, the same top value speedMax reaches from its own
            // table entry.
            dribbleMaxSpeed = CalcInGameParam(dribbleMaxSpeed, p["dribbleMaxSpeed"][0],p["dribbleMaxSpeed"][1]);
            gkResponseMaxSpeed = CalcInGameParam(gkResponseMaxSpeed, p["gkResponseMaxSpeed"][0],p["gkResponseMaxSpeed"][1]);
            gkResponse = CalcInGameParam(gkResponse, p["gkResponse"][0],p["gkResponse"][1]);
            gkResponseFreezeTime = CalcInGameParam(gkResponseFreezeTime, p["gkResponseFreezeTime"][0],p["gkResponseFreezeTime"][1]);
            gkFlyOutMaxSpeed = CalcInGameParam(gkFlyOutMaxSpeed, p["gkFlyOutMaxSpeed"][0],p["gkFlyOutMaxSpeed"][1]);
            // A raw 1000 gives 3 + 0.027 × 1000 = 30.
            gkFlyOutRange = CalcInGameParam(gkFlyOutRange, p["gkFlyOutRange"][0],p["gkFlyOutRange"][1]);
            zoneDefenceWidth = CalcInGameParam(zoneDefenceWidth, p["zoneDefenceWidth"][0],p["zoneDefenceWidth"][1]);
            bodyRange = CalcInGameParam(bodyRange, p["bodyRange"][0],p["bodyRange"][1]);
            // Computed as a float, then cast to int, which truncates toward zero. A raw 100 gives
            // 7 − 1.4 = 5.6, which is stored as 5.
            tackleFoulRate = (int)CalcInGameParam(tackleFoulRate, p["tackleFoulRate"][0],p["tackleFoulRate"][1]);
            tacklePower = CalcInGameParam(tacklePower, p["tacklePower"][0],p["tacklePower"][1]);
            tackleFreezeTime = CalcInGameParam(tackleFreezeTime, p["tackleFreezeTime"][0],p["tackleFreezeTime"][1]);
            passCutPower = CalcInGameParam(passCutPower, p["passCutPower"][0],p["passCutPower"][1]);
            passCutRange = CalcInGameParam(passCutRange, p["passCutRange"][0],p["passCutRange"][1]);
            gkColliderSize = CalcInGameParam(gkColliderSize, p["gkColliderSize"][0],p["gkColliderSize"][1]);
            gkCatchRange = CalcInGameParam(gkCatchRange, p["gkCatchRange"][0],p["gkCatchRange"][1]);
            gkCatchPower = CalcInGameParam(gkCatchPower, p["gkCatchPower"][0],p["gkCatchPower"][1]);
            // The step is 0, so gkPoorCourse always ends at 0 whatever the raw value.
            gkPoorCourse = CalcInGameParam(gkPoorCourse, p["gkPoorCourse"][0],p["gkPoorCourse"][1]);
            gkHighPower = CalcInGameParam(gkHighPower, p["gkHighPower"][0],p["gkHighPower"][1]);
            gkHighResponse = CalcInGameParam(gkHighResponse, p["gkHighResponse"][0],p["gkHighResponse"][1]);
            // The step is 0, so passPower always ends at 1 whatever the raw value.
            passPower = CalcInGameParam(passPower, p["passPower"][0],p["passPower"][1]);
            passBlurRange = CalcInGameParam(passBlurRange, p["passBlurRange"][0],p["passBlurRange"][1]);            
            passBlur = CalcInGameParam(passBlur, p["passBlur"][0],p["passBlur"][1]);
            passVolleyBlur = CalcInGameParam(passVolleyBlur, p["passVolleyBlur"][0],p["passVolleyBlur"][1]);
            passHeadBlur = CalcInGameParam(passHeadBlur, p["passHeadBlur"][0],p["passHeadBlur"][1]);
            ballKeepPower = CalcInGameParam(ballKeepPower, p["ballKeepPower"][0],p["ballKeepPower"][1]);
            ballTrapFailRate = CalcInGameParam(ballTrapFailRate, p["ballTrapFailRate"][0],p["ballTrapFailRate"][1]);
            // Set to 0 directly rather than mapped through its table entry, so any raw
            // ballTrapResponse is discarded.
            ballTrapResponse = 0;
            freeKickAbility = CalcInGameParam(freeKickAbility, p["freeKickAbility"][0],p["freeKickAbility"][1]);
            penaltyKickAbility = CalcInGameParam(penaltyKickAbility, p["penaltyKickAbility"][0],p["penaltyKickAbility"][1]);
            // A raw 1000 gives 5.65 + 0.00185 × 1000 = 7.5.
            speedMax = CalcInGameParam(speedMax, p["speedMax"][0],p["speedMax"][1]);
            speedRunResponse = CalcInGameParam(speedRunResponse, p["speedRunResponse"][0],p["speedRunResponse"][1]);
            speedBallChaseRate = CalcInGameParam(speedBallChaseRate, p["speedBallChaseRate"][0],p["speedBallChaseRate"][1]);
            powerChargePower = CalcInGameParam(powerChargePower, p["powerChargePower"][0],p["powerChargePower"][1]);
            powerDogFightPower = CalcInGameParam(powerDogFightPower, p["powerDogFightPower"][0],p["powerDogFightPower"][1]);
            powerThrowIn = CalcInGameParam(powerThrowIn, p["powerThrowIn"][0],p["powerThrowIn"][1]);
            gkPowerThrow = CalcInGameParam(gkPowerThrow, p["gkPowerThrow"][0],p["gkPowerThrow"][1]);
            // A raw staminaMax of 200 gives 4000 + 5 × 200 = 5000. A raw staminaSub of 200 on the
            // next line gives 10 − 0.005 × 200 = 9.
            staminaMax = CalcInGameParam(staminaMax, p["staminaMax"][0],p["staminaMax"][1]);
            staminaSub = CalcInGameParam(staminaSub, p["staminaSub"][0],p["staminaSub"][1]);
            staminaAdd = CalcInGameParam(staminaAdd, p["staminaAdd"][0],p["staminaAdd"][1]);

            // Returns the same instance, not a copy.
            return this;
        }

        /// <summary>
        /// The linear map used for every converted stat: minParam is the value at raw 0, and each
        /// raw point adds addUnit, which may be negative or zero.
        /// </summary>
        private float CalcInGameParam(float baseParam, float minParam, float addUnit)
        {
            // With baseParam 400, minParam 0.6 and addUnit 0.0008 (the gkCatchRange entry), the
            // result is 0.6 + 0.32 = 0.92.
            return minParam + (addUnit * baseParam);
        }
        
    }
}
