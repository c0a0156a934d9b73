/*
 * Prepares and uses the assets a match needs: AppendAssetBundle gathers bundle infos for the
 * stadium's ball, the ball-lost effect and every action skill omen effect prefab of both teams'
 * players (plus one extra for the second player in the tutorial), hands the list to
 * AssetBundleManager, and the load callback stores the result in mBundlePointers. Later calls such
 * as LoadModelBall and LoadModelActionSkillOmenEffects index mBundlePointers.results by the same
 * bundle paths, so they only work once that load has completed. Both the load-list side and the
 * instantiation side pick effects through GetActionSkillOmenEffectParam, so they agree on which
 * prefab names a player needs. The file also reports whether an action skill has a use count for
 * the current game kind and whether a tutorial is running.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using Soccer.Common;
using Soccer.UI.Tutorial;

public partial class GameManagerScript : Singleton<GameManagerScript>
{

    /// <summary>
    /// 特定のアクションスキルを使用しているか
    /// </summary>
    /// <param name="actionSkilId"></param>
    /// <returns></returns>
    public bool IsUseActionSkill(int actionSkilId)
    {
        // Starts as true and turns false only when the skill id exists and the use count column
        // chosen for the current game kind is nonzero; an unknown skill id, a game kind not listed
        // below, or a zero count all return true. Example: in a league match with UseLeague = 2
        // the result is false.
        bool result = true;
        var actionSkills = GameMatchModel.actionSkills;
        if (actionSkills.ContainsKey(actionSkilId))
        {
            var useCount = 0;
            var actionSkillData = actionSkills[actionSkilId];
            switch (GameKind)
            {
                case GameManagerScript.GAME_KIND.GAME_MATCH:
                    if (GameMatchModel.isLeague)
                    {
                        useCount = actionSkillData.UseLeague;
                    }
                    else
                    {
                        useCount = actionSkillData.UseMatch;
                    }
                    break;
                case GameManagerScript.GAME_KIND.GAME_TRN_00:
                case GameManagerScript.GAME_KIND.GAME_TRN_01:
                case GameManagerScript.GAME_KIND.GAME_TRN_02:
                case GameManagerScript.GAME_KIND.GAME_TRN_03:
                case GameManagerScript.GAME_KIND.GAME_TRN_04:
                case GameManagerScript.GAME_KIND.GAME_TRN_05:
                case GameManagerScript.GAME_KIND.GAME_TRN_06:
                case GameManagerScript.GAME_KIND.GAME_TRN_09:
                case GameManagerScript.GAME_KIND.GAME_TRN_10:
                case GameManagerScript.GAME_KIND.GAME_TRN_07:
                    {
                        // The stored training type is an int cast to the enum; training types with
                        // no case here leave useCount at 0, so the method returns true for them.
                        switch ((QuestTrainingSetModel.TrainingType)GameMatchModel.training.questTrainingSet.TrainingType)
                        {
                            case QuestTrainingSetModel.TrainingType.PassTwoPerson:
                                useCount = actionSkillData.UseTreKick;
                                break;
                            case QuestTrainingSetModel.TrainingType.ShootKickTarget:
                                useCount = actionSkillData.UseTreKickTarget;
                                break;
                            case QuestTrainingSetModel.TrainingType.SpeedDribble:
                                useCount = actionSkillData.UseTreDribble;
                                break;
                            case QuestTrainingSetModel.TrainingType.PKChallenge:
                                useCount = actionSkillData.UseTrePk;
                                break;
                            case QuestTrainingSetModel.TrainingType.Formation3:
                                useCount = actionSkillData.UseTre3vs3;
                                break;
                            case QuestTrainingSetModel.TrainingType.PassFourVsOne:
                                useCount = actionSkillData.UseTrePass;
                                break;
                            case QuestTrainingSetModel.TrainingType.VolleyKickTarget:
                                useCount = actionSkillData.UseTreValley;
                                break;
                            case QuestTrainingSetModel.TrainingType.DefenseTackle:
                                useCount = actionSkillData.UseTreTackle;
                                break;
                            case QuestTrainingSetModel.TrainingType.NewKickTarget:
                                useCount = actionSkillData.UseTreBallKickTarget;
                                break;
                            case QuestTrainingSetModel.TrainingType.RelayDribble:
                            case QuestTrainingSetModel.TrainingType.RelayAreaDribble:
                                useCount = actionSkillData.UseTreRelayDribble;
                                break;
                            case QuestTrainingSetModel.TrainingType.PassTap:
                                // PassTap ignores the skill data and uses a fixed count of 1, so
                                // any existing skill gives false in this training type.
                                useCount = 1;
                                break;
                            case QuestTrainingSetModel.TrainingType.BaseballPinball:
                                useCount = actionSkillData.UseBaseball;
                                break;
                        }
                    }
                    break;
            }

            if (useCount != 0)
            {
                result = false;
            }
        }
        return result;
    }

    /// <summary>
    /// アセットバンドルからオブジェクトを生成
    /// ※必ず読み込み済みのモノに対して使用するように
    /// </summary>
    /// <param name="ab_path"></param>
    /// <returns></returns>
    public GameObject InstantiateObject(string ab_path)
    {
        // Looks up the exact path key only, with no case-insensitive fallback, and returns null
        // when the bundle was not part of the loaded results.
        if (mBundlePointers.results.ContainsKey(ab_path))
        {
            var objs = mBundlePointers.results[ab_path].LoadAll();
            // Clones the first asset returned by LoadAll; the cast assumes that asset is a
            // GameObject.
            return (GameObject)Instantiate(objs[0]);
        }
        return null;
    }

    /// <summary>
    /// アセットバンドルから生成
    /// </summary>
    [Obsolete("mBundlePointersから直接ロードしてください！")]
    private GameObject LoadModel(ResourceInfo info)
    {
        // Falls back to loading through ResourceManager when no bundle pointer matches the info's
        // path.
        var bp = GetAssetBundleObject(info);
        if (bp != null)
        {
            var objs = bp.LoadAll();
            return (GameObject)objs[0];
        }
        return Singleton<ResourceManager>.I.Load<GameObject>(info);
    }

    /// <summary>
    /// アクションスキル予兆エフェクトロード処理
    /// </summary>
    private GameObject LoadModelActionSkillOmenEffect(string prefabName, int scriptAttachId)
    {
        // Indexes the results directly, so a prefab name that was not added to the load list in
        // AppendAssetBundle throws a KeyNotFoundException instead of returning null.
        var result = UnityEngine.Object.Instantiate(mBundlePointers.results[ResourceInfo.InGame.Core.CreateActionSkillOmenEffect(prefabName).path].LoadOne<GameObject>());
        if (result != null)
        {
            // Passing false keeps the prefab's local position, rotation and scale relative to this
            // object.
            result.transform.SetParent(this.transform, false);
            switch (scriptAttachId)
            {
                // Id 1 adds UnscaledTimeParticle only when the prefab lacks one, so a component is
                // never attached twice.
                case 1: //UnscaledTimeParticle アタッチ
                    if (result.GetComponent<UnscaledTimeParticle>() == null)
                    {
                        result.AddComponent<UnscaledTimeParticle>();
                    }
                    break;

                default: //アタッチなし
                    break;
            }
        }
        result.SetActive(false);  //DisActive ロード完了後にActive表示が行われるため、処理完了後にDisableを行う
        return result;
    }

    /// <summary>
    /// Fills the shared dictionary with one inactive instance per distinct effect name; a name
    /// already present, whether from an earlier player or the other team, is not loaded again.
    /// </summary>
    public void LoadModelActionSkillOmenEffectPlList(Dictionary<string, GameObject> effects, PlStatus[] plStatuss)
    {
        for (int i = 0, iMax = plStatuss.Length; i < iMax; i++)
        {
            var plStatus = plStatuss[i];
            if (plStatus == null)
            {
                continue;
            }
            var effectParams = GetActionSkillOmenEffectParams(plStatus);
            if (effectParams == null || effectParams.Count == 0)
            {
                continue;
            }
            for (int ii = 0; ii < effectParams.Count; ii++)
            {
                var param = effectParams[ii];
                if (param == null)
                {
                    continue;
                }

                // Each omen effect param has three effect name slots; empty or null names are
                // skipped.
                for (int iii = 0; iii < 3; iii++)
                {
                    string effectName = param.GetEffectName(iii);
                    int scriptAttachId = param.GetScriptAttachId(iii);
                    if (!string.IsNullOrEmpty(effectName) && !effects.ContainsKey(effectName))
                    {
                        var effectPrefab = LoadModelActionSkillOmenEffect(effectName, scriptAttachId);
                        effects.Add(effectName, effectPrefab);
                    }
                }
            }
        }
    }

    /// <summary>
    /// アクションスキル予兆エフェクトロード処理PLリスト
    /// </summary>
    public Dictionary<string, GameObject> LoadModelActionSkillOmenEffects()
    {
        // Player team first, then enemy team, then the tutorial extra; since names are
        // deduplicated, the first player needing a name owns the instance that every later player
        // shares.
        var effects = new Dictionary<string, GameObject>();
        LoadModelActionSkillOmenEffectPlList(effects, GameMatchModel.matchInfo.playerTeamInfo.players);
        LoadModelActionSkillOmenEffectPlList(effects, GameMatchModel.matchInfo.enemyTeamInfo.players);
        if (GameKind == GAME_KIND.GAME_TUTORIAL)
        {
            LoadModelActionSkillOmenEffectTutorial(effects);
        }
        return effects;
    }

    public void LoadModelActionSkillOmenEffectTutorial(Dictionary<string, GameObject> effects)
    {
        // The tutorial effect is tied to the second player of the player team and to
        // TutorialActionSkillNo, mirroring AppendActionSkillOmenEffectTutorial so the prefab it
        // loads is in the bundle list.
        if (GameMatchModel.matchInfo.playerTeamInfo.players.Length > 1)
        {
            //2番目の選手
            var plStatus = GameMatchModel.matchInfo.playerTeamInfo.players[1];
            var effectParams = GetActionSkillOmenEffectParam(plStatus, TutorialActionSkillNo);
            if (effectParams != null)
            {
                for (int iii = 0; iii < 3; iii++)
                {
                    string effectName = effectParams.GetEffectName(iii);
                    int scriptAttachId = effectParams.GetScriptAttachId(iii);
                    if (!string.IsNullOrEmpty(effectName) && !effects.ContainsKey(effectName))
                    {
                        var effectPrefab = LoadModelActionSkillOmenEffect(effectName, scriptAttachId);
                        effects.Add(effectName, effectPrefab);
                    }
                }
            }
        }
    }

    /// <summary>
    /// サッカーボールモデルロード
    /// </summary>
    /// <returns></returns>
    public GameObject LoadModelBall()
    {
        // Builds the same path that AppendAssetBundle registered for the ball, then returns the
        // loaded prefab itself without instantiating it.
        int iBallId = GameMatchModel.matchInfo.stadiumType.BallId;
        string abPath = ResourceInfo.InGame.Core.CreateBallRenderer(iBallId).path;
        return mBundlePointers.results[abPath].LoadOne<GameObject>();
    }

    /// <summary>
    /// AssetBundlePointerを
    /// アセットパスで取得する
    /// </summary>
    /// <param name="info"></param>
    /// <returns></returns>
    [Obsolete("mBundlePointersから直接ロードしてください！")]
    private BundlePointer GetAssetBundleObject(ResourceInfo info)
    {
        return GetAssetBundleObject(info.path);
    }

    [Obsolete("mBundlePointersから直接ロードしてください！")]
    private BundlePointer GetAssetBundleObject(string path)
    {
        // Caches each path in mDicBundlePointers the first time a case-insensitive scan of the
        // results finds it; later calls with the same path string hit the cache, and the cache is
        // cleared in AppendAssetBundle when the pointers are replaced.
        if (mBundlePointers != null)
        {
            if (mDicBundlePointers.ContainsKey(path))
            {
                return mDicBundlePointers[path];
            }
            foreach (var p in mBundlePointers.results)
            {
                if (p.Value.Path.Equals(path, System.StringComparison.CurrentCultureIgnoreCase))
                {
                    mDicBundlePointers.Add(path, p.Value);
                    return p.Value;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// AssetBundleのロードによってMatchBundleに保管される
    /// </summary>
    public void AppendAssetBundle()
    {
        // The cached pointers belong to the previous load result, so they are dropped before a new
        // one is requested.
        mDicBundlePointers.Clear();
        List<BundleInfoModel.Param> loadTarget = new List<BundleInfoModel.Param>();

        #region サッカーボール
        int iBallId = _gameMatchModel.matchInfo.stadiumType.BallId;
        string abPath = ResourceInfo.InGame.Core.CreateBallRenderer(iBallId).path;
        // The ball path here must match the one LoadModelBall rebuilds from the same BallId.
        loadTarget.Add(Singleton<AssetBundleManager>.I.GetBundleInfo(abPath));
        #endregion

        #region ボールロスト
        loadTarget.Add(Singleton<AssetBundleManager>.I.GetBundleInfo(AssetBundleManager.InGame.EffBallLostPath()));
        #endregion

        //ジングル
        Singleton<SoundUtil>.I.AddCollectSoundAppends(AssetBundleManager.InGame.Jingle.StandardMatch(), null);

        //アクションスキル予兆エフェクト
        AppendActionSkillOmenEffect(loadTarget);

        //チュートリアル用アクションスキル予兆エフェクト
        if (GameKind == GAME_KIND.GAME_TUTORIAL)
        {
            AppendActionSkillOmenEffectTutorial(loadTarget);
        }

        //アセットローディング
        Singleton<AssetBundleManager>.I.LoadCollectAppend(loadTarget, (result) =>
        {
            // The omen effect and ball loaders read mBundlePointers, so they must run after this
            // callback has fired.
            mBundlePointers = result;
        }, false);
    }

    /// <summary>
    /// Resolves the omen effect param for one player and skill: it starts from the skill's category
    /// and, when a change category is set, switches to it if the player's rarity is in the comma
    /// list OmenEffectChangeRaritys or the player's card id is in OmenEffectChangeCards. Example:
    /// change rarities "3,4" and player rarity 4 give the change category. Returns null when the
    /// skill id is unknown or no param matches.
    /// </summary>
    public ActionSkillOmenEffectModel.Param GetActionSkillOmenEffectParam(PlStatus plStatus, int actionSkillId)
    {
        var actionSkillData = GameMatchModel.actionSkills.GetValueOrNull(actionSkillId);
        if (actionSkillData == null)
        {
            return null;
        }
        int omenEffectCategoryId = actionSkillData.OmenEffectCategoryId;
        if (actionSkillData.OmenEffectChangeCategoryId != 0)
        {
            if (actionSkillData.OmenEffectChangeRaritys != null && actionSkillData.OmenEffectChangeRaritys != string.Empty)
            {
                string[] seps = actionSkillData.OmenEffectChangeRaritys.Split(',');
                for (int i = 0; i < seps.Length; i++)
                {
                    // Int32.Parse throws on any entry that is not a plain integer, including
                    // spaces-only or empty items such as from "3,,4".
                    int targetRarity = Int32.Parse(seps[i]);
                    if (targetRarity == plStatus.rarity)
                    {
                        omenEffectCategoryId = actionSkillData.OmenEffectChangeCategoryId;
                    }
                }
            }
            if (actionSkillData.OmenEffectChangeCards != null && actionSkillData.OmenEffectChangeCards != string.Empty)
            {
                string[] seps = actionSkillData.OmenEffectChangeCards.Split(',');
                for (int i = 0; i < seps.Length; i++)
                {
                    int targetCardId = Int32.Parse(seps[i]);
                    if (targetCardId == plStatus.cardId)
                    {
                        omenEffectCategoryId = actionSkillData.OmenEffectChangeCategoryId;
                    }
                }
            }
        }

        // Returns the first param in dictionary enumeration order whose IsMatch accepts the
        // category and rarity, so if several match, that order decides which one wins.
        foreach (var key in GameMatchModel.actionSkillOmenEffects.Keys)
        {
            var param = GameMatchModel.actionSkillOmenEffects.GetValueOrNull(key);
            if (param.IsMatch(omenEffectCategoryId, plStatus.rarity))
            {
                return param;
            }
        }

        return null;
    }

    /// <summary>
    /// Produces one entry per action skill in the player's list, in the same order; entries can be
    /// null, and both callers skip them.
    /// </summary>
    public List<ActionSkillOmenEffectModel.Param> GetActionSkillOmenEffectParams(PlStatus plStatus)
    {
        List<ActionSkillOmenEffectModel.Param> effectParams = new List<ActionSkillOmenEffectModel.Param>();
        for (int i = 0; i < plStatus.actionSkillList.Count; ++i)
        {
            ActionSkillOmenEffectModel.Param param = GetActionSkillOmenEffectParam(plStatus, plStatus.actionSkillList[i]);
            effectParams.Add(param);
        }
        return effectParams;
    }

    private void AddActionSkillOmenEffectPrefabName(ActionSkillOmenEffectModel.Param effectParam, List<BundleInfoModel.Param> listloadTarget)
    {
        // Each load target path is the shared omen effect folder path concatenated with the effect
        // name, which is the same path that ResourceInfo builds when instantiating in
        // LoadModelActionSkillOmenEffect.
        string commonPath = AssetBundleManager.InGame.ActionSkillOmenEffectPath();
        for (int i = 0; i < 3; ++i)
        {
            string effectName = effectParam.GetEffectName(i);
            if (effectName != null && effectName != string.Empty)
            {
                listloadTarget.Add(Singleton<AssetBundleManager>.I.GetBundleInfo(commonPath + effectName));
            }
        }
    }

    /// <summary>
    /// アクションスキル予兆エフェクト
    /// </summary>
    private void AppendActionSkillOmenEffectPlList(List<BundleInfoModel.Param> listloadTarget, PlStatus[] plStatuss)
    {
        // Null player slots are skipped, so team arrays may contain gaps.
        for (int i = 0, iMax = plStatuss.Length; i < iMax; i++)
        {
            var plStatus = plStatuss[i];
            if (plStatus == null)
            {
                continue;
            }
            var effectParams = GetActionSkillOmenEffectParams(plStatus);
            for (int ii = 0; ii < effectParams.Count; ii++)
            {
                if (effectParams[ii] != null)
                {
                    AddActionSkillOmenEffectPrefabName(effectParams[ii], listloadTarget);
                }
            }
        }
    }

    /// <summary>
    /// アクションスキル予兆エフェクト
    /// </summary>
    private void AppendActionSkillOmenEffect(List<BundleInfoModel.Param> listloadTarget)
    {
        // Covers both teams so that the enemy's omen effects are loaded as well as the player's.
        AppendActionSkillOmenEffectPlList(listloadTarget, GameMatchModel.matchInfo.playerTeamInfo.players);
        AppendActionSkillOmenEffectPlList(listloadTarget, GameMatchModel.matchInfo.enemyTeamInfo.players);
    }

    /// <summary>
    /// アクションスキル予兆エフェクト
    /// </summary>
    private void AppendActionSkillOmenEffectTutorial(List<BundleInfoModel.Param> listloadTarget)
    {
        //チュートリアル専用 アクションスキル予兆エフェクト選出
        if (GameMatchModel.matchInfo.playerTeamInfo.players.Length > 1)
        {
            //2番目の選手
            var plStatus = GameMatchModel.matchInfo.playerTeamInfo.players[1];
            // Requires at least two players and a non-null second player before resolving the
            // tutorial skill's effect.
            if (plStatus != null)
            {
                var effectParam = GetActionSkillOmenEffectParam(plStatus, TutorialActionSkillNo);
                if (effectParam != null)
                {
                    AddActionSkillOmenEffectPrefabName(effectParam, listloadTarget);
                }
            }
        }
    }

    /// <summary>
    /// チュートリアル用サウンドを追加
    /// </summary>
    public void AppendTutorialSounds()
    {
        Singleton<SoundUtil>.I.AddCollectSoundAppends(AssetBundleManager.InGame.Jingle.Tutorial(), null);
    }

    /// <summary>
    /// チュートリアル初回・2回目かどうか判定する
    /// </summary>
    /// <returns>true:チュートリアル中</returns>
    public bool IsTutorial()
    {
        // True for the first tutorial game kind, or for training 00 when its training type is
        // FirstMatch; every other combination returns false.
        bool _isTutorial = false;
        if (GameKind == GAME_KIND.GAME_TUTORIAL)
        {
            // チュートリアル初回
            _isTutorial = true;
        }

        // The null check on GameMatchModel guards only this second condition; the training set
        // inside it is assumed present.
        if (GameKind == GAME_KIND.GAME_TRN_00
            && GameMatchModel != null
            && GameMatchModel.training.questTrainingSet.TrainingType == (int)QuestTrainingSetModel.TrainingType.FirstMatch)
        {
            // アイコン勝負(初回 = チュートリアル2回目)
            _isTutorial = true;
        }

        return _isTutorial;
    }
}
