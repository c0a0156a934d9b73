/*
 * Builds training props from placeholder objects in a scene and preloads the asset bundles a
 * training type needs. Setup walks a hierarchy, and each object whose name contains
 * "PracticeObject_" has its name mapped to a "PracticeObject/<folder>/<asset>" path, loaded at
 * once and instantiated as its child. AssetBundleLoadAppend separately collects bundle paths for a
 * training type, always starting with three common effects, looks up their bundle info and hands
 * them to the bundle manager as one appended batch. The bundle paths it lists use the same form as
 * the name mapping, so a name such as "PracticeObject_kpanel21" and the preload list both point at
 * "PracticeObject/KicktargetObject/panel_2_1". All members are static and hold no per-call state.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using DG.Tweening;
using UnityEngine.Events;

namespace Soccer.Common
{
	/// <summary>
	/// Static helper with no instance members in use; every entry point is a static method.
	/// </summary>
	public class TrainingObjectSetup
	{
        private static Dictionary<string, int> objTypeTable;
        private static Dictionary<string, int> partTypeTable;
        private static UnityEngine.Events.UnityAction<BundlePointers> act;

        //---------------------------------------------------------------------------------------------
        // 初期化
        public static void Setup(GameObject rootGO)
        {
            // GetComponentsInChildren includes rootGO itself and inactive children are skipped by
            // default, so a matching root is instantiated too and disabled placeholders are not.
            Transform[] trans = rootGO.GetComponentsInChildren<Transform>();
            foreach (Transform tran in trans)
            {
                // Contains, not a prefix test, decides the match; the name is then split on
                // underscores, so a match always yields at least two tokens.
                if (tran.gameObject.name.Contains("PracticeObject_"))
                {
                    // Each match gets its own prop; nested placeholders are each filled, and the
                    // spawned props join the hierarchy only after the transform array was taken,
                    // so they are not visited in this pass.
                    InstantiateObject(tran.gameObject);
                }
            }
        }

        /// <summary>
        /// Loads the asset for one placeholder synchronously and parents the instance to it; when
        /// the load returns null the placeholder is left empty and nothing is reported.
        /// </summary>
        private static void InstantiateObject(GameObject parentObj)
        {
            GameObject prop = null;

            string assetPath = MakeNeedAssetBundleNames_GetAppendNames(parentObj);
            UnityEngine.Object bundle = AssetBundleManager.I.LoadAssetImmediate(assetPath);
            // Only a loaded asset is instantiated; the placeholder keeps its own transform and the
            // prop is zeroed relative to it.
            if (bundle != null)
            {
                prop = (GameObject)GameObject.Instantiate(bundle);
                // Parent is set before the local values so that position, rotation and scale end
                // up relative to the placeholder, which places the prop exactly on it.
                prop.transform.SetParent(parentObj.transform);
                prop.transform.localPosition = Vector3.zero;
                prop.transform.localRotation = Quaternion.identity;
                prop.transform.localScale = Vector3.one;
                // Renaming to the asset name keeps the "(Clone)" suffix off the spawned object.
                prop.name = bundle.name;
            }
        }

        /// <summary>
        /// Loads an asset by full bundle path and returns an unparented instance, or null when the
        /// load returns null; the caller places and owns it.
        /// </summary>
        public static GameObject InstantiateObject(string ab_path)
        {
            UnityEngine.Object bundle = AssetBundleManager.I.LoadAssetImmediate(ab_path);
            if (bundle != null)
            {
                GameObject prefab = (GameObject)bundle;
                if (prefab != null)
                {
                    return GameObject.Instantiate<GameObject>(prefab);
                }
            }

            return null;
        }
        private static string MakeNeedAssetBundleNames_GetAppendNames(GameObject go)
		{
			string appendNames = string.Empty;
			// Only the first two underscore tokens choose the asset, so
			// "PracticeObject_kscore500_left" maps like "PracticeObject_kscore500"; a third token
			// matters only for the healing item.
			string[] strs = go.name.Split('_');
			string type = strs[0] + "_" + strs[1];

			// A type with no case leaves appendNames empty, and the method then returns just
			// "PracticeObject/".
			switch(type)
			{
			case "PracticeObject_line":
				appendNames = "PracticeGuide/line";
				break;
			case "PracticeObject_dotline":
				appendNames = "PracticeGuide/dotline";
				break;
			case "PracticeObject_guideline":
				appendNames = "PracticeGuide/guideline";
				break;
			case "PracticeObject_guideline2":
				appendNames = "PracticeGuide/guideline2";
				break;
			case "PracticeObject_guideline3":
				appendNames = "PracticeGuide/guideline3";
				break;
			case "PracticeObject_00":
				appendNames = "PracticeObject_00/practiceobject_00";
				break;
			case "PracticeObject_01":
				appendNames = "PracticeObject_01/practiceobject_01";
				break;
			case "PracticeObject_02":
				appendNames = "PracticeObject_02/practiceobject_02";
				break;
			case "PracticeObject_03":
				appendNames = "PracticeObject_03/practiceobject_03";
				break;
			case "PracticeObject_10":
				appendNames = "PracticeObject_10/practiceobject_10_0";
				break;
			case "PracticeObject_healingitem":
                    // The healing item is the only type whose third name token picks a variant,
                    // e.g. "PracticeObject_healingitem_02" gives "DribbleObject/healingitem_02".
                    if (strs.Length > 2)
                    {
                        switch (strs[2])
                        {
                            case "01":
                                appendNames = "DribbleObject/healingitem_01";
                                break;
                            case "02":
                                appendNames = "DribbleObject/healingitem_02";
                                break;
                            case "03":
                                appendNames = "DribbleObject/healingitem_03";
                                break;
                            // Any other third token, like "04", falls back to the base healing
                            // item, as does a name with no third token.
                            default:
                                appendNames = "DribbleObject/healingitem";
                                break;
                        }
                    }
                    else
                    {
                        appendNames = "DribbleObject/healingitem";
                    }
				break;
			case "PracticeObject_orbitem":
				appendNames = "DribbleObject/orbitem";
				break;
			case "PracticeObject_redorbitem":
				appendNames = "DribbleObject/redorbitem";
				break;
			case "PracticeObject_kframe":
				appendNames = "KicktargetObject/kicktarget_frame";
				break;
			// Panel names encode two numbers without a separator, e.g. "kpanel121" becomes
			// "panel_12_1", so the digits must be written exactly as listed.
			case "PracticeObject_kpanel21":
				appendNames = "KicktargetObject/panel_2_1";
				break;
			case "PracticeObject_kpanel22":
				appendNames = "KicktargetObject/panel_2_2";
				break;
			case "PracticeObject_kpanel31":
				appendNames = "KicktargetObject/panel_3_1";
				break;
			case "PracticeObject_kpanel32":
				appendNames = "KicktargetObject/panel_3_2";
				break;
			case "PracticeObject_kpanel41":
				appendNames = "KicktargetObject/panel_4_1";
				break;
			case "PracticeObject_kpanel42":
				appendNames = "KicktargetObject/panel_4_2";
				break;
			case "PracticeObject_kpanel61":
				appendNames = "KicktargetObject/panel_6_1";
				break;
			case "PracticeObject_kpanel62":
				appendNames = "KicktargetObject/panel_6_2";
				break;
			case "PracticeObject_kpanel91":
				appendNames = "KicktargetObject/panel_9_1";
				break;
			case "PracticeObject_kpanel92":
				appendNames = "KicktargetObject/panel_9_2";
				break;
			case "PracticeObject_kpanel121":
				appendNames = "KicktargetObject/panel_12_1";
				break;
			case "PracticeObject_kpanel122":
				appendNames = "KicktargetObject/panel_12_2";
				break;
			// Score props follow the same pattern, the number after "kscore" becoming the suffix
			// after "score_".
			case "PracticeObject_kscore100":
				appendNames = "KicktargetObject/score_100";
				break;
			case "PracticeObject_kscore300":
				appendNames = "KicktargetObject/score_300";
				break;
			case "PracticeObject_kscore500":
				appendNames = "KicktargetObject/score_500";
				break;
			case "PracticeObject_kscore1000":
                appendNames = "KicktargetObject/score_1000";
				break;
			case "PracticeObject_kscore2000":
				appendNames = "KicktargetObject/score_2000";
				break;
			case "PracticeObject_kscore3000":
				appendNames = "KicktargetObject/score_3000";
				break;
			case "PracticeObject_minigoal1":
				appendNames = "minigoal/minigoal_1";
				break;
				case "PracticeObject_minigoal2":
				appendNames = "minigoal/minigoal_2";
				break;
				// Baseball area and goal names map to lower-case snake-case assets, e.g.
				// "BbArea2b0" gives "bb_area_2b0" and "BbGoal3o1" gives "bb_goal_3o1".
				case "PracticeObject_BbArea1b0":
				appendNames = "Baseball/bb_area_1b0";
				break;
				case "PracticeObject_BbArea2b0":
				appendNames = "Baseball/bb_area_2b0";
				break;
				case "PracticeObject_BbArea3b0":
				appendNames = "Baseball/bb_area_3b0";
				break;
				case "PracticeObject_BbArea4b0":
				appendNames = "Baseball/bb_area_4b0";
				break;
			
				
				  case "PracticeObject_BbArea1o0":
				appendNames = "Baseball/bb_area_1o0";
				break;
				case "PracticeObject_BbArea2o0":
				appendNames = "Baseball/bb_area_2o0";
				break;
				case "PracticeObject_BbArea3o0":
				appendNames = "Baseball/bb_area_3o0";
				break;
				case "PracticeObject_BbGoal1b0":
				appendNames = "Baseball/bb_goal_1b0";
				break;
				case "PracticeObject_BbGoal1b1":
				appendNames = "Baseball/bb_goal_1b1";
				break;
				case "PracticeObject_BbGoal1b2":
				appendNames = "Baseball/bb_goal_1b2";
				break;
				case "PracticeObject_BbGoal1b3":
				appendNames = "Baseball/bb_goal_1b3";
				break;
				case "PracticeObject_BbGoal2b0":
				appendNames = "Baseball/bb_goal_2b0";
				break;
				case "PracticeObject_BbGoal2b1":
				appendNames = "Baseball/bb_goal_2b1";
				break;
				case "PracticeObject_BbGoal2b2":
				appendNames = "Baseball/bb_goal_2b2";
				break;
				case "PracticeObject_BbGoal2b3":
				appendNames = "Baseball/bb_goal_2b3";
				break;
			
				
				   case "PracticeObject_BbGoal3b0":
				appendNames = "Baseball/bb_goal_3b0";
				break;
				case "PracticeObject_BbGoal3b1":
				appendNames = "Baseball/bb_goal_3b1";
				break;
				case "PracticeObject_BbGoal3b2":
				appendNames = "Baseball/bb_goal_3b2";
				break;
				case "PracticeObject_BbGoal3b3":
				appendNames = "Baseball/bb_goal_3b3";
				break;
				case "PracticeObject_BbGoal4b0":
				appendNames = "Baseball/bb_goal_4b0";
				break;
				case "PracticeObject_BbGoal4b1":
				appendNames = "Baseball/bb_goal_4b1";
				break;
				case "PracticeObject_BbGoal4b2":
				appendNames = "Baseball/bb_goal_4b2";
				break;
				case "PracticeObject_BbGoal4b3":
				appendNames = "Baseball/bb_goal_4b3";
				break;        

				
				 case "PracticeObject_BbGoal1o0":
				appendNames = "Baseball/bb_goal_1o0";
				break;
				case "PracticeObject_BbGoal1o1":
				appendNames = "Baseball/bb_goal_1o1";
				break;
				case "PracticeObject_BbGoal1o2":
				appendNames = "Baseball/bb_goal_1o2";
				break;
				case "PracticeObject_BbGoal1o3":
				appendNames = "Baseball/bb_goal_1o3";
				break;
				case "PracticeObject_BbGoal2o0":
				appendNames = "Baseball/bb_goal_2o0";
				break;
				case "PracticeObject_BbGoal2o1":
				appendNames = "Baseball/bb_goal_2o1";
				break;
				case "PracticeObject_BbGoal2o2":
				appendNames = "Baseball/bb_goal_2o2";
				break;
				case "PracticeObject_BbGoal2o3":
				appendNames = "Baseball/bb_goal_2o3";
				break;
				case "PracticeObject_BbGoal3o0":
				appendNames = "Baseball/bb_goal_3o0";
				break;
				case "PracticeObject_BbGoal3o1":
				appendNames = "Baseball/bb_goal_3o1";
				break;
				case "PracticeObject_BbGoal3o2":
				appendNames = "Baseball/bb_goal_3o2";
				break;
				case "PracticeObject_BbGoal3o3":
				appendNames = "Baseball/bb_goal_3o3";
				break;
			}

			// Every result is prefixed with the "PracticeObject/" root, matching the paths listed
			// in AssetBundleLoadAppend.
			return "PracticeObject/"+appendNames;
		}



		//------------------------------------------------------------------------------------------------
		public static void AssetBundleLoadAppend(int trainingType)
        {
            // Bundle paths collected for this training type; duplicates are not filtered.
            List<string> abNames = new List<string>();

            // The int is cast straight to the enum, so a value with no case below still gets the
            // three common effects.
            QuestTrainingSetModel.TrainingType type = (QuestTrainingSetModel.TrainingType)trainingType;

            // 共通エフェクト
            abNames.Add("Effects/Training/rankresult");
            abNames.Add("Effects/Training/rankup");
            abNames.Add("Effects/Training/eff_balllost");

            // Each case lists the props and effects its training places; the kick-target lists
            // include every panel and score variant, since any of them may be named in a scene.
            switch(type)
			{
				// Two-person passing needs only the base object and the dotted guide.
				case QuestTrainingSetModel.TrainingType.PassTwoPerson:
					abNames.Add("PracticeObject/PracticeObject_00/practiceobject_00");
					abNames.Add("PracticeObject/PracticeGuide/dotline");
					break;
				// The three kick-target types share one list, the frame, every panel pair, every
				// score label, object 02, the dotted guide and one effect.
				case QuestTrainingSetModel.TrainingType.ShootKickTarget:
				case QuestTrainingSetModel.TrainingType.MovingKickTarget:
				case QuestTrainingSetModel.TrainingType.NewKickTarget:
					//prefab
					abNames.Add ("PracticeObject/KicktargetObject/kicktarget_frame");
					abNames.Add ("PracticeObject/KicktargetObject/panel_2_2");
					abNames.Add ("PracticeObject/KicktargetObject/panel_2_1");
					abNames.Add ("PracticeObject/KicktargetObject/panel_3_2");
					abNames.Add ("PracticeObject/KicktargetObject/panel_3_1");
					abNames.Add ("PracticeObject/KicktargetObject/panel_4_2");
					abNames.Add ("PracticeObject/KicktargetObject/panel_4_1");
					abNames.Add ("PracticeObject/KicktargetObject/panel_6_2");
					abNames.Add ("PracticeObject/KicktargetObject/panel_6_1");
					abNames.Add ("PracticeObject/KicktargetObject/panel_9_2");
					abNames.Add ("PracticeObject/KicktargetObject/panel_9_1");
					abNames.Add ("PracticeObject/KicktargetObject/panel_12_2");
					abNames.Add ("PracticeObject/KicktargetObject/panel_12_1");
					abNames.Add ("PracticeObject/KicktargetObject/score_100");
					abNames.Add ("PracticeObject/KicktargetObject/score_300");
					abNames.Add ("PracticeObject/KicktargetObject/score_500");
					abNames.Add ("PracticeObject/KicktargetObject/score_1000");
					abNames.Add ("PracticeObject/KicktargetObject/score_2000");
					abNames.Add ("PracticeObject/KicktargetObject/score_3000");
					abNames.Add ("PracticeObject/PracticeObject_02/practiceobject_02");
					abNames.Add("PracticeObject/PracticeGuide/dotline");
					//effect
					abNames.Add("Effects/Training/eff_hoin");
					break;
				// Speed dribble lists only the base healing item, while the relay types also list
				// the three numbered healing variants.
				case QuestTrainingSetModel.TrainingType.SpeedDribble:
					//prefab
					abNames.Add("PracticeObject/DribbleObject/redorbitem");
					abNames.Add("PracticeObject/DribbleObject/orbitem");
					abNames.Add("PracticeObject/DribbleObject/healingitem");
					abNames.Add("PracticeObject/PracticeObject_00/practiceobject_00");
					abNames.Add("PracticeObject/PracticeObject_01/practiceobject_01");
					abNames.Add("PracticeObject/PracticeObject_02/practiceobject_02");
					abNames.Add("PracticeObject/PracticeObject_03/practiceobject_03");
					abNames.Add("PracticeObject/PracticeGuide/guideline");
					//effect
					abNames.Add("Effects/Training/eff_trainingitem02");
					abNames.Add("PracticeObject/PracticeGuide/dotline");
					break;
				// Both relay types share this list, which adds the numbered healing items on top
				// of the speed-dribble set.
				case QuestTrainingSetModel.TrainingType.RelayDribble:
				case QuestTrainingSetModel.TrainingType.RelayAreaDribble:
					//prefab
					abNames.Add("PracticeObject/DribbleObject/redorbitem");
					abNames.Add("PracticeObject/DribbleObject/orbitem");
					abNames.Add("PracticeObject/DribbleObject/healingitem");
					abNames.Add("PracticeObject/DribbleObject/healingitem_01");
					abNames.Add("PracticeObject/DribbleObject/healingitem_02");
					abNames.Add("PracticeObject/DribbleObject/healingitem_03");
					abNames.Add("PracticeObject/PracticeObject_00/practiceobject_00");
					abNames.Add("PracticeObject/PracticeObject_01/practiceobject_01");
					abNames.Add("PracticeObject/PracticeObject_02/practiceobject_02");
					abNames.Add("PracticeObject/PracticeObject_03/practiceobject_03");
					abNames.Add("PracticeObject/PracticeGuide/guideline");
					//effect
					abNames.Add("Effects/Training/eff_trainingitem02");
					abNames.Add("PracticeObject/PracticeGuide/dotline");
					break;
				// PK challenge adds nothing beyond the common effects.
				case QuestTrainingSetModel.TrainingType.PKChallenge:
					break;
				// Formation training needs the solid and dotted guides plus both mini goals.
				case QuestTrainingSetModel.TrainingType.Formation3:
					//prefab
					abNames.Add("PracticeObject/PracticeObject_00/practiceobject_00");
					abNames.Add("PracticeObject/PracticeGuide/line");
					abNames.Add("PracticeObject/PracticeGuide/dotline");
					abNames.Add("PracticeObject/minigoal/minigoal_1");
					abNames.Add("PracticeObject/minigoal/minigoal_2");
					//effect
					abNames.Add("Effects/Training/eff_hashira_red");
					break;
				case QuestTrainingSetModel.TrainingType.PassFourVsOne:
					//prefab
					abNames.Add("PracticeObject/PracticeObject_01/practiceobject_01");
				
					abNames.Add("PracticeObject/PracticeGuide/dotline");
					
					break;
				// Volley kick target adds object 05 and two machine effects, then repeats the full
				// kick-target set.
				case QuestTrainingSetModel.TrainingType.VolleyKickTarget:
					//prefab
					abNames.Add ("PracticeObject/PracticeObject_05/practiceobject_05");
					//effect
					abNames.Add("Effects/Training/eff_machine_yochou");
					abNames.Add("Effects/Training/eff_machine_fire");
					//prefab
					abNames.Add ("PracticeObject/KicktargetObject/kicktarget_frame");
					abNames.Add ("PracticeObject/KicktargetObject/panel_2_2");
					abNames.Add ("PracticeObject/KicktargetObject/panel_2_1");
					abNames.Add ("PracticeObject/KicktargetObject/panel_3_2");
					abNames.Add ("PracticeObject/KicktargetObject/panel_3_1");
					abNames.Add ("PracticeObject/KicktargetObject/panel_4_2");
					abNames.Add ("PracticeObject/KicktargetObject/panel_4_1");
					abNames.Add ("PracticeObject/KicktargetObject/panel_6_2");
					abNames.Add ("PracticeObject/KicktargetObject/panel_6_1");
					abNames.Add ("PracticeObject/KicktargetObject/panel_9_2");
					abNames.Add ("PracticeObject/KicktargetObject/panel_9_1");
					abNames.Add ("PracticeObject/KicktargetObject/panel_12_2");
					abNames.Add ("PracticeObject/KicktargetObject/panel_12_1");
					abNames.Add ("PracticeObject/KicktargetObject/score_100");
					abNames.Add ("PracticeObject/KicktargetObject/score_300");
					abNames.Add ("PracticeObject/KicktargetObject/score_500");
					abNames.Add ("PracticeObject/KicktargetObject/score_1000");
					abNames.Add ("PracticeObject/KicktargetObject/score_2000");
					abNames.Add ("PracticeObject/KicktargetObject/score_3000");
					abNames.Add ("PracticeObject/PracticeObject_02/practiceobject_02");
					abNames.Add("PracticeObject/PracticeGuide/dotline");
					abNames.Add("Effects/Training/eff_hoin");
					break;
				// Defense tackle needs objects 01 and 02 and the dotted guide.
				case QuestTrainingSetModel.TrainingType.DefenseTackle:
					//prefab
					abNames.Add("PracticeObject/PracticeObject_01/practiceobject_01");
					abNames.Add ("PracticeObject/PracticeGuide/dotline");
					abNames.Add ("PracticeObject/PracticeObject_02/practiceobject_02");
					break;
				case QuestTrainingSetModel.TrainingType.PassTap:
					abNames.Add("PracticeObject/PracticeObject_00/practiceobject_00");
					abNames.Add("PracticeObject/PracticeGuide/dotline");
					break;
				// Baseball lists every area and goal variant the name mapping knows, so any
				// baseball placeholder in a scene has its bundle in the batch.
				case QuestTrainingSetModel.TrainingType.BaseballPinball:
					//prefab
					abNames.Add("PracticeObject/Baseball/bb_area_1b0");
					abNames.Add("PracticeObject/Baseball/bb_area_1o0");
					abNames.Add("PracticeObject/Baseball/bb_area_2b0");
					abNames.Add("PracticeObject/Baseball/bb_area_2o0");
					abNames.Add("PracticeObject/Baseball/bb_area_3b0");
					abNames.Add("PracticeObject/Baseball/bb_area_3o0");
					abNames.Add("PracticeObject/Baseball/bb_area_4b0");
					abNames.Add("PracticeObject/Baseball/bb_goal_1b0");
					abNames.Add("PracticeObject/Baseball/bb_goal_1b1");
					abNames.Add("PracticeObject/Baseball/bb_goal_1b2");
					abNames.Add("PracticeObject/Baseball/bb_goal_1b3");
					abNames.Add("PracticeObject/Baseball/bb_goal_1o0");
					abNames.Add("PracticeObject/Baseball/bb_goal_1o1");
					abNames.Add("PracticeObject/Baseball/bb_goal_1o2");
					abNames.Add("PracticeObject/Baseball/bb_goal_1o3");
					abNames.Add("PracticeObject/Baseball/bb_goal_2b0");
					abNames.Add("PracticeObject/Baseball/bb_goal_2b1");
					abNames.Add("PracticeObject/Baseball/bb_goal_2b2");
					abNames.Add("PracticeObject/Baseball/bb_goal_2b3");
					abNames.Add("PracticeObject/Baseball/bb_goal_2o0");
					abNames.Add("PracticeObject/Baseball/bb_goal_2o1");
					abNames.Add("PracticeObject/Baseball/bb_goal_2o2");
					abNames.Add("PracticeObject/Baseball/bb_goal_2o3");
					abNames.Add("PracticeObject/Baseball/bb_goal_3b0");
					abNames.Add("PracticeObject/Baseball/bb_goal_3b1");
					abNames.Add("PracticeObject/Baseball/bb_goal_3b2");
					abNames.Add("PracticeObject/Baseball/bb_goal_3b3");
					abNames.Add("PracticeObject/Baseball/bb_goal_3o0");
					abNames.Add("PracticeObject/Baseball/bb_goal_3o1");
					abNames.Add("PracticeObject/Baseball/bb_goal_3o2");
					abNames.Add("PracticeObject/Baseball/bb_goal_3o3");
					abNames.Add("PracticeObject/Baseball/bb_goal_4b0");
					abNames.Add("PracticeObject/Baseball/bb_goal_4b1");
					abNames.Add("PracticeObject/Baseball/bb_goal_4b2");
					abNames.Add("PracticeObject/Baseball/bb_goal_4b3");
					break;
			}

			
			// Holds only the names the version table resolves; names without an entry are dropped
			// silently.
			List<BundleInfoModel.Param> paramList = new List<BundleInfoModel.Param>();

			// Because the common effects are always added first, the list holds at least three
			// names here.
			if(abNames.Count > 0)
			{
				for(int i=0; i<abNames.Count; i++)
				{
					// Each path is resolved against the VERSION entry of the bundle version info
					// to get the parameters the loader needs.
					BundleInfoModel.Param param = AssetBundleManager.I.GetBundleInfo(AssetBundleManager.VERSION_INFO_JSON.VERSION, abNames[i]);
					if(param != null)
					{
                        paramList.Add(param);
					}
				}

				// The resolved bundles are appended to the manager's load in one call; the
				// callback ignores the loaded pointers, so completion is not waited on or
				// reported.
				AssetBundleManager.I.LoadCollectAppend(
					paramList, 
					(BundlePointers ptrs)=>
						{
                            return;
						},
					false);
			}
		}
	}
}
