/*
 * Runs a player-training dialog. It shows a player's name, level, two currency counts, a current
 * radar chart and a maximum radar chart over six parameters, passive skills, and a 3D model that a
 * camera renders into a RawImage. Awake registers for user-model notifications, Open queues the
 * asset bundles and sounds, and Init builds the model and first display once playerTrainingData is
 * set. Each button opens a sub-window, previews changes while the player edits, and forwards the
 * submit to a public callback. The continuation of that callback replaces playerTrainingData,
 * redraws the dialog and starts a skippable effect coroutine. Close fades out, tears everything
 * down and destroys the dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Soccer.Common;
using Soccer.UI.Tutorial;
using Soccer.UIScene;
using UnityEngine;
using UnityEngine.UI;

namespace Soccer.UI.Dialog
{
	public class UI_PlayerTrainingDialog : UI_DialogAbstract, IModelEventLisitener<UserModel.Param>
	{
		/// <summary>
		/// Init, UpdateState and every button handler read detailData from this, so it must be set
		/// before Init. Each submit continuation replaces it with the data passed back, and later
		/// reads see that new object.
		/// </summary>
		public PlayerTrainingData playerTrainingData { get; set; }

		/// <summary>
		/// Holds the last value given to UpdateDiamond. UpdateState prints it without the clamp
		/// that UpdateDiamond applies.
		/// </summary>
		private int haveDiamond { get; set; }

		/// <summary>
		/// Stores the count and shows it clamped to 0..999999 with group separators. For example,
		/// 1234567 shows as 999,999 and -5 shows as 0. The null check lets the value be stored even
		/// when the text field is not assigned.
		/// </summary>
		public void UpdateDiamond(int diamond)
		{
			this.haveDiamond = diamond;
			if (null != this.mDiamondNum)
			{
				this.mDiamondNum.text = Mathf.Clamp(this.haveDiamond, 0, 999999).ToString("N0");
			}
		}

		private int haveSpirits { get; set; }

		/// <summary>
		/// Same as UpdateDiamond, but the upper clamp is 99999999.
		/// </summary>
		public void UpdateSpirits(int spirits)
		{
			this.haveSpirits = spirits;
			if (null != this.mSpiritsNum)
			{
				this.mSpiritsNum.text = Mathf.Clamp(this.haveSpirits, 0, 99999999).ToString("N0");
			}
		}

		/// <summary>
		/// A positive addVal previews the level after training, using rich text so only the number
		/// turns yellow. For example, level 12 with addVal 3 gives
		/// "Lv.&lt;color=yellow&gt;15&lt;/color&gt;". Zero or a negative value shows the plain
		/// stored level.
		/// </summary>
		private void UpdateLevelView(int addVal = 0)
		{
			if (addVal > 0)
			{
				this.mLevel.text = string.Format("Lv.<color=yellow>{0}</color>", this.playerTrainingData.detailData.player_level + addVal);
			}
			else
			{
				this.mLevel.text = string.Format("Lv.{0}", this.playerTrainingData.detailData.player_level);
			}
		}

		/// <summary>
		/// Clears the rarity stars and hides the model image until Init has data for them. The
		/// listener is added before Notify is called, so this dialog is already registered when
		/// that call runs and OnModelCacheNotify can fill in the currency texts.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
			this.rarity.SetRarity(0);
			this.model_Image.enabled = false;
			this.m_Team = UnityEngine.Object.FindObjectOfType<Team>();
			this.AddEventListener();
			UserModelCache.I.Notify(false);
		}

		/// <summary>
		/// Unregisters from UserModelCache so notifications stop reaching a destroyed dialog.
		/// </summary>
		protected void OnDestroy()
		{
			base.OnDestroy();
			this.RemoveEventListener();
		}

		/// <summary>
		/// LoadCollectInit starts a collection, the two Append calls add to it, and LoadCollectLoad
		/// loads it. The append calls must therefore stay between those two calls. The completion
		/// callback is empty, so nothing here waits for the load to finish.
		/// </summary>
		public override void Open()
		{
			AssetBundleManager.I.LoadCollectInit();
			this.AppendModelUIAssetBundle();
			this.AppendPlayerTrainingSounds();
			TutorialProgress.FirstStamenTraining();
			AssetBundleManager.I.LoadCollectLoad(delegate(BundlePointers ptrs)
			{
			});
		}

		/// <summary>
		/// Each manager is filled only when its IsValid check passes. Every model and effect type
		/// listed here is one that the effect coroutines below later request by type.
		/// </summary>
		public void AppendModelUIAssetBundle()
		{
			if (ModelUIManager.IsValid())
			{
				List<ModelUIManager.ModelUIDataFromAssetBundle> list = new List<ModelUIManager.ModelUIDataFromAssetBundle>();
				list.Add(new ModelUIManager.ModelUIDataFromAssetBundle(ModelUIManager.ModelType.SbLevelUp, 1, 0, 1));
				list.Add(new ModelUIManager.ModelUIDataFromAssetBundle(ModelUIManager.ModelType.SbLevelMax, 1, 0, 1));
				list.Add(new ModelUIManager.ModelUIDataFromAssetBundle(ModelUIManager.ModelType.SbSkillGet, 1, 0, 1));
				list.Add(new ModelUIManager.ModelUIDataFromAssetBundle(ModelUIManager.ModelType.SbSkillUp, 1, 0, 1));
				list.Add(new ModelUIManager.ModelUIDataFromAssetBundle(ModelUIManager.ModelType.GenkaiF, 1, 0, 1));
				list.Add(new ModelUIManager.ModelUIDataFromAssetBundle(ModelUIManager.ModelType.Skill_Kakusei, 1, 0, 1));
				ModelUIManager.I.AddAssetBundlesLoadCollectAppend(list);
			}
			if (EffectUIManager.IsValid())
			{
				List<EffectUIManager.EffectUIDataFromAssetBundle> effectList = new List<EffectUIManager.EffectUIDataFromAssetBundle>();
				effectList.Add(new EffectUIManager.EffectUIDataFromAssetBundle(EffectUIManager.EffectType.SbLevelF, 1, 0, 1));
				effectList.Add(new EffectUIManager.EffectUIDataFromAssetBundle(EffectUIManager.EffectType.SbLevelB, 1, 0, 1));
				effectList.Add(new EffectUIManager.EffectUIDataFromAssetBundle(EffectUIManager.EffectType.SbSkill, 1, 0, 1));
				effectList.Add(new EffectUIManager.EffectUIDataFromAssetBundle(EffectUIManager.EffectType.GenkaiF, 1, 0, 1));
				effectList.Add(new EffectUIManager.EffectUIDataFromAssetBundle(EffectUIManager.EffectType.SkillRelease, 1, 0, 1));
				EffectUIManager.I.AddAssetBundlesLoadCollectAppend(effectList);
			}
		}

		public void AppendPlayerTrainingSounds()
		{
			// Adds the bundle's training jingles to the sound collection, so they belong to the
			// same load that Open starts.
			SoundUtil.I.AddCollectSoundAppends(AssetBundleManager.PlayerTrainingJingles(), null);
		}

		/// <summary>
		/// All teardown runs inside the fade-out callback, so the screen is already faded when
		/// objects disappear. The owner is notified first. The camera is then detached and the
		/// character loader closed, the level-up effect destroyed, model UI objects released, the
		/// dialog destroyed, and the screen faded back in. Because every step null-checks its
		/// field, Close also works before Init has built the loader.
		/// </summary>
		public override void Close()
		{
			UIManager.I.UIFade.Out(delegate
			{
				if (null != this.onCloseTrainingDialog)
				{
					this.onCloseTrainingDialog();
				}
				if (null != this.mLoadChr)
				{
					RegistLoadChr registLoadChr = this.mLoadChr.GetComponent<RegistLoadChr>();
					if (null != registLoadChr)
					{
						if (null != this.mDispChr)
						{
							// Init pointed this camera at model_Image's render texture. Clearing
							// targetTexture unhooks the camera before the loader is closed.
							Camera mCamera = this.mDispChr.M_Camera;
							if (null != mCamera)
							{
								mCamera.targetTexture = null;
							}
						}
						registLoadChr.Close();
					}
				}
				if (null != this.m_effect)
				{
					UnityEngine.Object.Destroy(this.m_effect);
				}
				ModelUIManager.I.ReleaseObjectAll();
				// Uses Unity's overloaded comparison, so a dialog that was already destroyed
				// before the fade finished is not destroyed a second time.
				if (null != this)
				{
					UnityEngine.Object.Destroy(base.gameObject);
				}
				UIManager.I.UIFade.In(null);
			}, 0.12f, 0f);
		}

		/// <summary>
		/// Redraws every static part of the dialog from playerTrainingData: name, plain level,
		/// currencies, both star rows, passive skills with no preview, the action-skill name scroll
		/// and both radar charts. It does not touch paramManager or the 3D model.
		/// </summary>
		public void UpdateState()
		{
			PlayerDetailData detailData = this.playerTrainingData.detailData;
			this.mTextPlayerName.text = detailData.player_name;
			this.mLevel.text = string.Format("Lv.{0}", detailData.player_level);
			this.mDiamondNum.text = this.haveDiamond.ToString("N0");
			this.mSpiritsNum.text = this.haveSpirits.ToString("N0");
			this.UpdateLimitOverButtonStar();
			this.UpdateEquipBreakButtonStar();
			this.UpdatePassiveSkillView(null, true);
			this.mActionSkillScroll.SetScrollTexts(detailData.action_skill_names, 0.3f);
			this.SetUpParameterChart();
		}

		/// <summary>
		/// Precondition: playerTrainingData must be set, and a UI_Header must exist in the scene,
		/// because its OnItemButton is bound here. positionType is 1-based, so position 1 selects
		/// image 0. The step order builds the UI first. It then creates a loader object with a
		/// display child and links them. Next it points the display camera at the RawImage's
		/// texture, loads the player's model through SetInfo, and finally parents a hidden copy of
		/// the level-up effect under the display.
		/// </summary>
		public void Init()
		{
			this.UpdateState();
			PlayerDetailData detailData = this.playerTrainingData.detailData;
			this.paramManager.Init(detailData.player_base_param_list, this.playerTrainingData.skillUpCountActionSkill);
			UI_Header header = UnityEngine.Object.FindObjectOfType<UI_Header>();
			this.onItemButton = new Action(header.OnItemButton);
            this.posSelector.SetImage(detailData.positionType - 1);
			this.rarity.SetRarity(detailData.rarity);
			this.model_Image.enabled = true;
			this.mLoadChr = new GameObject("CharacterLoader");
			this.mLoadChr.AddComponent<RegistLoadChr>().SetSingleModelSystem();
			GameObject dispChrObj = new GameObject("CharacterDisp");
			dispChrObj.transform.SetParent(this.mLoadChr.transform);
			// Places the display object far above the origin, at y = 200.
			dispChrObj.transform.position = new Vector3(0f, 200f, 0f);
			this.mDispChr = dispChrObj.AddComponent<RegistDispChr>();
			this.mLoadChr.GetComponent<RegistLoadChr>().AddDispChr(this.mDispChr);
			this.model_Image.enabled = true;
			// Releases the GPU resource of the camera's current target before the camera is
			// switched to the RawImage texture.
			this.mDispChr.M_Camera.targetTexture.Release();
			this.mDispChr.M_Camera.fieldOfView = 29.6f;
			this.mDispChr.M_Camera.gameObject.transform.localPosition = new Vector3(0f, 0.9f, -5.5f);
			// The cast requires model_Image's texture to be a RenderTexture. Any other texture
			// type throws here.
			this.mDispChr.M_Camera.targetTexture = (RenderTexture)this.model_Image.texture;
			this.mLoadChr.GetComponent<RegistLoadChr>().SetInfo(0, detailData.person);
			GameObject effect = UnityEngine.Object.Instantiate<GameObject>(this.m_levelup_effect_prefab);
			// Moves the effect and its children to layer 11 before it is shown.
			TransformTool.SetLayerNo(effect.transform, 11);
			if (null != this.mDispChr)
			{
				effect.transform.SetParent(this.mDispChr.gameObject.transform);
			}
			effect.transform.localPosition = Vector3.zero;
			this.m_effect = effect;
			// The effect stays inactive until ShowParamUpEffect turns it on.
			this.m_effect.SetActive(false);
		}

		/// <summary>
		/// Fills the current chart for indices 0..5, then sets each axis of the max chart to
		/// (number of training steps + 1) / 20. The current chart uses (steps done + 1) / 20 on the
		/// same scale. For example, with 9 offense steps and 4 done, the current axis is 0.25 and
		/// the max axis is 0.5. Both the value lists and player_base_param_list need at least six
		/// entries.
		/// </summary>
		private void SetUpParameterChart()
		{
			PlayerDetailData detailData = this.playerTrainingData.detailData;
			int paramIdx = 0;
			int restCount = 6;
			while (0 < restCount)
			{
				this.UpdateStatusView(paramIdx, detailData.player_base_param_list[paramIdx], 0);
				paramIdx++;
				restCount--;
			}
			this.m_MaxParamChart.valueList[0] = (this.playerTrainingData.offenseTrainingCostList.Count + 1) / 20f;
			this.m_MaxParamChart.valueList[1] = (this.playerTrainingData.defenseTrainingCostList.Count + 1) / 20f;
			this.m_MaxParamChart.valueList[2] = (this.playerTrainingData.techniqueTrainingCostList.Count + 1) / 20f;
			this.m_MaxParamChart.valueList[3] = (this.playerTrainingData.speedTrainingCostList.Count + 1) / 20f;
			this.m_MaxParamChart.valueList[4] = (this.playerTrainingData.powerTrainingCostList.Count + 1) / 20f;
			this.m_MaxParamChart.valueList[5] = (this.playerTrainingData.staminaTrainingCostList.Count + 1) / 20f;
			this.m_MaxParamChart.Refresh();
		}

		/// <summary>
		/// Turns on the first limitBreakCount toggles and turns off the rest. For example, a count
		/// of 2 with 4 icons gives on, on, off, off.
		/// </summary>
		private void UpdateLimitOverButtonStar()
		{
			int i = 0;
			int count = this.mButtonLimitOverIconList.Length;
			while (i < count)
			{
				this.mButtonLimitOverIconList[i].isOn = (i < this.playerTrainingData.limitBreakCount);
				i++;
			}
		}

		/// <summary>
		/// Hides the whole button when there are no equip-break steps. Icons beyond the step count
		/// are hidden, and visible icons light up for the steps already done. For example, 3 steps,
		/// a count of 1 and 5 icons give on, off, off, hidden, hidden.
		/// </summary>
		private void UpdateEquipBreakButtonStar()
		{
			this.mEquipBreakBtn.SetActive(0 < this.playerTrainingData.equipBreakCostList.Count);
			int i = 0;
			int count = this.mButtonEquipBreakIconList.Length;
			while (i < count)
			{
				if (i < this.playerTrainingData.equipBreakCostList.Count)
				{
					this.mButtonEquipBreakIconList[i].gameObject.SetActive(true);
					this.mButtonEquipBreakIconList[i].isOn = (i < this.playerTrainingData.equipBreakCount);
				}
				else
				{
					this.mButtonEquipBreakIconList[i].gameObject.SetActive(false);
				}
				i++;
			}
		}

		private void InitGaugeView(string param_name, UI_TrainingParamController ctrl, List<PlayerTrainingData.TrainingCost> cost_data_list, int now_value, int max_value)
		{
			// Builds one flag per cost step, in the same order as cost_data_list, marking the
			// steps whose gauge type is SKILL.
			List<bool> list = new List<bool>();
			foreach (PlayerTrainingData.TrainingCost trainingCost in cost_data_list)
			{
				list.Add(trainingCost.type == PlayerTrainingData.TRAINING_GAUGE_TYPE.SKILL);
			}
			ctrl.Init(param_name, now_value, max_value, list);
		}

		/// <summary>
		/// The three callbacks are stored on the shared training window before Init and ShowWindow
		/// run, replacing the ones from the last button pressed. targetId 6 is the action skill and
		/// passes action_skill_level. Indices 0..5 pass the matching entry of
		/// player_base_param_list instead.
		/// </summary>
		private void ShowTrainingWindow(int targetId, List<PlayerTrainingData.TrainingCost> cost_data, int skill_up_count, Action<bool, int, int, Dictionary<int, string>> change_gauge_callback, Action<bool, int> submit_callback, Action cancel_callback)
		{
			this.mTrainingWindow.onSubmitTraining = submit_callback;
			this.mTrainingWindow.onChangeGauge = change_gauge_callback;
			this.mTrainingWindow.onCancelTraining = cancel_callback;
			if (6 == targetId)
			{
				this.mTrainingWindow.Init(cost_data, skill_up_count, targetId, this.playerTrainingData.detailData.action_skill_level, this);
			}
			else
			{
				this.mTrainingWindow.Init(cost_data, skill_up_count, targetId, this.playerTrainingData.detailData.player_base_param_list[targetId], this);
			}
			this.mTrainingWindow.ShowWindow(true);
			// The tutorial step runs after the window is shown.
			TutorialProgress.FirstStamenTrainingWindow();
		}

		/// <summary>
		/// Only indices 0..5 change m_ParamChart. Each index picks its own stored skill-up counter
		/// and sets its axis to (count + 1) / 20. For example, a speed count of 3 sets axis 3 to
		/// 0.2. An index of 6 or more leaves the chart unchanged.
		/// </summary>
		private void UpdateStatusView(int idx, int value, int next_value)
		{
			if (idx < 6)
			{
				int skillUpCount = 1;
				switch (idx)
				{
				case 0:
					skillUpCount = this.playerTrainingData.skillUpCountOffense;
					break;
				case 1:
					skillUpCount = this.playerTrainingData.skillUpCountDefense;
					break;
				case 2:
					skillUpCount = this.playerTrainingData.skillUpCountTechnique;
					break;
				case 3:
					skillUpCount = this.playerTrainingData.skillUpCountSpeed;
					break;
				case 4:
					skillUpCount = this.playerTrainingData.skillUpCountPower;
					break;
				case 5:
					skillUpCount = this.playerTrainingData.skillUpCountStamina;
					break;
				}
				this.m_ParamChart.valueList[idx] = (skillUpCount + 1f) / 20f;
				this.m_ParamChart.Refresh();
			}
		}

		/// <summary>
		/// Passes the passive names and the six cost lists to the passive manager, in the same
		/// order as chart indices 0..5, and returns the manager's result. A non-null dictionary is
		/// applied afterwards as a preview of skills the current gauge would unlock. The submit
		/// handlers call this with isWrite false just before sending, and with true after the new
		/// data arrives. A result of 0 or more from that second call is taken as the slot of a
		/// newly gained skill.
		/// </summary>
		private int UpdatePassiveSkillView(Dictionary<int, string> new_skill_name_dict, bool isWrite = true)
		{
			UI_PassiveSkillManager passiveManager = this.m_PassiveManager;
			List<string> passive_skill_name_list = this.playerTrainingData.detailData.passive_skill_name_list;
			List<List<PlayerTrainingData.TrainingCost>> trainingCostList = new List<List<PlayerTrainingData.TrainingCost>>
			{
				this.playerTrainingData.offenseTrainingCostList,
				this.playerTrainingData.defenseTrainingCostList,
				this.playerTrainingData.techniqueTrainingCostList,
				this.playerTrainingData.speedTrainingCostList,
				this.playerTrainingData.powerTrainingCostList,
				this.playerTrainingData.staminaTrainingCostList
			};
			int result = passiveManager.InitPassiveSkills(passive_skill_name_list, trainingCostList, isWrite);
			if (null != new_skill_name_dict)
			{
				this.m_PassiveManager.UpdatePassiveSkills(new_skill_name_dict);
			}
			return result;
		}

		public void OnButtonBack()
		{
			this.Close();
		}

		/// <summary>
		/// onItemButton is bound only in Init, so before Init this button does nothing.
		/// </summary>
		public void OnButtonItem()
		{
			if (null != this.onItemButton)
			{
				this.onItemButton();
			}
		}

		/// <summary>
		/// Sets up the limit-over window for up to 4 steps, wires its callbacks, previews the next
		/// step's stat gains on paramManager and shows the window. A submit forwards the card id,
		/// crystal id and amount to onSubmitLimitOver. The window closes and the dialog refreshes
		/// only when that callback's continuation receives new data.
		/// </summary>
		public void OnButtonLimitBreak()
		{
			this.mLimitOverWindow.Init(this.playerTrainingData.limitOverCostList, this.playerTrainingData.limitBreakCount, 4);
			this.mLimitOverWindow.onSubmitLimitOver = delegate(int crystal_id, int need_num)
			{
				if (null != this.onSubmitLimitOver)
				{
					// The continuation swaps in the new data and then redraws the six chart axes,
					// the parameter panel and the stars before starting the effect, so the effect
					// plays over already-updated values.
					this.onSubmitLimitOver(this.playerTrainingData.detailData.userCardId, crystal_id, need_num, delegate(PlayerTrainingData ptd)
					{
						this.mLimitOverWindow.ShowWindow(false);
						this.playerTrainingData = ptd;
						PlayerDetailData detailData = this.playerTrainingData.detailData;
						int i = 0;
						int j = 6;
						while (i < j)
						{
							this.UpdateStatusView(i, detailData.player_base_param_list[i], 0);
							i++;
						}
						this.paramManager.Init(detailData.player_base_param_list, this.playerTrainingData.skillUpCountActionSkill);
						this.UpdateLimitOverButtonStar();
						base.StartCoroutine(this.ShowLimitOverEffect());
					});
				}
			};
			// Cancel removes the preview added below and redraws the chart from the unchanged
			// data.
			this.mLimitOverWindow.onCancelLimitOver = delegate
			{
				this.paramManager.ResetParam();
				PlayerDetailData detailData = this.playerTrainingData.detailData;
				int i = 0;
				int j = 6;
				while (i < j)
				{
					this.UpdateStatusView(i, detailData.player_base_param_list[i], 0);
					i++;
				}
			};
			// Adds a preview only while another step remains. For example, with limitBreakCount 1
			// and 4 steps, the gains of step 1 are previewed. Once the count reaches the list
			// length, nothing is added.
			if (this.playerTrainingData.limitBreakCount < this.playerTrainingData.limitOverCostList.Count)
			{
				this.paramManager.AddParamAll(this.playerTrainingData.limitOverCostList[this.playerTrainingData.limitBreakCount].increaseValueList);
			}
			this.mLimitOverWindow.ShowWindow(true);
		}

		/// <summary>
		/// Reuses the limit-over window type, so its callbacks keep the LimitOver names while a
		/// submit goes to onSubmitEquipBreak. The step count doubles as the maximum. A success
		/// redraws only the equip-break stars before the effect, not the charts.
		/// </summary>
		public void OnButtonEquipBreak()
		{
			this.mEquipBreakWindow.Init(this.playerTrainingData.equipBreakCostList, this.playerTrainingData.equipBreakCount, this.playerTrainingData.equipBreakCostList.Count);
			this.mEquipBreakWindow.onSubmitLimitOver = delegate(int crystal_id, int need_num)
			{
				if (null != this.onSubmitEquipBreak)
				{
					this.onSubmitEquipBreak(this.playerTrainingData.detailData.userCardId, crystal_id, need_num, delegate(PlayerTrainingData ptd)
					{
						this.mEquipBreakWindow.ShowWindow(false);
						this.playerTrainingData = ptd;
						this.UpdateEquipBreakButtonStar();
						base.StartCoroutine(this.ShowEquipBreakEffect());
					});
				}
			};
			// Cancel resets paramManager and redraws the six chart axes from the current data.
			this.mEquipBreakWindow.onCancelLimitOver = delegate
			{
				this.paramManager.ResetParam();
				PlayerDetailData detailData = this.playerTrainingData.detailData;
				int i = 0;
				int j = 6;
				while (i < j)
				{
					this.UpdateStatusView(i, detailData.player_base_param_list[i], 0);
					i++;
				}
			};
			this.mEquipBreakWindow.ShowWindow(true);
		}

		/// <summary>
		/// Opens the shared training window for the action skill (target 6). Each gauge change
		/// flashes the effect on a level-up and adds the value to the MAX slot of paramManager.
		/// There is no passive-skill preview on this path, and the level stays plain after submit.
		/// </summary>
		public void OnButtonActionSkill()
		{
			this.ShowTrainingWindow(6, this.playerTrainingData.actionSkillTrainingCostList, this.playerTrainingData.skillUpCountActionSkill, delegate(bool isUp, int val, int lev, Dictionary<int, string> new_skill_name_list)
			{
				if (isUp)
				{
					this.ShowParamUpEffect();
				}
				this.paramManager.AddParam(PlayerDetailData.PARAM_IDX.MAX, val);
			}, delegate(bool is_diamond, int toLevel)
			{
				if (null != this.onSubmitTraining)
				{
					this.onSubmitTraining(is_diamond, this.playerTrainingData.detailData.userCardId, PlayerTrainingData.PARAMETER_TYPE.SKILL, toLevel, delegate(PlayerTrainingData resultData)
					{
						this.playerTrainingData = resultData;
						this.mTrainingWindow.ShowWindow(false);
						this.UpdateLevelView(0);
						// Index 6 is outside the chart range of UpdateStatusView, so this call
						// leaves the radar chart as it is.
						this.UpdateStatusView(6, this.playerTrainingData.skillUpCountActionSkill, 0);
						// The effect plays only if the server reached the requested level. For
						// example, a request for 5 that returns 5 plays it, while a return of 4
						// does not.
						if (toLevel == this.playerTrainingData.skillUpCountActionSkill)
						{
							base.StartCoroutine(this.ShowSkillLevelUpEffect());
						}
						PlayerDetailData detailData = this.playerTrainingData.detailData;
						this.paramManager.Init(detailData.player_base_param_list, this.playerTrainingData.skillUpCountActionSkill);
					});
				}
			}, delegate
			{
				this.UpdateStatusView(6, this.playerTrainingData.skillUpCountActionSkill, 0);
				this.UpdatePassiveSkillView(null, true);
				this.UpdateLevelView(0);
				this.paramManager.ResetParam();
			});
		}

		/// <summary>
		/// Template for the six parameter buttons, each of which differs only in its index,
		/// counter, cost list and parameter type. A gauge change previews the effect, the target
		/// level, passive unlocks and the stat gain. Submit sends the request, and its continuation
		/// redraws from the new data and then picks one effect. idx is captured by all three
		/// lambdas, so it must match both the chart index and the PARAM_IDX used.
		/// </summary>
		public void OnButtonTrainingOffense()
		{
			int idx = 0;
			this.ShowTrainingWindow(idx, this.playerTrainingData.offenseTrainingCostList, this.playerTrainingData.skillUpCountOffense, delegate(bool isUp, int val, int lev, Dictionary<int, string> new_skill_name_list)
			{
				if (isUp)
				{
					this.ShowParamUpEffect();
				}
				this.UpdateLevelView(lev);
				this.UpdatePassiveSkillView(new_skill_name_list, true);
				this.paramManager.AddParam(PlayerDetailData.PARAM_IDX.OFFENSE, val);
			}, delegate(bool is_diamond, int toLevel)
			{
				// Rewrites the passive view with isWrite false before the request leaves. The
				// continuation then compares against a fresh isWrite true call.
				this.UpdatePassiveSkillView(null, false);
				if (null != this.onSubmitTraining)
				{
					this.onSubmitTraining(is_diamond, this.playerTrainingData.detailData.userCardId, PlayerTrainingData.PARAMETER_TYPE.OFFENSE, toLevel, delegate(PlayerTrainingData resultData)
					{
						this.playerTrainingData = resultData;
						this.mTrainingWindow.ShowWindow(false);
						this.UpdateLevelView(0);
						PlayerDetailData detailData = this.playerTrainingData.detailData;
						this.UpdateStatusView(idx, detailData.player_base_param_list[idx], 0);
						this.paramManager.Init(detailData.player_base_param_list, this.playerTrainingData.skillUpCountActionSkill);
						int gotSkillSlot = this.UpdatePassiveSkillView(null, true);
						// Effects play only when the requested level was reached. A new skill slot
						// wins first, then reaching the last step, then the plain level-up. For
						// example, with 9 steps, a toLevel of 9 returned as 9 and no new slot
						// gives ShowLevelUpMaxEffect, while a slot of 2 gives
						// ShowSkillGetEffect(2) instead.
						if (toLevel == this.playerTrainingData.skillUpCountOffense)
						{
							if (0 <= gotSkillSlot)
							{
								base.StartCoroutine(this.ShowSkillGetEffect(gotSkillSlot));
							}
							else if (this.playerTrainingData.skillUpCountOffense == this.playerTrainingData.offenseTrainingCostList.Count)
							{
								base.StartCoroutine(this.ShowLevelUpMaxEffect());
							}
							else
							{
								base.StartCoroutine(this.ShowLevelUpEffect());
							}
						}
					});
				}
			}, delegate
			{
				PlayerDetailData detailData = this.playerTrainingData.detailData;
				this.UpdateStatusView(idx, detailData.player_base_param_list[idx], 0);
				this.UpdatePassiveSkillView(null, true);
				this.UpdateLevelView(0);
				this.paramManager.ResetParam();
			});
		}

		/// <summary>
		/// Same flow as the offense button, using index 1 and the defense counter and list.
		/// </summary>
		public void OnButtonTrainingDefense()
		{
			int idx = 1;
			this.ShowTrainingWindow(idx, this.playerTrainingData.defenseTrainingCostList, this.playerTrainingData.skillUpCountDefense, delegate(bool isUp, int val, int lev, Dictionary<int, string> new_skill_name_list)
			{
				if (isUp)
				{
					this.ShowParamUpEffect();
				}
				this.UpdateLevelView(lev);
				this.UpdatePassiveSkillView(new_skill_name_list, true);
				this.paramManager.AddParam(PlayerDetailData.PARAM_IDX.DEFENSE, val);
			}, delegate(bool is_diamond, int toLevel)
			{
				this.UpdatePassiveSkillView(null, false);
				if (null != this.onSubmitTraining)
				{
					this.onSubmitTraining(is_diamond, this.playerTrainingData.detailData.userCardId, PlayerTrainingData.PARAMETER_TYPE.DEFENSE, toLevel, delegate(PlayerTrainingData resultData)
					{
						this.playerTrainingData = resultData;
						this.mTrainingWindow.ShowWindow(false);
						this.UpdateLevelView(0);
						PlayerDetailData detailData = this.playerTrainingData.detailData;
						this.UpdateStatusView(idx, detailData.player_base_param_list[idx], 0);
						this.paramManager.Init(detailData.player_base_param_list, this.playerTrainingData.skillUpCountActionSkill);
						int gotSkillSlot = this.UpdatePassiveSkillView(null, true);
						if (toLevel == this.playerTrainingData.skillUpCountDefense)
						{
							if (0 <= gotSkillSlot)
							{
								base.StartCoroutine(this.ShowSkillGetEffect(gotSkillSlot));
							}
							else if (this.playerTrainingData.skillUpCountDefense == this.playerTrainingData.defenseTrainingCostList.Count)
							{
								base.StartCoroutine(this.ShowLevelUpMaxEffect());
							}
							else
							{
								base.StartCoroutine(this.ShowLevelUpEffect());
							}
						}
					});
				}
			}, delegate
			{
				PlayerDetailData detailData = this.playerTrainingData.detailData;
				this.UpdateStatusView(idx, detailData.player_base_param_list[idx], 0);
				this.UpdatePassiveSkillView(null, true);
				this.UpdateLevelView(0);
				this.paramManager.ResetParam();
			});
		}

		/// <summary>
		/// Same flow as the offense button, using index 2 and the technique counter and list.
		/// </summary>
		public void OnButtonTrainingTechnique()
		{
			int idx = 2;
			this.ShowTrainingWindow(idx, this.playerTrainingData.techniqueTrainingCostList, this.playerTrainingData.skillUpCountTechnique, delegate(bool isUp, int val, int lev, Dictionary<int, string> new_skill_name_list)
			{
				if (isUp)
				{
					this.ShowParamUpEffect();
				}
				this.UpdateLevelView(lev);
				this.UpdatePassiveSkillView(new_skill_name_list, true);
				this.paramManager.AddParam(PlayerDetailData.PARAM_IDX.TECHNIQUE, val);
			}, delegate(bool is_diamond, int toLevel)
			{
				this.UpdatePassiveSkillView(null, false);
				if (null != this.onSubmitTraining)
				{
					this.onSubmitTraining(is_diamond, this.playerTrainingData.detailData.userCardId, PlayerTrainingData.PARAMETER_TYPE.TECHNIQUE, toLevel, delegate(PlayerTrainingData resultData)
					{
						this.playerTrainingData = resultData;
						this.mTrainingWindow.ShowWindow(false);
						this.UpdateLevelView(0);
						PlayerDetailData detailData = this.playerTrainingData.detailData;
						this.UpdateStatusView(idx, detailData.player_base_param_list[idx], 0);
						this.paramManager.Init(detailData.player_base_param_list, this.playerTrainingData.skillUpCountActionSkill);
						int gotSkillSlot = this.UpdatePassiveSkillView(null, true);
						if (toLevel == this.playerTrainingData.skillUpCountTechnique)
						{
							if (0 <= gotSkillSlot)
							{
								base.StartCoroutine(this.ShowSkillGetEffect(gotSkillSlot));
							}
							else if (this.playerTrainingData.skillUpCountTechnique == this.playerTrainingData.techniqueTrainingCostList.Count)
							{
								base.StartCoroutine(this.ShowLevelUpMaxEffect());
							}
							else
							{
								base.StartCoroutine(this.ShowLevelUpEffect());
							}
						}
					});
				}
			}, delegate
			{
				PlayerDetailData detailData = this.playerTrainingData.detailData;
				this.UpdateStatusView(idx, detailData.player_base_param_list[idx], 0);
				this.UpdatePassiveSkillView(null, true);
				this.UpdateLevelView(0);
				this.paramManager.ResetParam();
			});
		}

		/// <summary>
		/// Same flow as the offense button, using index 4 and the power counter and list. Power is
		/// index 4 even though its handler comes before speed in this file.
		/// </summary>
		public void OnButtonTrainingPower()
		{
			int idx = 4;
			this.ShowTrainingWindow(idx, this.playerTrainingData.powerTrainingCostList, this.playerTrainingData.skillUpCountPower, delegate(bool isUp, int val, int lev, Dictionary<int, string> new_skill_name_list)
			{
				if (isUp)
				{
					this.ShowParamUpEffect();
				}
				this.UpdateLevelView(lev);
				this.UpdatePassiveSkillView(new_skill_name_list, true);
				this.paramManager.AddParam(PlayerDetailData.PARAM_IDX.POWER, val);
			}, delegate(bool is_diamond, int toLevel)
			{
				this.UpdatePassiveSkillView(null, false);
				if (null != this.onSubmitTraining)
				{
					this.onSubmitTraining(is_diamond, this.playerTrainingData.detailData.userCardId, PlayerTrainingData.PARAMETER_TYPE.POWER, toLevel, delegate(PlayerTrainingData resultData)
					{
						this.playerTrainingData = resultData;
						this.mTrainingWindow.ShowWindow(false);
						this.UpdateLevelView(0);
						PlayerDetailData detailData = this.playerTrainingData.detailData;
						this.UpdateStatusView(idx, detailData.player_base_param_list[idx], 0);
						this.paramManager.Init(detailData.player_base_param_list, this.playerTrainingData.skillUpCountActionSkill);
						int gotSkillSlot = this.UpdatePassiveSkillView(null, true);
						if (toLevel == this.playerTrainingData.skillUpCountPower)
						{
							if (0 <= gotSkillSlot)
							{
								base.StartCoroutine(this.ShowSkillGetEffect(gotSkillSlot));
							}
							else if (this.playerTrainingData.skillUpCountPower == this.playerTrainingData.powerTrainingCostList.Count)
							{
								base.StartCoroutine(this.ShowLevelUpMaxEffect());
							}
							else
							{
								base.StartCoroutine(this.ShowLevelUpEffect());
							}
						}
					});
				}
			}, delegate
			{
				PlayerDetailData detailData = this.playerTrainingData.detailData;
				this.UpdateStatusView(idx, detailData.player_base_param_list[idx], 0);
				this.UpdatePassiveSkillView(null, true);
				this.UpdateLevelView(0);
				this.paramManager.ResetParam();
			});
		}

		/// <summary>
		/// Same flow as the offense button, using index 3 and the speed counter and list.
		/// </summary>
		public void OnButtonTrainingSpeed()
		{
			int idx = 3;
			this.ShowTrainingWindow(idx, this.playerTrainingData.speedTrainingCostList, this.playerTrainingData.skillUpCountSpeed, delegate(bool isUp, int val, int lev, Dictionary<int, string> new_skill_name_list)
			{
				if (isUp)
				{
					this.ShowParamUpEffect();
				}
				this.UpdateLevelView(lev);
				this.UpdatePassiveSkillView(new_skill_name_list, true);
				this.paramManager.AddParam(PlayerDetailData.PARAM_IDX.SPEED, val);
			}, delegate(bool is_diamond, int toLevel)
			{
				this.UpdatePassiveSkillView(null, false);
				if (null != this.onSubmitTraining)
				{
					this.onSubmitTraining(is_diamond, this.playerTrainingData.detailData.userCardId, PlayerTrainingData.PARAMETER_TYPE.SPEED, toLevel, delegate(PlayerTrainingData resultData)
					{
						this.playerTrainingData = resultData;
						this.mTrainingWindow.ShowWindow(false);
						this.UpdateLevelView(0);
						PlayerDetailData detailData = this.playerTrainingData.detailData;
						this.UpdateStatusView(idx, detailData.player_base_param_list[idx], 0);
						this.paramManager.Init(detailData.player_base_param_list, this.playerTrainingData.skillUpCountActionSkill);
						int gotSkillSlot = this.UpdatePassiveSkillView(null, true);
						if (toLevel == this.playerTrainingData.skillUpCountSpeed)
						{
							if (0 <= gotSkillSlot)
							{
								base.StartCoroutine(this.ShowSkillGetEffect(gotSkillSlot));
							}
							else if (this.playerTrainingData.skillUpCountSpeed == this.playerTrainingData.speedTrainingCostList.Count)
							{
								base.StartCoroutine(this.ShowLevelUpMaxEffect());
							}
							else
							{
								base.StartCoroutine(this.ShowLevelUpEffect());
							}
						}
					});
				}
			}, delegate
			{
				PlayerDetailData detailData = this.playerTrainingData.detailData;
				this.UpdateStatusView(idx, detailData.player_base_param_list[idx], 0);
				this.UpdatePassiveSkillView(null, true);
				this.UpdateLevelView(0);
				this.paramManager.ResetParam();
			});
		}

		/// <summary>
		/// Same flow as the offense button, using index 5 and the stamina counter and list.
		/// </summary>
		public void OnButtonTrainingStamina()
		{
			int idx = 5;
			this.ShowTrainingWindow(idx, this.playerTrainingData.staminaTrainingCostList, this.playerTrainingData.skillUpCountStamina, delegate(bool isUp, int val, int lev, Dictionary<int, string> new_skill_name_list)
			{
				if (isUp)
				{
					this.ShowParamUpEffect();
				}
				this.UpdateLevelView(lev);
				this.UpdatePassiveSkillView(new_skill_name_list, true);
				this.paramManager.AddParam(PlayerDetailData.PARAM_IDX.STAMINA, val);
			}, delegate(bool is_diamond, int toLevel)
			{
				this.UpdatePassiveSkillView(null, false);
				if (null != this.onSubmitTraining)
				{
					this.onSubmitTraining(is_diamond, this.playerTrainingData.detailData.userCardId, PlayerTrainingData.PARAMETER_TYPE.STAMINA, toLevel, delegate(PlayerTrainingData resultData)
					{
						this.playerTrainingData = resultData;
						this.mTrainingWindow.ShowWindow(false);
						this.UpdateLevelView(0);
						PlayerDetailData detailData = this.playerTrainingData.detailData;
						this.UpdateStatusView(idx, detailData.player_base_param_list[idx], 0);
						this.paramManager.Init(detailData.player_base_param_list, this.playerTrainingData.skillUpCountActionSkill);
						int gotSkillSlot = this.UpdatePassiveSkillView(null, true);
						if (toLevel == this.playerTrainingData.skillUpCountStamina)
						{
							if (0 <= gotSkillSlot)
							{
								base.StartCoroutine(this.ShowSkillGetEffect(gotSkillSlot));
							}
							else if (this.playerTrainingData.skillUpCountStamina == this.playerTrainingData.staminaTrainingCostList.Count)
							{
								base.StartCoroutine(this.ShowLevelUpMaxEffect());
							}
							else
							{
								base.StartCoroutine(this.ShowLevelUpEffect());
							}
						}
					});
				}
			}, delegate
			{
				PlayerDetailData detailData = this.playerTrainingData.detailData;
				this.UpdateStatusView(idx, detailData.player_base_param_list[idx], 0);
				this.UpdatePassiveSkillView(null, true);
				this.UpdateLevelView(0);
				this.paramManager.ResetParam();
			});
		}

		/// <summary>
		/// Returns the current base value plus the increaseValue of every step not yet trained. For
		/// example, base 50 with increases [2, 3, 4] and 1 step done gives 50 + 3 + 4 = 57. An
		/// index outside 0..5 returns 0. When every step is done, the loop adds nothing and the
		/// base value comes back.
		/// </summary>
		private int GetMaxParameter(int idx, PlayerTrainingData ptd)
		{
			PlayerDetailData detailData = ptd.detailData;
			int maxValue = detailData.player_base_param_list[idx];
			int skillUpCount;
			List<PlayerTrainingData.TrainingCost> list;
			switch ((PlayerDetailData.PARAM_IDX)idx)
			{
			case PlayerDetailData.PARAM_IDX.OFFENSE:
				skillUpCount = ptd.skillUpCountOffense;
				list = ptd.offenseTrainingCostList;
				break;
			case PlayerDetailData.PARAM_IDX.DEFENSE:
				skillUpCount = ptd.skillUpCountDefense;
				list = ptd.defenseTrainingCostList;
				break;
			case PlayerDetailData.PARAM_IDX.TECHNIQUE:
				skillUpCount = ptd.skillUpCountTechnique;
				list = ptd.techniqueTrainingCostList;
				break;
			case PlayerDetailData.PARAM_IDX.SPEED:
				skillUpCount = ptd.skillUpCountSpeed;
				list = ptd.speedTrainingCostList;
				break;
			case PlayerDetailData.PARAM_IDX.POWER:
				skillUpCount = ptd.skillUpCountPower;
				list = ptd.powerTrainingCostList;
				break;
			case PlayerDetailData.PARAM_IDX.STAMINA:
				skillUpCount = ptd.skillUpCountStamina;
				list = ptd.staminaTrainingCostList;
				break;
			default:
				return 0;
			}
			for (int i = skillUpCount; i < list.Count; i++)
			{
				maxValue += list[i].increaseValue;
			}
			return maxValue;
		}

		/// <summary>
		/// Deactivates and then reactivates the effect, so each call re-enables it from an inactive
		/// state even if it is still showing from the previous gauge step.
		/// </summary>
		private void ShowParamUpEffect()
		{
			if (null != this.m_effect)
			{
				this.m_effect.SetActive(false);
				this.m_effect.SetActive(true);
			}
		}

		/// <summary>
		/// Waits until Time.time passes the goal, checking once per frame. A left mouse button
		/// press passes skipAction to Util.Action.CallOnce and ends the wait early. If time runs
		/// out first, skipAction is never passed on. With a second of 0 or less, the loop body
		/// never runs.
		/// </summary>
		private IEnumerator coCanSkipWait(float second, Action skipAction)
		{
			float goal = Time.time + second;
			while (goal > Time.time)
			{
				if (Input.GetMouseButtonDown(0))
				{
					Util.Action.CallOnce(ref skipAction);
					break;
				}
				yield return null;
			}
			yield break;
		}

		/// <summary>
		/// Shared shape of the effect coroutines. Input is turned off, then a 0.5 s skippable pause
		/// runs, followed by sound, the effect camera, the model animation and the UI effects, then
		/// a 3 s skippable hold. On a normal finish the specific effects are hidden and input is
		/// restored. isSkip is captured by the skip lambdas, so a skip inside the nested wait is
		/// visible after the yield and ends this coroutine. Every path turns input back on.
		/// </summary>
		private IEnumerator ShowLevelUpEffect()
		{
			bool isSkip = false;
			UIManager.I.UIFade.SetInputOff();
			yield return base.StartCoroutine(this.coCanSkipWait(0.5f, delegate
			{
				UIManager.I.UIFade.SetInputOn();
				isSkip = true;
			}));
			if (isSkip)
			{
				yield break;
			}
			SoundUtil.I.CallSysSE_PlayerTrainingLevelUp();
			this.m_EffectCamera.SetActive(true);
			if (null != this.mDispChr)
			{
				this.mDispChr.LevelUp();
			}
			ModelUIManager.I.RequestShow(ModelUIManager.ModelType.SbLevelUp, 0f, 0f, true, null);
			EffectUIManager.I.RequestShow(EffectUIManager.EffectType.SbLevelB, 0f, 0f, true, null);
			EffectUIManager.I.RequestShow(EffectUIManager.EffectType.SbLevelF, 0f, 0f, true, null);
			// A skip at this point hides every model and effect at once and restores input.
			yield return base.StartCoroutine(this.coCanSkipWait(3f, delegate
			{
				ModelUIManager.I.RequestHideAll();
				EffectUIManager.I.RequestHideAll();
				UIManager.I.UIFade.SetInputOn();
				isSkip = true;
			}));
			if (isSkip)
			{
				yield break;
			}
			this.m_EffectCamera.SetActive(false);
			ModelUIManager.I.RequestHide(ModelUIManager.ModelType.SbLevelUp, 0);
			EffectUIManager.I.RequestHide(EffectUIManager.EffectType.SbLevelB, 0);
			EffectUIManager.I.RequestHide(EffectUIManager.EffectType.SbLevelF, 0);
			UIManager.I.UIFade.SetInputOn();
			yield break;
		}

		/// <summary>
		/// Same as ShowLevelUpEffect but uses the max-level model, a jingle, and a 5 s BGM mute in
		/// place of the level-up sound effect.
		/// </summary>
		private IEnumerator ShowLevelUpMaxEffect()
		{
			bool isSkip = false;
			UIManager.I.UIFade.SetInputOff();
			yield return base.StartCoroutine(this.coCanSkipWait(0.5f, delegate
			{
				UIManager.I.UIFade.SetInputOn();
				isSkip = true;
			}));
			if (isSkip)
			{
				yield break;
			}
			SoundUtil.I.CallJingle("jingle_013", null);
			SoundUtil.I.MuteBgmTime(5f, 0.25f, 0.25f, 0f);
			this.m_EffectCamera.SetActive(true);
			if (null != this.mDispChr)
			{
				this.mDispChr.LevelUp();
			}
			ModelUIManager.I.RequestShow(ModelUIManager.ModelType.SbLevelMax, 0f, 0f, true, null);
			EffectUIManager.I.RequestShow(EffectUIManager.EffectType.SbLevelB, 0f, 0f, true, null);
			EffectUIManager.I.RequestShow(EffectUIManager.EffectType.SbLevelF, 0f, 0f, true, null);
			yield return base.StartCoroutine(this.coCanSkipWait(3f, delegate
			{
				ModelUIManager.I.RequestHideAll();
				EffectUIManager.I.RequestHideAll();
				UIManager.I.UIFade.SetInputOn();
				isSkip = true;
			}));
			if (isSkip)
			{
				yield break;
			}
			this.m_EffectCamera.SetActive(false);
			ModelUIManager.I.RequestHide(ModelUIManager.ModelType.SbLevelMax, 0);
			EffectUIManager.I.RequestHide(EffectUIManager.EffectType.SbLevelB, 0);
			EffectUIManager.I.RequestHide(EffectUIManager.EffectType.SbLevelF, 0);
			UIManager.I.UIFade.SetInputOn();
			yield break;
		}

		/// <summary>
		/// passiveNum selects the SkillRelease position from passiveEffectPos, so it must be 0..5.
		/// A fixed 2.5 s wait that cannot be skipped comes before the 3 s skippable hold, so the
		/// effect shows for at least 2.5 s.
		/// </summary>
		private IEnumerator ShowSkillGetEffect(int passiveNum)
		{
			bool isSkip = false;
			UIManager.I.UIFade.SetInputOff();
			yield return base.StartCoroutine(this.coCanSkipWait(0.5f, delegate
			{
				UIManager.I.UIFade.SetInputOn();
				isSkip = true;
			}));
			if (isSkip)
			{
				yield break;
			}
			SoundUtil.I.CallSysSE_PlayerTrainingLevelUp();
			this.m_EffectCamera.SetActive(true);
			if (null != this.mDispChr)
			{
				this.mDispChr.LevelUp();
			}
			ModelUIManager.I.RequestShow(ModelUIManager.ModelType.SbSkillGet, 0f, 0f, true, null);
			EffectUIManager.I.RequestShow(EffectUIManager.EffectType.SbSkill, 0f, 0f, true, null);
			EffectUIManager.I.RequestShow(EffectUIManager.EffectType.SkillRelease, this.passiveEffectPos[passiveNum].x, this.passiveEffectPos[passiveNum].y, true, null);
			yield return new UnityEngine.WaitForSeconds(2.5f);
			yield return base.StartCoroutine(this.coCanSkipWait(3f, delegate
			{
				ModelUIManager.I.RequestHideAll();
				EffectUIManager.I.RequestHideAll();
				UIManager.I.UIFade.SetInputOn();
				isSkip = true;
			}));
			if (isSkip)
			{
				yield break;
			}
			this.m_EffectCamera.SetActive(false);
			ModelUIManager.I.RequestHide(ModelUIManager.ModelType.SbSkillGet, 0);
			EffectUIManager.I.RequestHide(EffectUIManager.EffectType.SbSkill, 0);
			UIManager.I.UIFade.SetInputOn();
			yield break;
		}

		/// <summary>
		/// Same pattern as ShowLevelUpEffect, with the skill-up model and a 2.5 s hold. It does not
		/// call LevelUp on the display character.
		/// </summary>
		private IEnumerator ShowSkillLevelUpEffect()
		{
			bool isSkip = false;
			UIManager.I.UIFade.SetInputOff();
			yield return base.StartCoroutine(this.coCanSkipWait(0.5f, delegate
			{
				UIManager.I.UIFade.SetInputOn();
				isSkip = true;
			}));
			if (isSkip)
			{
				yield break;
			}
			SoundUtil.I.CallSysSE_PlayerTrainingLevelUp();
			this.m_EffectCamera.SetActive(true);
			ModelUIManager.I.RequestShow(ModelUIManager.ModelType.SbSkillUp, 0f, 0f, true, null);
			EffectUIManager.I.RequestShow(EffectUIManager.EffectType.SbSkill, 0f, 0f, true, null);
			yield return base.StartCoroutine(this.coCanSkipWait(2.5f, delegate
			{
				ModelUIManager.I.RequestHideAll();
				EffectUIManager.I.RequestHideAll();
				UIManager.I.UIFade.SetInputOn();
				isSkip = true;
			}));
			if (isSkip)
			{
				yield break;
			}
			this.m_EffectCamera.SetActive(false);
			ModelUIManager.I.RequestHide(ModelUIManager.ModelType.SbSkillUp, 0);
			EffectUIManager.I.RequestHide(EffectUIManager.EffectType.SbSkill, 0);
			UIManager.I.UIFade.SetInputOn();
			yield break;
		}

		/// <summary>
		/// After the intro pause, the hold is split into stages of 0.1333 s, 0.4667 s and 1.4 s,
		/// adding up to 2 s, so sound effects can fire at stage boundaries. Each stage has its own
		/// skip lambda with the same full cleanup.
		/// </summary>
		private IEnumerator ShowEquipBreakEffect()
		{
			bool isSkip = false;
			UIManager.I.UIFade.SetInputOff();
			yield return base.StartCoroutine(this.coCanSkipWait(0.5f, delegate
			{
				UIManager.I.UIFade.SetInputOn();
				isSkip = true;
			}));
			if (isSkip)
			{
				yield break;
			}
			SoundUtil.I.CallJingle("jingle_103", null);
			SoundUtil.I.MuteBgmTime(3f, 0.25f, 0.25f, 0f);
			this.m_EffectCamera.SetActive(true);
			if (null != this.mDispChr)
			{
				this.mDispChr.LevelUp();
			}
			ModelUIManager.I.RequestShow(ModelUIManager.ModelType.Skill_Kakusei, 0f, 0f, true, null);
			yield return base.StartCoroutine(this.coCanSkipWait(0.1333f, delegate
			{
				ModelUIManager.I.RequestHideAll();
				EffectUIManager.I.RequestHideAll();
				UIManager.I.UIFade.SetInputOn();
				isSkip = true;
			}));
			if (isSkip)
			{
				yield break;
			}
			SoundUtil.I.CallSE(115);
			yield return base.StartCoroutine(this.coCanSkipWait(0.4667f, delegate
			{
				ModelUIManager.I.RequestHideAll();
				EffectUIManager.I.RequestHideAll();
				UIManager.I.UIFade.SetInputOn();
				isSkip = true;
			}));
			if (isSkip)
			{
				yield break;
			}
			SoundUtil.I.CallSE(115);
			SoundUtil.I.CallSE(108);
			SoundUtil.I.CallSE(109);
			yield return base.StartCoroutine(this.coCanSkipWait(1.4f, delegate
			{
				ModelUIManager.I.RequestHideAll();
				EffectUIManager.I.RequestHideAll();
				UIManager.I.UIFade.SetInputOn();
				isSkip = true;
			}));
			if (isSkip)
			{
				yield break;
			}
			this.m_EffectCamera.SetActive(false);
			ModelUIManager.I.RequestHide(ModelUIManager.ModelType.Skill_Kakusei, 0);
			UIManager.I.UIFade.SetInputOn();
			yield break;
		}

		/// <summary>
		/// The limit-break sound plays before the intro pause, unlike the other effects. The hold
		/// then runs in stages of 0.2, 0.13, 0.24, 0.07 and 1.36 s, adding up to 2 s to match the 2
		/// s BGM mute, with sound effects at the boundaries.
		/// </summary>
		private IEnumerator ShowLimitOverEffect()
		{
			bool isSkip = false;
			UIManager.I.UIFade.SetInputOff();
			SoundUtil.I.CallSysSE_PlayerTrainingLimitBreak();
			yield return base.StartCoroutine(this.coCanSkipWait(0.5f, delegate
			{
				UIManager.I.UIFade.SetInputOn();
				isSkip = true;
			}));
			if (isSkip)
			{
				yield break;
			}
			SoundUtil.I.MuteBgmTime(2f, 0.25f, 0.25f, 0f);
			this.m_EffectCamera.SetActive(true);
			if (null != this.mDispChr)
			{
				this.mDispChr.LevelUp();
			}
			ModelUIManager.I.RequestShow(ModelUIManager.ModelType.GenkaiF, 0f, 0f, true, null);
			EffectUIManager.I.RequestShow(EffectUIManager.EffectType.GenkaiF, 0f, 0f, true, null);
			yield return base.StartCoroutine(this.coCanSkipWait(0.2f, delegate
			{
				ModelUIManager.I.RequestHideAll();
				EffectUIManager.I.RequestHideAll();
				UIManager.I.UIFade.SetInputOn();
				isSkip = true;
			}));
			if (isSkip)
			{
				yield break;
			}
			SoundUtil.I.CallSE(115);
			yield return base.StartCoroutine(this.coCanSkipWait(0.13f, delegate
			{
				ModelUIManager.I.RequestHideAll();
				EffectUIManager.I.RequestHideAll();
				UIManager.I.UIFade.SetInputOn();
				isSkip = true;
			}));
			if (isSkip)
			{
				yield break;
			}
			SoundUtil.I.CallSE(115);
			yield return base.StartCoroutine(this.coCanSkipWait(0.24f, delegate
			{
				ModelUIManager.I.RequestHideAll();
				EffectUIManager.I.RequestHideAll();
				UIManager.I.UIFade.SetInputOn();
				isSkip = true;
			}));
			if (isSkip)
			{
				yield break;
			}
			SoundUtil.I.CallSE(115);
			yield return base.StartCoroutine(this.coCanSkipWait(0.07f, delegate
			{
				ModelUIManager.I.RequestHideAll();
				EffectUIManager.I.RequestHideAll();
				UIManager.I.UIFade.SetInputOn();
				isSkip = true;
			}));
			if (isSkip)
			{
				yield break;
			}
			SoundUtil.I.CallSE(115);
			SoundUtil.I.CallSE(108);
			SoundUtil.I.CallSE(109);
			yield return base.StartCoroutine(this.coCanSkipWait(1.36f, delegate
			{
				ModelUIManager.I.RequestHideAll();
				EffectUIManager.I.RequestHideAll();
				UIManager.I.UIFade.SetInputOn();
				isSkip = true;
			}));
			if (isSkip)
			{
				yield break;
			}
			this.m_EffectCamera.SetActive(false);
			ModelUIManager.I.RequestHide(ModelUIManager.ModelType.GenkaiF, 0);
			EffectUIManager.I.RequestHide(EffectUIManager.EffectType.GenkaiF, 0);
			UIManager.I.UIFade.SetInputOn();
			yield break;
		}

		private void AddEventListener()
		{
			UserModelCache.I.AddEventListener(this);
		}

		private void RemoveEventListener()
		{
			UserModelCache.I.RemoveEventListener(this);
		}

		/// <summary>
		/// The model's ext.Gold feeds the diamond display and Spirit feeds the spirits display.
		/// Both go through the clamping Update methods.
		/// </summary>
		public void OnModelCacheNotify(UserModel.Param model)
		{
			if (null != model && null != model)
			{
				this.UpdateDiamond(model.ext.Gold);
				this.UpdateSpirits(model.Spirit);
			}
		}

		/// <summary>
		/// Hides every model and effect first, then closes the topmost open sub-window in the order
		/// training, equip break, limit over. The dialog itself closes only when none of them is
		/// shown.
		/// </summary>
		public void OnBackButton()
		{
			ModelUIManager.I.RequestHideAll();
			EffectUIManager.I.RequestHideAll();
			if (this.mTrainingWindow.isShow)
			{
				this.mTrainingWindow.OnButtonBack();
			}
			else if (this.mEquipBreakWindow.isShow)
			{
				this.mEquipBreakWindow.OnButtonCancel();
			}
			else if (this.mLimitOverWindow.isShow)
			{
				this.mLimitOverWindow.OnButtonCancel();
			}
			else
			{
				this.OnButtonBack();
			}
		}

		private const float GAUGE_MAX = 1000f;

		/// <summary>
		/// One toggle per limit-break step, lit up to limitBreakCount.
		/// </summary>
		[SerializeField]
		private UnityEngine.UI.Toggle[] mButtonLimitOverIconList;

		/// <summary>
		/// Toggles beyond equipBreakCostList.Count are hidden by UpdateEquipBreakButtonStar.
		/// </summary>
		[SerializeField]
		private UnityEngine.UI.Toggle[] mButtonEquipBreakIconList;

		[SerializeField]
		private Text mLevel;

		[SerializeField]
		private Text mTextPlayerName;

		[SerializeField]
		private Text mDiamondNum;

		[SerializeField]
		private Text mSpiritsNum;

		/// <summary>
		/// Shows progress as (steps done + 1) / 20 per axis, indexed 0..5 like
		/// player_base_param_list.
		/// </summary>
		[SerializeField]
		[Space(10f)]
		private UI_RaderChartController m_ParamChart;

		/// <summary>
		/// Shows (total steps + 1) / 20 per axis, on the same scale as m_ParamChart.
		/// </summary>
		[SerializeField]
		private UI_RaderChartController m_MaxParamChart;

		[SerializeField]
		private ImageSelector posSelector;

		/// <summary>
		/// Looked up once in Awake with FindObjectOfType.
		/// </summary>
		private Team m_Team;

		/// <summary>
		/// Created in Init with a RegistLoadChr component. Close closes that component.
		/// </summary>
		private GameObject mLoadChr;

		/// <summary>
		/// Child display of mLoadChr. Its camera renders into model_Image, and the level-up effect
		/// is parented under it.
		/// </summary>
		private RegistDispChr mDispChr;

		/// <summary>
		/// Instance of m_levelup_effect_prefab made in Init, toggled by ShowParamUpEffect and
		/// destroyed in Close.
		/// </summary>
		private GameObject m_effect;

		[SerializeField]
		private GameObject m_levelup_effect_prefab;

		/// <summary>
		/// Its texture must be a RenderTexture, because Init casts it to one for the display
		/// camera.
		/// </summary>
		[SerializeField]
		private UnityEngine.UI.RawImage model_Image;

		/// <summary>
		/// Holds the parameter panel. Init and each success reload it, previews add to it, and
		/// cancels call ResetParam.
		/// </summary>
		[SerializeField]
		private UI_ParameterManager paramManager;

		[SerializeField]
		[Space(10f)]
		private Text[] mTextPassiveSkillList;

		[SerializeField]
		private Image[] mTextPassiveSkillIcon;

		[SerializeField]
		private UI_LoopScrollSkillname mActionSkillScroll;

		/// <summary>
		/// Shared by all seven training buttons. ShowTrainingWindow overwrites its callbacks on
		/// every open.
		/// </summary>
		[SerializeField]
		[Space(10f)]
		private UI_TrainingWindow mTrainingWindow;

		[SerializeField]
		[Space(10f)]
		private UI_LimitOverWindow mLimitOverWindow;

		/// <summary>
		/// The same window type as mLimitOverWindow, driven by OnButtonEquipBreak.
		/// </summary>
		[SerializeField]
		[Space(10f)]
		private UI_LimitOverWindow mEquipBreakWindow;

		[SerializeField]
		private GameObject mEquipBreakBtn;

		[SerializeField]
		private RarityStar rarity;

		[SerializeField]
		private UI_PassiveSkillManager m_PassiveManager;

		/// <summary>
		/// Turned on while an effect plays and off when the effect finishes without a skip.
		/// </summary>
		[SerializeField]
		private GameObject m_EffectCamera;

		/// <summary>
		/// Called with (diamond flag, card id, parameter type, target level, continuation). The
		/// training window closes and the dialog refreshes only when the continuation is invoked
		/// with the new data.
		/// </summary>
		public UI_DeckStatusDialog.onSubmitTraining onSubmitTraining;

		/// <summary>
		/// Called with (card id, crystal id, amount, continuation). The continuation must receive
		/// the updated training data.
		/// </summary>
		public Action<long, int, int, Action<PlayerTrainingData>> onSubmitLimitOver;

		/// <summary>
		/// Same signature and contract as onSubmitLimitOver, used for equip break.
		/// </summary>
		public Action<long, int, int, Action<PlayerTrainingData>> onSubmitEquipBreak;

		/// <summary>
		/// Invoked first inside Close's fade-out callback, before any teardown.
		/// </summary>
		public UI_DeckStatusDialog.onCloseTrainingDialog onCloseTrainingDialog;

		private Action onItemButton;

		/// <summary>
		/// SkillRelease positions for passive slots 0..5, spaced 0.82 apart on y from 11.2 down to
		/// 7.1. The slot comes from UpdatePassiveSkillView through ShowSkillGetEffect.
		/// </summary>
		private readonly Vector2[] passiveEffectPos = new Vector2[]
		{
			new Vector2(-0.8f, 11.2f),
			new Vector2(-0.8f, 10.38f),
			new Vector2(-0.8f, 9.56f),
			new Vector2(-0.8f, 8.74f),
			new Vector2(-0.8f, 7.92f),
			new Vector2(-0.8f, 7.1f)
		};
	}
}
