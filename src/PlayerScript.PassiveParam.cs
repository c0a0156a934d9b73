/*
 * Helpers for a player's passive skills. One rotates a kick direction about the vertical axis.
 * Skill records for six slots are looked up by ID into passiveSkillDataList, and one of each
 * slot's two effects is copied into a 6×5 buffer of parameter boosts. InitPassiveParam must run
 * before the buffer setters, which index the arrays it creates. Skill names pass through a
 * six-entry ring read in write order, and a phase check lists which move phases allow a passive
 * skill.
 */
using Soccer.Common;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Soccer.Common;


/// <summary>
/// プレイヤー管理スクリプト.
/// </summary>
 public partial class PlayerScript : MonoBehaviour
{
  /// <summary>
  /// キックの方向を変化させる
  /// </summary>
  /// <returns></returns>
  /// <param name="dirXZNml">DirX ZN ml.</param>
  /// <param name="ang">Ang.</param>
  private Vector3 KickDirDisplace( Vector3 dirXZNml,float ang ) {
    // Heading angle in degrees, measured from +Z toward +X, so (0,0,1) gives 0 and (1,0,0) gives
    // 90.
    float a = Mathf.Atan2 ( dirXZNml.x , dirXZNml.z ) * Mathf.Rad2Deg ;
    a += ang;
    if ( a < 0.0f ) {
      a += 360.0f ;
    }
    // Sin and Cos below accept any angle, so this wrap only normalises the stored value. Example:
    // heading 0 with ang 90 gives a = 90, so x = 1 and z = 0.
    a = a % 360.0f ;
    
    dirXZNml.x = Mathf.Sin ( a * Mathf.Deg2Rad ) ;
    dirXZNml.z = Mathf.Cos ( a * Mathf.Deg2Rad ) ;
    
    // Y is kept from the input, so a nonzero Y shortens the XZ part after normalising.
    return ( dirXZNml.normalized ) ;
  }

  //================================================
  // パラメータ上昇値のバッファにデータをセットする.
  // 引数： passiveIndex パッシブスキルのスロット位置(前,後).
  //        dataIndex 受け取るデータのインデックス.
  //================================================
  public void SetPassiveParamBufData( int passiveIndex, int dataIndex ){
    PlayerScript.PARAM_BUF_NO n = PlayerScript.PARAM_BUF_NO.NON;
    PlayerScript.PASSIVE_CALK_TYPE t = PlayerScript.PASSIVE_CALK_TYPE.ADD;
    float v  = 0;
    float tm = 0;
    switch (dataIndex)
    {
      case 0:
        n  = (PlayerScript.PARAM_BUF_NO)(passiveSkillDataList[passiveIndex].Name0);
        t  = (PlayerScript.PASSIVE_CALK_TYPE)(passiveSkillDataList[passiveIndex].CalkType0);
        v  = passiveSkillDataList[passiveIndex].Val0;
        tm = passiveSkillDataList[passiveIndex].Time0;
        break;
      case 1:
        n  = (PlayerScript.PARAM_BUF_NO)(passiveSkillDataList[passiveIndex].Name1);
        t  = (PlayerScript.PASSIVE_CALK_TYPE)(passiveSkillDataList[passiveIndex].CalkType1);
        v  = passiveSkillDataList[passiveIndex].Val1;
        tm = passiveSkillDataList[passiveIndex].Time1;
        break;
      // Only data entries 0 and 1 exist in a skill record, so any other index leaves the buffer
      // untouched.
      default: return; 
    }
    passiveParamBufData[passiveIndex][dataIndex].name = n;
    passiveParamBufData[passiveIndex][dataIndex].type = t;
    // Stored as a fraction: a value of 25 becomes 0.25.
    passiveParamBufData[passiveIndex][dataIndex].val  = v /100f;
    // A zero or negative duration in the skill data means the boost never runs out.
    if( tm <= 0) {
      passiveParamBufData[passiveIndex][dataIndex].time = PARAM_BUF_TIME_INFINITY;
    }
    else{
      passiveParamBufData[passiveIndex][dataIndex].time = tm;
    }
  }
   
   
  

  	//===============================
  	// パラメータ上昇値管理変数配列の初期化   ★追加.
  	//===============================
  	public void InitPassiveParam()
  	{
  		//パッシブスキルのデータ初期化
  		InitPassiveParamFlag = true;
  		// Slots with no skill ID, or with an ID the lookup does not find, keep the array's default
  		// element.
  		passiveSkillDataList = new Soccer.Common.PassiveSkillDataModel.Param[ 6 ];	//パラメータ値を格納するための配列
  		for ( int i = 0 ; i < 6 ; i++ )
  		{
  			//stsにパッシブスキルIDが入っていなかったら処理しない
  			if ( Param.passiveSkill[i] <= 0 ) continue;
  		
  			//パッシブスキルDB取得
  			if ( !Singleton<GameManagerScript>.I.PassiveSkillsData.TryGetValue ( Param.passiveSkill[i] , out passiveSkillDataList[i] ) )
  			{
  				//スキルデータがFPに反映されていない状態
  				continue;
  			}
  		}
      
    //配列作成
    passiveParamBufData = new PlayerScript.ParamBufData[6][];
    // Each slot gets five buffer entries, but SetPassiveParamBufData only writes entries 0 and 1.
    for (int i = 0; i < 6; i++)
    {
      passiveParamBufData[i] = new PlayerScript.ParamBufData [5];
      for ( int j = 0 ; j < 5 ; j++) {
          passiveParamBufData [i][j] = new PlayerScript.ParamBufData ();
      }
    }    
  }	
  

    /// <summary>
    /// パッシブスキルのパラメータ増加をストップする
    /// </summary>
    /// <param name="passiveIndex">スロット位置</param>
    /// <param name="dataIndex">0か1 </param>
    public void EndPassiveParamBufData( int passiveIndex, int dataIndex )
    {
        // Sets the remaining time to zero, which differs from the infinity marker used for skills
        // without a duration.
        passiveParamBufData[ passiveIndex ][ dataIndex ].time = 0;
    }
    
    public void passiveNameDispSet( string Name ){
      // The writer never checks the reader, so more than six unread names will overwrite unread
      // ones.
      passiveName[passiveWritePtr] = Name;
      passiveWritePtr++ ;
      if (passiveWritePtr >= 6)
        {
            passiveWritePtr = 0;
        }
        
    }

   public string passiveNameReadSet() {
      string str = string.Empty;
      if ( passiveWritePtr != passiveReadPtr ) {    //! 書き込みポインタと読み出しポインタが同じならば表示しない（まだ書いてない）.
         str = passiveName[passiveReadPtr];
         passiveReadPtr++; 
         if ( passiveReadPtr >= 6 ) { 
            passiveReadPtr = 0;
        }
      }
      // When nothing is waiting, this returns an empty string.
      return str ;
    }
    /// <summary>
	/// パッシブスキルのフェイズ処理.
	/// </summary>
	private	void ph0_PassiveSkill()
	{
	}
   
    /// <summary>
	/// パッシブスキル発動可能チェック.
	/// </summary>
	private	bool passivePhaseCheck()
	{
		//コントロール状態だったら.
		if ( mPhase0 == PlMovePhase.PLM_CONTROL ) 
		{
			return true ;
		}
		//入力待ち状態だったら.
		if ( PlMovePhase.PLM_INPUT == mPhase0 ) 
		{
			return true ;
		}
		//ゲーム開始待ち状態だったら.
		if ( mPhase0 == PlMovePhase.PLM_TIME_WAIT ) 
		{
			return true ;
		}
		//(同じフレームで更新を迎えたら走る処理でゲーム開始時を失敗状態にする為)走り状態だったら.
		if ( mPhase0 == PlMovePhase.PLM_RUN ) 
		{
			return true ;
		}
		//キーパー待機状態だったら. 追加
		if ( mPhase0 == PlMovePhase.PLM_GK_GUARD ) 
		{
			return true ;
		}
		// Every other phase blocks passive skills.
		return false;
	}
}
