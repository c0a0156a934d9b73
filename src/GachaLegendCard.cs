/*
 * Drives the animation and particle scaling of one instantiated card. Create instantiates the
 * prefab, re-resolves its shaders, adds this component and sets the state whose name is later
 * fired as an Animator trigger. Awake records each child particle system's base gravity, size and
 * speed. Update then scales those values by the parent's x scale so effects follow the card's
 * size, until RestartPickup switches to a fixed scale.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ガチャゼロカードの演出を行います.
/// Rectを表示させた際のイベントや回転処理を制御します.
/// </summary>
public class GachaLegendCard : MonoBehaviour {
  /// <summary>カードの状態を表す列挙型変数.</summary>
  public enum CardState {
    Wait        = 0, //!< スライド開始前.
    Normal      = 1, //!< 通常演出.
    Pickup      = 2, //!< ピックアップ演出.
    Gacha       = 3, //!< ガチャ用演出.
    New         = 4, //!< ガチャ結果 新規入手.
    Duplicated  = 5, //!< ガチャ結果 重複.
  }

  //! 手札のステップ番号を格納します
  private int mStep0;
  //! 手札のタイマーを格納します
  private float mTimer0;
  /// <summary>
  /// 縮小後のパーティクルサイズ調整済みのフラグ.
  /// </summary>
  private bool mIsScaleAdjust;
  /// <summary>
  /// ピックアップ演出から開始するフラグ.
  /// </summary>
  private bool mIsPickup;

  /// <summary>これのTransform.</summary>
  private Transform _transform;
  //! カードの状態
  protected CardState mCardState;

  /// <summary>
  /// These are parallel lists: index i of each base-value list belongs to mListParticles[i], and
  /// all are filled together in Awake.
  /// </summary>
  protected List<ParticleSystem> mListParticles = new List<ParticleSystem>();
  protected List<float> mListStartGravityModifier = new List<float>();
  protected List<float> mListStartStartSize = new List<float>();
  protected List<float> mListStartStartSpeed = new List<float>();

  void Awake() {
    _transform = transform;
    ParticleSystem[] listParticles
      = this.gameObject.transform.GetComponentsInChildren
        <ParticleSystem>(true);
    foreach (var val in listParticles) {
      mListStartGravityModifier.Add(val.gravityModifier);
      mListStartStartSize.Add(val.startSize);
      mListStartStartSpeed.Add(val.startSpeed);
      mListParticles.Add(val);
    }
    mStep0 = 0;
    mTimer0 = 0f;
  }

  /// <summary>
  /// ピックアップカードから開始させます.
  /// </summary>
  public void RestartPickup()
  {
    mStep0 = 0;
    mTimer0 = 0f;
    mIsPickup = true;

    // スケール値の調整を行います.

    if (!this.mIsScaleAdjust) {
      Transform tarTr = this.gameObject.transform;

      // ピックアップ処理にて, 1.25f倍されるのでここで調整を行う
      float curr = 1.00f / tarTr.localScale.x;
      tarTr.localScale = new Vector3(1.25f, 1.25f, 1.25f);
      curr *= 1.25f;

      for (int i = 0 ; i < mListParticles.Count ; i++) {
        // パーティクルサイズ調整
        mListParticles[i].gravityModifier = mListStartGravityModifier[i] * curr;
        mListParticles[i].startSize       = mListStartStartSize[i]       * curr;
        mListParticles[i].startSpeed      = mListStartStartSpeed[i]      * curr;
      }

      this.mIsScaleAdjust = true;
    }

    // カードの回転値初期化
    transform.rotation = Quaternion.Euler(0.00f, 0.00f, 0.00f);
  }

  /// <summary>
  /// 各種エフェクトが格納されているパーティクルの調整を行います.
  /// </summary>
  /// <param name="tarTr">調整対象Transform.</param>
  private void UpdateEffects(Transform tarTr) {
    // Scales from the values stored in Awake rather than the current ones, so repeated calls do
    // not compound. A parent x scale of 0.5 halves every base value.
    float curr = tarTr.localScale.x;

    for (int i = 0 ; i < mListParticles.Count ; i++) {
      // パーティクルサイズ調整
      mListParticles[i].gravityModifier = mListStartGravityModifier[i] * curr;
      mListParticles[i].startSize       = mListStartStartSize[i]       * curr;
      mListParticles[i].startSpeed      = mListStartStartSpeed[i]      * curr;
    }
  }

  /// <summary>
  /// Update関数. シーン更新毎に処理が呼ばれます.
  /// </summary>
  void Update() {
    // Step 0 runs once after Awake or RestartPickup and fires the Animator trigger named after
    // mCardState, such as "Pickup". Step 1 then keeps particles matched to the parent each frame
    // unless in pickup mode.
    switch(this.mStep0) {
    case 0:
      this.mStep0++;
      if (!this.mIsPickup) {
        UpdateEffects(transform.parent);
      }

      // カードのアニメーションをセットする
      Animator anim = this.gameObject.GetComponent<Animator>();
      anim.SetTrigger(this.mCardState.ToString());
      break;
    case 1:
      if (!this.mIsPickup) {
        UpdateEffects(transform.parent);
      }
      break;
    default:
      break;
    }
  }

  /// <summary>
  /// カードの処理状態をセットします.
  /// </summary>
  public void SetState(CardState state) {
    mCardState = state;
  }

  /// <summary>
  /// GachaLegendCardを作成し設定を追加します.
  /// </summary>
  /// <param name="ownerGo">設定対象.</param>
  /// <param name="legCardGo">レジェンドカードプレハブ.</param>
  /// <param name="cardState">カードの状態.</param>
  /// <returns>レジェンドカードのGameObject.</returns>
  public static GameObject Create(
    GameObject ownerGo,
    GameObject legCardGo,
    CardState cardState = CardState.Wait) {
    GameObject legGo = GameObject.Instantiate(legCardGo);

    ResetShader(legGo);

    TransformTool.SetLayerNo(legGo.transform, 0);  // 0はデフォルト
    GachaLegendCard legCard = legGo.AddComponent<GachaLegendCard>();
    // The state is set right after the component is added and is first read by Update to choose
    // the Animator trigger.
    legCard.SetState(cardState);

    ownerGo.SetChild(legGo, true);

    return legGo;
  }

  /// <summary>
  /// 指定したゲームオブジェクト配下のシェーダーをリセットします.
  /// </summary>
  /// <param name="go">指定したゲームオブジェクト.</param>
  public static void ResetShader(GameObject go) {
    Renderer[] rendererList =
      go.GetComponentsInChildren<Renderer>(true);

    for (int i = 0, max = rendererList.Length; i < max; i++) {
      Renderer renderer = rendererList[i];

      // Each material's shader is replaced by the one Shader.Find returns for the same name.
      for (int j = 0; j < renderer.materials.Length; j++) {
        renderer.materials[j].shader =
          Shader.Find(renderer.materials[j].shader.name);
      }
    }
  }
}
