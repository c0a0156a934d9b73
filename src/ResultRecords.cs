/*
 * Holds training and match result records and turns each into delimited text through
 * GetDataString. ResultTrnCommon owns nine ResultBaseball entries and writes their colon-joined
 * strings after its own counters. PlayPointData merges repeated play points into shared entries.
 * ResultTrnCount groups counts and times by type, and Next forces the next record of that type
 * into a new group. Readers of the text depend on the field order set by the Append calls.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using Soccer.Common;

[System.Serializable]
public class ResultBaseball
{
    public int resultBatter = 0;
    public int score = 0;
    public long userCardId = 0;
    public int kickType = 0;
    public int attribute = 0;
    
    public ResultBaseball () {}
    /// <summary>
    /// Joins the five fields with ':'; a default instance gives "0:0:0:0:0".
    /// </summary>
    public string GetDataString () {
        StringBuilder sb = new StringBuilder();
        sb.Append(resultBatter);
        sb.Append(':');
        sb.Append(score);
        sb.Append(':');
        sb.Append(userCardId);
        sb.Append(':');
        sb.Append(kickType);
        sb.Append(':');
        sb.Append(attribute);
        return sb.ToString();
    }
}

[System.Serializable]
public class ResultTrnCommon
{
    public const int BatterNum = 9;
    public int point = 0;
    public int successCount = 0;
    public int failureCount = 0;
    public int playerScore = 0;
    public int enemyScore = 0;
    public int countTouchGk = 0;
    public int countUseRecovery = 0;
    public int countGetSOrb = 0;
    public int countGetLOrb = 0;
    public int countOutArea = 0;
    public ResultBaseball[] baseballs;
    
    /// <summary>
    /// Filling all nine slots here lets GetDataString read every entry without a null check.
    /// </summary>
    public ResultTrnCommon () {
        baseballs = new ResultBaseball[BatterNum];
        for(int i = 0; i < baseballs.Length; ++i){
            baseballs[i] = new ResultBaseball();
        }
    }
    /// <summary>
    /// Ten counters come first, each followed by ',', and then the nine baseball strings joined by
    /// ','. A fresh instance gives ten zeros and then nine "0:0:0:0:0" blocks.
    /// </summary>
    public string GetDataString () {
        StringBuilder sb = new StringBuilder();
        sb.Append(point);
        sb.Append(',');
        sb.Append(successCount);
        sb.Append(',');
        sb.Append(failureCount);
        sb.Append(',');
        sb.Append(playerScore);
        sb.Append(',');
        sb.Append(enemyScore);
        sb.Append(',');
        sb.Append(countTouchGk);
        sb.Append(',');
        sb.Append(countUseRecovery);
        sb.Append(',');
        sb.Append(countGetSOrb);
        sb.Append(',');
        sb.Append(countGetLOrb);
        sb.Append(',');
        sb.Append(countOutArea);
        sb.Append(',');
        for(int i = 0; i < baseballs.Length; ++i){
            if( i != 0 ){
                sb.Append(',');
            }
            sb.Append(baseballs[i].GetDataString());
        }
        return sb.ToString();
    }
}

[System.Serializable]
public class PlayPointData
{
    [System.Serializable]
    public class PlayPts
    {
        public int      id;         //プレー＆ポイントID
        public int      num;        //回数
        public int      cmbType;    //0通常、1コンボ
        public int      cmbCtr;     //コンボ回数
        public int      plIndexNo;  //プレー時の識別ビット番号
        public int      getPts;     //獲得したポイント数
    }
    
    public List<PlayPts> PlayPtsLists = new List<PlayPts>();
    
    public PlayPointData () {}
    
    /// <summary>
    /// cmbType 0 merges into the first entry with the same id and plIndexNo, raising num and adding
    /// points. cmbType 1 searches from the newest entry for a lower cmbCtr, then raises cmbCtr and
    /// adds points but leaves num alone. Anything unmatched, or any other cmbType, becomes a new
    /// entry with num 1. Example: cmbCtr 1, 2, 3 build one entry with cmbCtr 3, and a later cmbCtr
    /// 1 starts a new entry.
    /// </summary>
    public void SetPlayPointList(int id,int cmbType,int cmbCtr,int plIndexNo, int addPts){
        
        bool add = false;
        switch(cmbType){
            case 0:
            for(int lv1 = 0 ; lv1 < PlayPtsLists.Count ; lv1++){
                if(PlayPtsLists[lv1].id == id && PlayPtsLists[lv1].plIndexNo == plIndexNo){
                    PlayPtsLists[lv1].num++;
                    PlayPtsLists[lv1].getPts += addPts;
                    add = true;
                    break;
                }
            }
            break;
            
            case 1:
            for(int lv1 = PlayPtsLists.Count - 1 ; lv1 >= 0 ; lv1--){
                if(PlayPtsLists[lv1].id == id && PlayPtsLists[lv1].plIndexNo == plIndexNo && PlayPtsLists[lv1].cmbCtr < cmbCtr){
                    PlayPtsLists[lv1].cmbCtr = cmbCtr;
                    PlayPtsLists[lv1].getPts += addPts;
                    add = true;
                    break;
                }
            }
            break;
        }
        if(!add){
            PlayPts pts = new PlayPts();
            pts.id = id;
            pts.num = 1;
            pts.cmbType = cmbType;
            pts.cmbCtr = cmbCtr;
            pts.plIndexNo = plIndexNo;
            pts.getPts += addPts;
            PlayPtsLists.Add(pts);
        }
    }
    
    /// <summary>
    /// Each entry is written as id:cmbCtr:num:plIndexNo:getPts with ',' between entries and none
    /// after the last. An empty list gives an empty string.
    /// </summary>
    public string GetDataString () {
        StringBuilder sb = new StringBuilder();
        for (int lv1 = 0; lv1 < PlayPtsLists.Count; lv1++) {
            PlayPts pts = PlayPtsLists[lv1];
            sb.Append(pts.id);
            sb.Append(':');
            sb.Append(pts.cmbCtr);
            sb.Append(':');
            sb.Append(pts.num);
            sb.Append(':');
            sb.Append(pts.plIndexNo);
            sb.Append(':');
            sb.Append(pts.getPts);
            if(lv1 < PlayPtsLists.Count - 1){
                sb.Append(',');
            }
        }
        return sb.ToString();
    }
}

[System.Serializable]
public class ResultTrnCount { 
    
    public enum Type{
        None = 0,
        Pass,
        Centering,
        Panel,
        Shoot,
        Goal,
        Checkpoint,
        Cut,
        Round,
        Num,
    }
    
    public class Info{
        public Type type;
        public List<int> counts = new List<int>();
        public List<int> times = new List<int>();
        
        public Info(Type type, int count, int time){
            this.type = type;
            counts.Add(count);
            times.Add(time);
        }
        
        public void AddList(int count, int time){
            counts.Add(count);
            times.Add(time);
        }
        
        /// <summary>
        /// The constructor adds a first pair, so a new Info has a valid last index.
        /// </summary>
        public void AddValue(int count, int time){
            int idx = counts.Count - 1;
            counts[idx] += count;
            times[idx] = time;
        }
    }
    
    /// <summary>
    /// Holds one flag per Type. Next sets a flag, and the next Add call for that type clears it; a
    /// type must be below Num to index this array.
    /// </summary>
    bool[] infoNext = new bool[(int)Type.Num];
    
    public List<Info> infos = new List<Info>();
    
    
    public ResultTrnCount () {
    }
    
    /// <summary>
    /// Scans from the end to return the newest Info of the type, or null if there is none.
    /// </summary>
    public Info GetLastInfoType(Type type){
        for(int i = infos.Count-1; i >= 0; --i){
            if( infos[i].type == type ){
                return infos[i];
            }
        }
        return null;
    }
    

    /// <summary>
    /// Without a pending Next, the pair is appended to the newest Info of this type. After Next, a
    /// separate Info is made. Example: Next(Panel) then AddInfoList(Panel, 2, 15) gives
    /// "3:0:-1,3:2:15".
    /// </summary>
    public void AddInfoList(Type type, int count, int time){
        bool existInfo = false;
        if(!infoNext[(int)type]){
            Info info = GetLastInfoType(type);
            if(info != null){
                info.AddList(count, time);
                existInfo = true;
            }
        }
        infoNext[(int)type] = false;
        
        if(!existInfo){
            New( type, count, time );
        }
        
    }
    
    /// <summary>
    /// Works like AddInfoList, but it adds to the last count and replaces the last time. For
    /// example, 1:10 plus count 2 at time 30 becomes 3:30.
    /// </summary>
    public void AddInfoValue(Type type, int count, int time){
        bool existInfo = false;
        if(!infoNext[(int)type]){
            Info info = GetLastInfoType(type);
            if(info != null){
                info.AddValue(count, time);
                existInfo = true;
            }
        }
        infoNext[(int)type] = false;
        
        if(!existInfo){
            New( type, count, time );
        }
        
    }
    
    public void New  ( Type type, int count = 0, int time = -1){
        infos.Add(new Info(type, count, time));
    }
    public void Next  ( Type type, int count = 0, int time = -1){
        infoNext[(int)type] = true;
        infos.Add(new Info(type, count, time));
    }
    
    /// <summary>
    /// Writes the numeric type, then :count:time for each pair, with ',' between Infos. Example:
    /// Panel with counts 1, 2 and times 10, 25 gives "3:1:10:2:25".
    /// </summary>
    public string GetDataString () {
        StringBuilder sb = new StringBuilder();
        for(int i = 0; i < infos.Count; ++i){
            if(i != 0){
                sb.Append(',');
            }
            Info info = infos[i];
            
            sb.Append((int)info.type);
            for(int j = 0; j < info.counts.Count; ++j){
                sb.Append(':');
                sb.Append(info.counts[j]);
                sb.Append(':');
                sb.Append(info.times[j]);
                
            }
        }
        return sb.ToString();
    }
}


[System.Serializable]
public class ResultMember
{
    public GameSide         side;
    public PlayerIndexNo    indexNo;
    public int              userCardId;
    public int              cardId;
    public bool             isStartingMember;
    public bool             isFriend;               //フレンド機能から選択したメンバーならtrue
    
    public ResultMember () {}
    
    /// <summary>
    /// Writes the starting flag as 1 or 0 and appends ":f" only for friend members, as in
    /// "0:2:100:7:1:f".
    /// </summary>
    public string GetDataString () {
        StringBuilder sb = new StringBuilder();
        sb.Append((int)side);
        sb.Append(':');
        sb.Append((int)indexNo);
        sb.Append(':');
        sb.Append(userCardId);
        sb.Append(':');
        sb.Append(cardId);
        sb.Append(':');
        sb.Append(isStartingMember?1:0);
        if(isFriend){
            sb.Append(':');
            sb.Append('f');
        }
        return sb.ToString();
    }
}

[Serializable]
public class ResultInGameEvent
{
    public enum EventType
    {
        None,
        Goal,               //ゴールの詳細
        Shoot,
        Foul,               //イエロー・レッドカードの詳細
        Setplay,            //セットプレーの詳細
        MemberChange,       //選手退場の詳細
        SupervisionOrder,
        Skill,              //スキルの使用
        ShortStamina,       //スタミナ切れ（10%以下）
        LineOut,            //ボールがラインを割った
        TklBallGet,         //タックル・ボール
        ChgBallGet,         //チェンジ・ボール
        PerH,
        Auto,
    }
    
    public enum Period
    {
        FirstHalf,
        SecondHalf,
    }
    
    public enum FoulType
    {
        Foul,
        OffSide,
        Yellow,
        Red,
    }
    
    public EventType  eventType;
    public Period     period;
    public int        second;
    public GameSide   side;
    public int[]      param;
    
    public ResultInGameEvent () {}
    
    
    /// <summary>
    /// The fixed fields end with ':' and the params follow joined by ';', so an empty array leaves
    /// a trailing ':'. param must not be null.
    /// </summary>
    public string GetDataString () {
        StringBuilder sb = new StringBuilder();
        sb.Append((int)eventType);
        sb.Append(':');
        sb.Append((int)period);
        sb.Append(':');
        sb.Append(second);
        sb.Append(':');
        sb.Append((int)side);
        sb.Append(':');
        for(int lv1 = 0 ; lv1 < param.Length ; lv1++){
            sb.Append(param[lv1]);
            if(lv1 < param.Length - 1){
                sb.Append(';');
            }
        }
        return sb.ToString();
    }
}
