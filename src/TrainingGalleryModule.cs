/*
 * Drives word bubbles for gallery characters according to a rank from C to SS. Init stores word,
 * pattern and place data and starts with the rank C member count. AddGalleryObject registers each
 * character with its bubble in two parallel lists, so index i in both refers to the same member.
 * While normal words are enabled, Update fires one after a random delay. The bonus requests show
 * rank-specific words on a random member, every active member or the nearest one, and
 * SetWordPatternIndex changes the rank and sends newly active members to their targets.
 */
using UnityEngine;
using System.Collections.Generic;
using Soccer.Common;

public class TrainingGalleryModule
{
    /// <summary>
    /// Rank indices stored in mWordPatternIndex; they select both the word pattern IDs and the
    /// active member count.
    /// </summary>
    public const int RankC = 0;
    public const int RankB = 1;
    public const int RankA = 2;
    public const int RankS = 3;
    public const int RankSS = 4;

    /// <summary>
    /// Zero means no delay is running, and a new one is rolled on the next update.
    /// </summary>
    float mWordTimer = 0f;
    int mWordPatternIndex = 0;
    /// <summary>
    /// Number of leading members that take part in words; both lists must hold at least this many
    /// entries.
    /// </summary>
    int mWordPlayerNum = 0;

    List<GalleryWord> mGalleryWordList = new List<GalleryWord> ();
    List<GalleryScript> mGalleryPlayerList = new List<GalleryScript> ();
    QuestTrainingGalleryWordModel.Param mQuestTrainingGalleryWord = null;
    Dictionary<int, QuestTrainingGalleryWordPatternModel.Param> mQuestTrainingGalleryWordPatterns = null;
    QuestTrainingGalleryPlaceModel.Param mQuestTrainingGalleryPlace = null;

    bool mNormalWordEnable = false;

    //-----------------------------------------------------------------------------
    public void Init (QuestTrainingGalleryWordModel.Param questTrainingGalleryWord,
                      Dictionary<int, QuestTrainingGalleryWordPatternModel.Param> trainingGalleryWordPatterns,
                      QuestTrainingGalleryPlaceModel.Param questTrainingGalleryPlace)
    {
        mQuestTrainingGalleryWord = questTrainingGalleryWord;
        mQuestTrainingGalleryWordPatterns = trainingGalleryWordPatterns;
        mQuestTrainingGalleryPlace = questTrainingGalleryPlace;

        mWordTimer = 0f;
        mWordPlayerNum = mQuestTrainingGalleryPlace.RankCGallayNum;
        mWordPatternIndex = 0;
        mNormalWordEnable = false;
    }
    //-----------------------------------------------------------------------------
    public void Update ()
    {
        UpdateNormalWord ();
    }
    //-----------------------------------------------------------------------------
    void UpdateNormalWord ()
    {
        if (!mNormalWordEnable) {
            return;
        }

        // Example: a range of 2 to 5 may roll 3.2; after about 3.2 seconds of frames the timer
        // reaches zero, a word is requested and the following frame rolls a new delay.
        if (mWordTimer == 0f) {
            mWordTimer = Random.Range (mQuestTrainingGalleryWord.RandomTimeMin, mQuestTrainingGalleryWord.RandomTimeMax);
        } else {
            mWordTimer -= Time.deltaTime;
            if (mWordTimer <= 0f) {
                mWordTimer = 0f;
                RequestNormalWord ();
            }
        }
    }
    //-----------------------------------------------------------------------------
    int GetNormalWordPatternId ()
    {
        // An index outside 0–4 falls back to pattern ID 1, as in the bonus lookup below.
        int id = 1;
        switch (mWordPatternIndex)
        {
            case RankC: 
                id = mQuestTrainingGalleryWord.RankCnId;
                break;
            case RankB: 
                id = mQuestTrainingGalleryWord.RankBnId;
                break;
            case RankA: 
                id = mQuestTrainingGalleryWord.RankAnId;
                break;
            case RankS: 
                id = mQuestTrainingGalleryWord.RankSnId;
                break;
            case RankSS: 
                id = mQuestTrainingGalleryWord.RankSSnId;
                break;
            default:
                break;
        }
        return id;
    }
    //-----------------------------------------------------------------------------
    int GetBonusWordPatternId ()
    {
        int id = 1;
        switch (mWordPatternIndex)
        {
            case RankC: 
                id = mQuestTrainingGalleryWord.RankCbId;
                break;
            case RankB: 
                id = mQuestTrainingGalleryWord.RankBbId;
                break;
            case RankA: 
                id = mQuestTrainingGalleryWord.RankAbId;
                break;
            case RankS: 
                id = mQuestTrainingGalleryWord.RankSbId;
                break;
            case RankSS: 
                id = mQuestTrainingGalleryWord.RankSSbId;
                break;
            default:
                break;
        }
        return id;
    }
    //-----------------------------------------------------------------------------
    void RequestNormalWord ()
    {
        // Ranks S and SS use bubble style 1 and lower ranks 0; bonus words always use 1.
        int fukidasiId = (3 <= mWordPatternIndex) ? 1 : 0;
        // Nothing is shown when the pattern table lacks the ID for the current rank.
        if (mQuestTrainingGalleryWordPatterns.ContainsKey (GetNormalWordPatternId ())) {
            RequestWord (mQuestTrainingGalleryWordPatterns [GetNormalWordPatternId ()].GetRandomWord (), false, fukidasiId);
        }
    }
    //-----------------------------------------------------------------------------
    public void RequestBonusWord ()
    {
        if (mQuestTrainingGalleryWordPatterns.ContainsKey (GetBonusWordPatternId ())) {
            RequestWord (mQuestTrainingGalleryWordPatterns [GetBonusWordPatternId ()].GetRandomWord (), true, 1);
        }
    }
    //-----------------------------------------------------------------------------
    public void RequestBonusWordAll ()
    {
        // Each active member gets its own random word; RequestWordIndex skips members not at their
        // target position.
        for (int idx = 0; idx < mWordPlayerNum; ++idx) {
            if (mQuestTrainingGalleryWordPatterns.ContainsKey (GetBonusWordPatternId ())) {
                RequestWordIndex (idx, mQuestTrainingGalleryWordPatterns [GetBonusWordPatternId ()].GetRandomWord (), true, 1);
            }
        }
    }
    //-----------------------------------------------------------------------------
    public void RequestBonusWordNear (Vector3 pos)
    {
        // Searches every registered member at its target, not just the active count, and only
        // within 1000 units.
        float idist = 1000f;
        int nearIndex = 0;
        for (int i = 0; i < mGalleryPlayerList.Count; ++i) {
            if (mGalleryPlayerList [i].IsTargetPos ()) {
                float dist = Vector3.Distance (mGalleryPlayerList [i].transform.position, pos);
                if (dist < idist) {
                    idist = dist;
                    nearIndex = i;
                }
            }
        }
        // If no member qualifies, nearIndex stays 0 and the word reaches member 0 only if that one
        // is at its target.
        if (mQuestTrainingGalleryWordPatterns.ContainsKey (GetBonusWordPatternId ())) {
            RequestWordIndex (nearIndex, mQuestTrainingGalleryWordPatterns [GetBonusWordPatternId ()].GetRandomWord (), true, 1);
        }
    }
    //-----------------------------------------------------------------------------
    void RequestWord (string word, bool action, int fukidasiId)
    {
        if (mWordPlayerNum == 0) {
            return;
        }
        // Up to six random picks among active members: the first one not already showing a bubble
        // and at its target gets the word, and the sixth pick (i == 0) is used even if busy.
        for (int i = 5; 0 <= i; --i) {
            int idx = Random.Range (0, mWordPlayerNum);
            bool drawCheck = (mGalleryWordList [idx].IsDrawing () || (mGalleryPlayerList [idx].IsTargetPos () == false)) ? false : true;
            if (i == 0 || drawCheck == true) {
                mGalleryWordList [idx].RequestText (word, action, fukidasiId);
                break;
            } 
        }
    }
    //-----------------------------------------------------------------------------
    void RequestWordIndex (int index, string word, bool action, int fukidasiId)
    {
        // Members away from their target position get no word.
        if (mGalleryPlayerList [index].IsTargetPos ()) {
            mGalleryWordList [index].RequestText (word, action, fukidasiId);
        }
    }
    //-----------------------------------------------------------------------------
    public void AddGalleryObject (GalleryScript galleryPlayer, GalleryWord galleryWord)
    {
        mGalleryPlayerList.Add (galleryPlayer);
        mGalleryWordList.Add (galleryWord);
    }
    //-----------------------------------------------------------------------------
    public void SetWordPatternIndex (int index)
    {
        mWordPatternIndex = index;
        int befPlayerNum = mWordPlayerNum;
        // RankC and unknown indices leave the member count unchanged.
        switch (mWordPatternIndex)
        {
            case RankB: 
                mWordPlayerNum = mQuestTrainingGalleryPlace.RankBGallayNum;
                break;
            case RankA: 
                mWordPlayerNum = mQuestTrainingGalleryPlace.RankAGallayNum;
                break;
            case RankS: 
                mWordPlayerNum = mQuestTrainingGalleryPlace.RankSGallayNum;
                break;
            case RankSS: 
                mWordPlayerNum = mQuestTrainingGalleryPlace.RankSSGallayNum;
                break;
            default:
                break;
        }

        // Only members added by a higher count are told to move: a count rising from 4 to 7 moves
        // members 4, 5 and 6, a falling count moves none, and indices beyond the registered list
        // are skipped.
        for (int i = befPlayerNum; i < mWordPlayerNum; ++i) {
            if (i < mGalleryPlayerList.Count) {
                mGalleryPlayerList [i].RequestMoveTarget ();
            }
        }
    }
    //-----------------------------------------------------------------------------
    public void SetNormalWordEnable (bool enable)
    {
        // The timer is not reset, so a delay left running resumes when enabled again.
        mNormalWordEnable = enable;
    }
}
