/*
 * Rotates enemy ids through three placement slots and one moving role. Ids wait in a front-to-back
 * queue. ChangeNext fills empty slots from the queue head until mPlaceNum are occupied, and
 * DecideMoveEnemy takes one placed enemy out as the mover and picks its start and target points.
 * MovePlayerToWaitLast then puts the mover back at the queue tail. Init must run first: it builds
 * the queue, copies the slot positions from the stage's start points and does the first fill.
 * SetPlaceInfo separately rewrites the stage's line and point transforms from a TacklePlaceInfo.
 */
using System;
using UnityEngine;
using Soccer.Common;

namespace Training
{
public class TackleDiffSettings : MonoBehaviour
{
    /// <summary>
    /// Number of placement slots; the slot arrays and copied placement positions are all sized by
    /// it.
    /// </summary>
    public const int PLACE_NUM = 3;
    /// <summary>
    /// Marks an empty slot, an empty wait-queue entry, or no moving enemy.
    /// </summary>
    public const int PLACE_NONE = -1;

    // ステージデータ
    [Serializable]
    public class StageData
    {
        public enum ENEMY_TARGET_MODE
        {
            STRAIGHT,
            RANDOM,
            RANGE,
        };

        public PassCheckPoint startLine;            // 開始位置のライン
        public PassCheckPoint endLine;              // 終了位置のライン
        public Transform playerPosition;            // プレイヤーの初期位置
        public Transform enemyStartPoints;          // 敵の開始位置群
        public Transform enemyEndPoints;            // 敵の終了位置群
        public Transform enemyWaitPosition;         // 敵の待機位置群

        /// <summary>
        /// Toggles all six stage objects together, so each must be assigned.
        /// </summary>
        public void SetActive(bool value)
        {
            startLine.gameObject.SetActive(value);
            endLine.gameObject.SetActive(value);
            playerPosition.gameObject.SetActive(value);
            enemyStartPoints.gameObject.SetActive(value);
            enemyEndPoints.gameObject.SetActive(value);
            enemyWaitPosition.gameObject.SetActive(value);
        }
    }

    private int mPlaceNum;                                  // 配置数
    private int mMoveType;                                  // 移動のタイプ

    private int mSelEnemyMove;                              // 選択している動く敵のインデックス
    private int[] mSelEnemyPlace;                           // 選択している配置の敵のインデックス
    private int[] mSelEnemyWait;                            // 選択している待機中の敵のインデックス配列
    private Vector3 mSelEnemyStartPos;                      // 選択している敵の開始位置
    private Vector3 mSelEnemyTargetPos;                     // 選択している敵の目標位置
    private Vector3[] mSelEnemyPlacePos = new Vector3[PLACE_NUM];   // 選択している配置の敵の位置配列

    public StageData mStage;


    // プレイヤーと敵の初期化
    public void Init(int placeNum, int moveType, int enemyNum)
    {
        mPlaceNum = placeNum;
        mMoveType = moveType;

        mSelEnemyMove = PLACE_NONE;                         // 選択している動く敵の無効化

        mSelEnemyPlace = new int[PLACE_NUM];                // 選択している配置の敵の無効化
        for (int i = 0; i < mSelEnemyPlace.Length; i++)
        {
            mSelEnemyPlace[i] = PLACE_NONE;
        }

        mSelEnemyWait = new int[enemyNum];                  // 選択している待機中の敵のインデックス配列
        for (int i = 0; i < mSelEnemyWait.Length; i++)
        {
            // The queue starts in id order, e.g. enemyNum 4 gives [0,1,2,3]; emptied tail entries
            // later hold PLACE_NONE.
            mSelEnemyWait[i] = i;
        }

        Transform points = mStage.enemyStartPoints;
        for (int i = 0; i < mSelEnemyPlacePos.Length; i++)  // 選択している配置の敵の位置配列
        {
            // Positions are copied here, so the start points need at least PLACE_NUM children, and
            // later moves of them do not affect placement until Init runs again.
            mSelEnemyPlacePos[i] = points.GetChild(i).position;
        }
        // Example with enemyNum 5 and placeNum 2: two random slots receive 0 and 1, and the queue
        // becomes [2,3,4,-1,-1].
        ChangeNext();
    }

    /// <summary>
    /// 配置指定までのプレイヤー入れ替え
    /// </summary>
    public void ChangeNext()
    {
        // Occupied slots equal PLACE_NUM minus empty ones, so with placeNum 2 and one slot
        // occupied, count = 2 - (3 - 2) = 1.
        int count = mPlaceNum - (PLACE_NUM - GetPlaceSpaceNum());
        for (int i = 0; i < count; i++)
        {
            int index = GetRandomSpaceIndex(mSelEnemyPlace.Length);
            // Takes the queue head; if the queue has run out, the head is PLACE_NONE and the slot
            // stays empty.
            mSelEnemyPlace[index] = GetEnemyWaitTopId();
        }
    }

    /// <summary>
    /// 選択内容決定
    /// </summary>
    public void DecideMoveEnemy()
    {
        int randomPlace = UnityEngine.Random.Range(0, PLACE_NUM);       // ボールを投げる配置のランダム
        if (mSelEnemyPlace[randomPlace] == PLACE_NONE)          // 選択を解除していれば、
        {
            for (int i = 0; i < mSelEnemyPlace.Length; i++)     // 配置されている内容で更新
            {
                if (mSelEnemyPlace[i] != PLACE_NONE)
                {
                    // Falls back to the lowest occupied slot; if every slot is empty, the mover
                    // becomes PLACE_NONE.
                    randomPlace = i;
                    break;
                }
            }
        }
        mSelEnemyMove = mSelEnemyPlace[randomPlace];
        mSelEnemyPlace[randomPlace] = PLACE_NONE;               // ボールを投げる事が決まった場所を無効化
        // Uses the slot position copied in Init.
        mSelEnemyStartPos = mSelEnemyPlacePos[randomPlace];     // 配置の敵の開始位置の選択

        Transform points = mStage.enemyEndPoints;
        // Move types other than 0 and 1 leave the previous target unchanged.
        switch (mMoveType)
        {
            case 0:                                             // 先頭の順番の目標位置に飛ばす
                // The target shares the slot index, so slot 2 aims at end-point child 2.
                mSelEnemyTargetPos = points.GetChild(randomPlace).position;
                break;
            case 1:                                             // ランダム位置に飛ばす
                int randomTarget = UnityEngine.Random.Range(0, points.childCount); // 同上。ランダムで飛ばす位置を選択
                mSelEnemyTargetPos = points.GetChild(randomTarget).position;
                break;
        }
    }

    /// <summary>
    /// ボールを投げた敵を待機の最後に移動させる
    /// </summary>
    public void MovePlayerToWaitLast()
    {
        for (int i = 0; i < mSelEnemyWait.Length; i++)
        {
            // The first PLACE_NONE is the queue tail because GetEnemyWaitTopId shifts entries
            // forward; if no entry is empty, the id is not stored.
            if (mSelEnemyWait[i] == PLACE_NONE)
            {
                mSelEnemyWait[i] = mSelEnemyMove;   // 待機の最後に追加
                break;
            }
        }
        mSelEnemyMove = PLACE_NONE;                 // 動く対象は無効化
    }

    public int GetMovePlayerId()
    {
        return mSelEnemyMove;
    }

    /// <summary>
    /// IDから、敵が待機の何番目に位置しているか取得
    /// </summary>
    /// <param name="id">エネミーID</param>
    /// <returns>待機の位置インデックス</returns>
    public int GetEnemyWaitId(int id)
    {
        // An absent id yields 0, the same as the queue front; GetWaitPlaceId returns PLACE_NONE
        // instead.
        int place = 0;
        for (int i = 0; i < mSelEnemyWait.Length; i++)
        {
            if (mSelEnemyWait[i] == id)
            {
                place = i;
                break;
            }
        }
        return place;
    }

    /// <summary>
    /// idが、動く人か判定
    /// </summary>
    public bool IsMovePlayer(int id)
    {
        bool isMove = false;
        if (mSelEnemyMove == id)
        {
            isMove = true;
        }
        return isMove;
    }

    /// <summary>
    /// idが、配置される人か判定
    /// </summary>
    public bool IsPlacePlayer(int id)
    {
        bool isPlace = false;
        for (int i = 0; i < mSelEnemyPlace.Length; i++)
        {
            if (mSelEnemyPlace[i] == id)
            {
                isPlace = true;
                break;
            }
        }
        return isPlace;
    }

    /// <summary>
    /// 待機場所取得
    /// </summary>
    public int GetWaitPlaceId(int id)
    {
        int placeId = PLACE_NONE;
        for (int i = 0; i < mSelEnemyWait.Length; i++)
        {
            if (mSelEnemyWait[i] == id)
            {
                placeId = i;
                break;
            }
        }
        return placeId;
    }

    /// <summary>
    /// 配置の空いてる数を取得
    /// </summary>
    /// <returns>配置できる数</returns>
    private int GetPlaceSpaceNum()
    {
        int spaceNum = 0;
        for (int i = 0; i < mSelEnemyPlace.Length; i++)
        {
            if (mSelEnemyPlace[i] == PLACE_NONE)
            {
                spaceNum++;
            }
        }
        return spaceNum;
    }

    private int GetRandomSpaceIndex(int placeCount)
    {
        // With slots [A,-,-], draws 0 and 1 both give slot 1 and draw 2 gives slot 2, so slot 1 is
        // chosen two times in three.
        int randomPlace = UnityEngine.Random.Range(0, placeCount);
        if (mSelEnemyPlace[randomPlace] != PLACE_NONE)
        {
            for (int i = 0; i < mSelEnemyPlace.Length; i++)
            {
                if (mSelEnemyPlace[i] == PLACE_NONE)
                {
                    randomPlace = i;
                    break;
                }
            }
        }
        return randomPlace;
    }

    /// <summary>
    /// 待機の先頭を取得
    /// </summary>
    /// <returns>待機の先頭ID</returns>
    private int GetEnemyWaitTopId()
    {
        // Pops the front by shifting entries left and emptying the last, e.g. [2,3,4] becomes
        // [3,4,-1] and 2 is returned.
        int topId = mSelEnemyWait[0];
        for (int i = 0; i < mSelEnemyWait.Length - 1; i++)
        {
            mSelEnemyWait[i] = mSelEnemyWait[i + 1];
        }
        mSelEnemyWait[mSelEnemyWait.Length - 1] = PLACE_NONE;
        return topId;
    }

    // ゲッター群。データにアクセスするのに使用
    public PassCheckPoint GetEndLine()
    {
        return mStage.endLine;
    }

    public Vector3 GetPlayerPos()
    {
        return mStage.playerPosition.position;
    }

    public Vector3 GetEnemyPlacePos(int id)
    {
        for (int i = 0; i < mSelEnemyPlace.Length; i++)
        {
            if (mSelEnemyPlace[i] == id)
            {
                return mSelEnemyPlacePos[i];
            }
        }
        // Returns Vector3.zero when the id holds no slot.
        return Vector3.zero;
    }

    public Vector3 GetEnemyStartPos()
    {
        return mSelEnemyStartPos;
    }

    public Vector3 GetEnemyTargetPos()
    {
        return mSelEnemyTargetPos;
    }

    public Vector3 GetEnemyWaitPos(int order)
    {
        Vector3 nextPos = mStage.enemyWaitPosition.position;
        if (order != 0)
        {
            // Queue positions line up along +x, 2 units apart: order 3 sits at x + 6.
            nextPos.x += 2.0f * order;
        }
        return nextPos;
    }

    // チュートリアルとして、データの変更を行う
    public void SetPlaceInfo(TacklePlaceInfo info)
    {
        Transform wkObj;
        Transform wkChildObj;

        // 開始ライン
        float start_half_width = info.startLineWidth / 2.0f;
        float start_end_point_pos = info.startLineWidth / 3.0f;
        wkObj = transform.FindChild("Object/StartLine/0");
        wkObj.localPosition = info.startLinePos;
        wkChildObj = wkObj.GetChild(0);
        wkChildObj.localPosition = new Vector3(-start_half_width, 0.0f, 0.0f);
        wkChildObj = wkObj.GetChild(1);
        wkChildObj.localPosition = new Vector3(start_half_width, 0.0f, 0.0f);
        wkChildObj = wkObj.GetChild(2);
        // Child 2 starts at the left end, raised by 0.01, with its z scale stretched to the line
        // width.
        wkChildObj.localPosition = new Vector3(-start_half_width, 0.01f, 0.0f);
        wkChildObj.localScale = new Vector3(1.0f, 1.0f, info.startLineWidth);
        wkChildObj = wkObj.GetChild(3);
        {
            Transform point = wkChildObj.GetChild(0);
            point.localPosition = new Vector3(-start_half_width + (start_end_point_pos * 1), 0.0f, 0.0f);
            point = wkChildObj.GetChild(1);
            point.localPosition = new Vector3(-start_half_width + (start_end_point_pos * 2), 0.0f, 0.0f);
        }

        // 終了ライン
        float end_harf_width = info.endLineWidth / 2.0f;
        wkObj = transform.FindChild("Object/EndLine/0");
        wkObj.localPosition = info.endLinePos;
        wkChildObj = wkObj.GetChild(0);
        wkChildObj.localPosition = new Vector3(-end_harf_width, 0.0f, 0.0f);
        wkChildObj = wkObj.GetChild(1);
        wkChildObj.localPosition = new Vector3(end_harf_width, 0.0f, 0.0f);
        wkChildObj = wkObj.GetChild(2);
        wkChildObj.localPosition = new Vector3(-end_harf_width, 0.01f, 0.0f);
        wkChildObj.localScale = new Vector3(1.0f, 1.0f, info.endLineWidth);

        // 位置
        wkObj = transform.FindChild("Position");

        // 選手
        wkChildObj = wkObj.FindChild("Player/0");
        wkChildObj.localPosition = info.playerPos;

        // エネミー開始位置
        Transform points = wkObj.FindChild("Enemy/StartPoints/0");
        // info.enemyStartPos needs an entry for each child here; the end-point loop below has the
        // same need for info.enemyEndPos.
        for (int i = 0; i < points.childCount; i++)
        {
            wkChildObj = points.GetChild(i);
            wkChildObj.localPosition = info.enemyStartPos[i];
        }

        // エネミー終了位置
        points = wkObj.FindChild("Enemy/EndPoints/0");
        for (int i = 0; i < points.childCount; i++)
        {
            wkChildObj = points.GetChild(i);
            wkChildObj.localPosition = info.enemyEndPos[i];
        }

        // エネミー待機位置
        points = wkObj.FindChild("Enemy/WaitPoints/0");
        points.localPosition = info.enemyWaitPos;
    }
}
}
