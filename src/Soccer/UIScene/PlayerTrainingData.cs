/*
 * Builds a per-card training view model from a skill-tree response. The constructor copies the
 * current training levels from the user card and turns each limit-break and equip-break row into a
 * LimitOverCost. It sorts the skill-tree detail rows into one TrainingCost list per parameter,
 * keeping only rows whose No is within the card's skill-tree maximum for that parameter.
 * TrainingCost and LimitOverCost flatten item-requirement maps into paired id and amount lists and
 * work out the increase values to display.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Soccer.UIScene
{
    public class PlayerTrainingData 
    {
        /// <summary>
        /// Set only at the end of the model constructor; the parameterless constructor leaves this
        /// and every list null.
        /// </summary>
        public PlayerDetailData detailData;

        public int id;

        /// <summary>
        /// Current training level per parameter. The action skill level comes from the built
        /// PlayerDetailData, the others straight from the user card.
        /// </summary>
        public int skillUpCountActionSkill;
        public int skillUpCountOffense;
        public int skillUpCountDefense;
        public int skillUpCountTechnique;
        public int skillUpCountPower;
        public int skillUpCountSpeed;
        public int skillUpCountStamina;

        public int limitBreakCount;
        /// <summary>
        /// Equipment slot count of the card, 0 when the response has no userCardEquip.
        /// </summary>
        public int equipBreakCount;

        /// <summary>
        /// One list per parameter, each holding that parameter's rows in response order, with rows
        /// beyond the skill tree's maximum for it left out.
        /// </summary>
        public List<TrainingCost> actionSkillTrainingCostList;
        public List<TrainingCost> offenseTrainingCostList;
        public List<TrainingCost> defenseTrainingCostList;
        public List<TrainingCost> techniqueTrainingCostList;
        public List<TrainingCost> powerTrainingCostList;
        public List<TrainingCost> speedTrainingCostList;
        public List<TrainingCost> staminaTrainingCostList;

        public List<LimitOverCost> limitOverCostList;
        /// <summary>
        /// Equip-break steps reuse LimitOverCost but carry six zero increases.
        /// </summary>
        public List<LimitOverCost> equipBreakCostList;

        /// <summary>
        /// Numbered from 1, unlike TRAINING_GAUGE_ID which starts at 0; the model constructor
        /// switches on SkillTreeDetailModel.ParameterType rather than on this enum.
        /// </summary>
        public enum PARAMETER_TYPE {
            OFFENSE = 1,
            DEFENSE = 2,
            TECHNIQUE = 3,
            POWER = 4,
            SPEED = 5,
            STAMINA = 6,
            SKILL = 7
    }

        /// <summary>
        /// Training gauges in the order of the training screen (its gauge index).
        /// </summary>
        public enum TRAINING_GAUGE_ID {
            GAUGE_OFFENCE = 0,
            GAUGE_DEFENCE = 1,
            GAUGE_TECHNIC = 2,
            GAUGE_MOBILITY = 3,
            GAUGE_POWER = 4,
            GAUGE_STAMINA = 5,
        }

        /// <summary>
        /// Chosen per row by the model constructor: SKILL only when the row names a passive slot
        /// that the card fills, NONE otherwise.
        /// </summary>
        public enum TRAINING_GAUGE_TYPE {
            //何もない
            NONE = 0,
            //技道具
            SKILL = 1
        }

        /// <summary>
        /// Leaves every field at its default, so all lists and detailData are null.
        /// </summary>
        public PlayerTrainingData() { }

        public PlayerTrainingData(Soccer.Common.AjaxDeckController.SkillTreeActionModel.Param model)
        {
            var userCard = model.userCard;
            var card = model.card;
            var person = model.person;
            var totalUserCardStatus = model.userCardStatusTotal;
            var baseUserCardStatus = model.userCardStatusBase;
            var teams = model.teams;
            // Picks the card's own skill tree by its SkillTreeId; the Max values of this entry
            // decide how many rows per parameter are kept below.
            var skillTrees = model.skillTrees[card.SkillTreeId];
            // This local shadows the detailData field until it is stored at the end of the
            // constructor.
            var detailData = new PlayerDetailData(userCard, card, person, totalUserCardStatus, baseUserCardStatus, teams, model.leaderSkills,
            model.actionSkills, model.passiveSkills, model.skillTrees, model.actionSkillDangles);
            this.id = person.Id;

            // The action skill level is read from the built detail data, not from userCard like
            // the other counts.
            skillUpCountActionSkill = detailData.action_skill_level;
            skillUpCountOffense = userCard.SkillUpCountOffense;
            skillUpCountDefense = userCard.SkillUpCountDefense;
            skillUpCountTechnique = userCard.SkillUpCountTechnique;
            skillUpCountPower = userCard.SkillUpCountPower;
            skillUpCountSpeed = userCard.SkillUpCountSpeed;
            skillUpCountStamina = userCard.SkillUpCountStamina;

            limitBreakCount = userCard.LimitBreakCount;
            limitOverCostList = new List<LimitOverCost>();

            // limitBreaks is iterated without a null check, so the response must carry it, even if
            // empty.
            foreach(var item in model.limitBreaks)
            {
                
                limitOverCostList.Add(new LimitOverCost(item));
            }

            // A missing userCardEquip counts as zero slots.
            equipBreakCount = model.userCardEquip != null ? model.userCardEquip.SlotNum : 0;
            
            equipBreakCostList = new List<LimitOverCost>();
            // equipBreaks may be null; the list then stays empty rather than null.
            if (model.equipBreaks != null)
            {
                foreach (var item in model.equipBreaks)
                {
                    equipBreakCostList.Add(new LimitOverCost(item));
                }
            }

            offenseTrainingCostList = new List<TrainingCost>();
            defenseTrainingCostList = new List<TrainingCost>();
            techniqueTrainingCostList = new List<TrainingCost>();
            powerTrainingCostList = new List<TrainingCost>();
            speedTrainingCostList = new List<TrainingCost>();
            staminaTrainingCostList = new List<TrainingCost>();
            actionSkillTrainingCostList = new List<TrainingCost>();

            // Each detail row is routed by ParameterType to its list, and rows of any other type
            // are dropped. Within a type, a row is kept only when its No is at most that type's
            // Max; with OffenseMax 10, an offense row with No 10 is kept and one with No 11 is
            // skipped.
            foreach (var item in model.skillTreeDetails)
            {
                switch(item.ParameterType){
                    case (int)Soccer.Common.SkillTreeDetailModel.ParameterType.Offense:
                        if (skillTrees.OffenseMax >= item.No)
                        {
                            // A row becomes a SKILL step only when it names a passive slot
                            // (OpenPassiveSkillNo not 0) and the card has a non-zero passive skill
                            // id in that slot. The looked-up skill entry is passed on, and if it
                            // is null TrainingCost leaves openSkillName and openSkillNo at their
                            // defaults.
                            if (item.OpenPassiveSkillNo != 0 && card.GetPasiveSkillId(item.OpenPassiveSkillNo) != 0)
                            {
                                offenseTrainingCostList.Add(new TrainingCost(item, TRAINING_GAUGE_TYPE.SKILL,
                                    model.passiveSkills.GetValueOrNull<int,Soccer.Common.PassiveSkillModel.Param>(card.GetPasiveSkillId(item.OpenPassiveSkillNo))));
                            }
                            else
                            {
                                offenseTrainingCostList.Add(new TrainingCost(item));
                            }
                        }
                        break;
                    // Defense and the remaining parameters repeat the offense pattern, each capped
                    // by its own Max and filling its own list.
                    case (int)Soccer.Common.SkillTreeDetailModel.ParameterType.Defense:
                        if (skillTrees.DefenseMax >= item.No)
                        {
                            if (item.OpenPassiveSkillNo != 0 && card.GetPasiveSkillId(item.OpenPassiveSkillNo) != 0)
                            {
                                defenseTrainingCostList.Add(new TrainingCost(item, TRAINING_GAUGE_TYPE.SKILL,
                                    model.passiveSkills.GetValueOrNull<int, Soccer.Common.PassiveSkillModel.Param>(card.GetPasiveSkillId(item.OpenPassiveSkillNo))));
                            }
                            else
                            {
                                defenseTrainingCostList.Add(new TrainingCost(item));
                            }
                                
                        }
                        break;
                    case (int)Soccer.Common.SkillTreeDetailModel.ParameterType.Technique:
                        if (skillTrees.TechniqueMax >= item.No)
                        {
                            if (item.OpenPassiveSkillNo != 0 && card.GetPasiveSkillId(item.OpenPassiveSkillNo) != 0)
                            {
                                techniqueTrainingCostList.Add(new TrainingCost(item, TRAINING_GAUGE_TYPE.SKILL,
                                    model.passiveSkills.GetValueOrNull<int, Soccer.Common.PassiveSkillModel.Param>(card.GetPasiveSkillId(item.OpenPassiveSkillNo))));
                            }
                            else
                            {
                                techniqueTrainingCostList.Add(new TrainingCost(item));
                            }
                                
                        }
                        break;
                    case (int)Soccer.Common.SkillTreeDetailModel.ParameterType.Power:
                        if (skillTrees.PowerMax >= item.No)
                        {
                            if (item.OpenPassiveSkillNo != 0 && card.GetPasiveSkillId(item.OpenPassiveSkillNo) != 0)
                            {
                                powerTrainingCostList.Add(new TrainingCost(item, TRAINING_GAUGE_TYPE.SKILL,
                                    model.passiveSkills.GetValueOrNull<int, Soccer.Common.PassiveSkillModel.Param>(card.GetPasiveSkillId(item.OpenPassiveSkillNo))));
                            }
                            else
                            {
                                powerTrainingCostList.Add(new TrainingCost(item));
                            }
                                
                        }
                        break;
                    case (int)Soccer.Common.SkillTreeDetailModel.ParameterType.Speed:
                        if (skillTrees.SpeedMax >= item.No)
                        {
                            if (item.OpenPassiveSkillNo != 0 && card.GetPasiveSkillId(item.OpenPassiveSkillNo) != 0)
                            {
                                speedTrainingCostList.Add(new TrainingCost(item, TRAINING_GAUGE_TYPE.SKILL,
                                    model.passiveSkills.GetValueOrNull<int, Soccer.Common.PassiveSkillModel.Param>(card.GetPasiveSkillId(item.OpenPassiveSkillNo))));
                            }
                            else
                            {
                                speedTrainingCostList.Add(new TrainingCost(item));
                            }
                                
                        }
                        break;
                    case (int)Soccer.Common.SkillTreeDetailModel.ParameterType.Stamina:
                        if (skillTrees.StaminaMax >= item.No)
                        {
                            if (item.OpenPassiveSkillNo != 0 && card.GetPasiveSkillId(item.OpenPassiveSkillNo) != 0)
                            {
                                staminaTrainingCostList.Add(new TrainingCost(item, TRAINING_GAUGE_TYPE.SKILL,
                                    model.passiveSkills.GetValueOrNull<int, Soccer.Common.PassiveSkillModel.Param>(card.GetPasiveSkillId(item.OpenPassiveSkillNo))));
                            }
                            else
                            {
                                staminaTrainingCostList.Add(new TrainingCost(item));
                            }
                                
                        }
                        break;
                    // Action skill rows follow the same rule and are capped by ActionSkillMax.
                    case (int)Soccer.Common.SkillTreeDetailModel.ParameterType.ActionSkill:
                        if (skillTrees.ActionSkillMax >= item.No)
                        {
                            if (item.OpenPassiveSkillNo != 0 && card.GetPasiveSkillId(item.OpenPassiveSkillNo) != 0)
                            {
                                actionSkillTrainingCostList.Add(new TrainingCost(item, TRAINING_GAUGE_TYPE.SKILL,
                                    model.passiveSkills.GetValueOrNull<int, Soccer.Common.PassiveSkillModel.Param>(card.GetPasiveSkillId(item.OpenPassiveSkillNo))));
                            }
                            else
                            {
                                actionSkillTrainingCostList.Add(new TrainingCost(item));
                            }
                                
                        }
                        break;
                }

            }
            // Stored only after every list is built, so detailData and the lists are set together.
            this.detailData = detailData;

        }



        /// <summary>
        /// Cost and effect of one training step: the items it needs, gold, spirit, the increase
        /// shown, and an optional passive skill that the step opens.
        /// </summary>
        public class TrainingCost
        {
            /// <summary>
            /// crystalIdList and crystalNumList are filled from the Keys and the Values of the same
            /// needItemsMap, so index i pairs an item id with its required amount.
            /// </summary>
            public List<int> crystalIdList;
            public List<int> crystalNumList;
            /// <summary>
            /// Filled from the row's NeedGold.
            /// </summary>
            public int diamondNum;
            public int spirits;
            /// <summary>増減値</summary>
            public int increaseValue;
            /// <summary>付加情報のタイプ</summary>
            public TRAINING_GAUGE_TYPE type;
            /// <summary>付加情報のタイプが対応するSkillの名前</summary>
            public string openSkillName;
            /// <summary>
            /// The row's passive slot number, set only together with openSkillName when a skill
            /// model is given.
            /// </summary>
            public int openSkillNo;

            public TrainingCost() { }
            /// <summary>
            /// type defaults to NONE and passiveSkillModel to null; plain rows are built with just
            /// the row.
            /// </summary>
            public TrainingCost(Soccer.Common.SkillTreeDetailModel.Param model, TRAINING_GAUGE_TYPE type = TRAINING_GAUGE_TYPE.NONE, Soccer.Common.PassiveSkillModel.Param passiveSkillModel = null)
            {
                crystalIdList = new List<int>(model.needItemsMap.Keys);
                crystalNumList = new List<int>(model.needItemsMap.Values);
                diamondNum = model.NeedGold;
                switch(model.ParameterType){
                    case (int)Soccer.Common.SkillTreeDetailModel.ParameterType.Offense:
                    case (int)Soccer.Common.SkillTreeDetailModel.ParameterType.Defense:
                    case (int)Soccer.Common.SkillTreeDetailModel.ParameterType.Technique:
                        // Offense, defense and technique show the average of the two up values
                        // rounded half up. For example, 3 and 4 give (3+4+1)/2 = 4, and 6 and 6
                        // give (6+6+1)/2 = 6.
                        increaseValue = (model.UpValue1 + model.UpValue2 + 1) / 2;
                        break;
                    default:
                        // All other types, action skill included, show UpValue1 alone, and
                        // UpValue2 is not used.
                        increaseValue = model.UpValue1;
                        break;
                }
                spirits = model.NeedSpirit;
                this.type = type;
                if (passiveSkillModel != null)
                {
                    openSkillName = passiveSkillModel.Name;
                    openSkillNo = model.OpenPassiveSkillNo;
                }
            }
            /// <summary>
            /// Resets to an empty cost so the instance can be reused. Existing lists are cleared in
            /// place rather than replaced, so any holder of the same list objects sees them empty.
            /// </summary>
            public void Init(){

                if (crystalIdList == null)
                {
                    crystalIdList = new List<int>();
                }
                crystalIdList.Clear();

                if (crystalNumList == null)
                {
                    crystalNumList = new List<int>();
                }
                crystalNumList.Clear();
                
                diamondNum = 0;
                spirits = 0;
                increaseValue = 0;
                openSkillName = string.Empty;
                type = PlayerTrainingData.TRAINING_GAUGE_TYPE.NONE;
            }
        }

        /// <summary>
        /// Items needed for one limit-break or equip-break step, and the stat increases it gives.
        /// </summary>
        public class LimitOverCost
        {
            public List<int> crystalIdList;
            public List<int> crystalNumList;
            /// <summary>
            /// Six entries in the order offense, defense, technique, speed, power, stamina; speed
            /// comes before power here.
            /// </summary>
            public List<int> increaseValueList;
            public LimitOverCost() { }
            public LimitOverCost(Soccer.Common.LimitBreakModel.Param model)
            {
                var needItemsMap = model.NeedItemsMap;
                crystalIdList = new List<int>(needItemsMap.Keys);
                crystalNumList = new List<int>(needItemsMap.Values);
                // Offense, defense and technique use the same half-up average as TrainingCost, so
                // 10 and 11 give (10+11+1)/2 = 11. Speed, power and stamina each use their single
                // value.
                this.increaseValueList = new List<int>()
                {
                    (model.UpValueOffense1 + model.UpValueOffense2 + 1) / 2,
                    (model.UpValueDefense1 + model.UpValueDefense2 + 1) / 2,
                    (model.UpValueTechnique1 + model.UpValueTechnique2 + 1) / 2,
                    model.UpValueSpeed,
                    model.UpValuePower,
                    model.UpValueStamina
                };
            }

            public LimitOverCost(Soccer.Common.EquipBreakModelAbstract.Param model)
            {
                var needItemsMap = model.NeedItemsMap;
                crystalIdList = new List<int>(needItemsMap.Keys);
                crystalNumList = new List<int>(needItemsMap.Values);
                // Six zeros keep the same length and slot order as the limit-break list.
                this.increaseValueList = new List<int>()
                {
                    0,
                    0,
                    0,
                    0,
                    0,
                    0
                };
            }
        }
    }
}
