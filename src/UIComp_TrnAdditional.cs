/*
 * Shows training counters on a quiz dialog: a combo number with short scale animations, a max
 * combo text, and a keyed set of item rows built from a text template or an image template. Every
 * AddValue overload checks the key first and returns false without creating anything when the key
 * is already used. Each created row is wrapped in a TextValuePair that writes its count into the
 * row's number text, and GetValue hands that pair out so callers can update it. ChangeMode picks
 * which extra count object appears, and ResetComboValue sets the combo, the max combo and every
 * registered value back to zero.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Soccer.UI.Dialog;
using DG.Tweening;
using Training.UI;
using Soccer.Common;
using Text = UnityEngine.UI.Text;

/// <summary>
/// クイズダイアログに表示するコンポーネント
/// 
/// カテゴリによって変化する表示は外部から制御できるようにしていく
/// </summary>
public class UIComp_TrnAdditional : MonoBehaviour {
    [SerializeField] GameObject itemTextPrefab;
    [SerializeField] GameObject itemImagePrefab;
    [SerializeField] GameObject itemsParent;

    [SerializeField] GameObject m_ScoreDummy;

    [SerializeField] UI_SpriteNum m_Combo;
    [SerializeField] Text m_MaxCombo;

    [SerializeField] GameObject m_ballCountObject;
    [SerializeField] UI_SpriteNum m_ballCountSprite;
    [SerializeField] Text m_ballCountText;

    [SerializeField] GameObject m_relayCountObject;

    /// <summary>
    /// One entry per caller-chosen key; entries are never removed, so a key can be registered only
    /// once for this component's lifetime.
    /// </summary>
    readonly Dictionary<int, IValuePair> comps = new Dictionary<int,IValuePair>();

    void Start()
    {
        // Templates are kept inactive; AddValue activates one briefly while cloning it.
        itemTextPrefab.SetActive(false);
        itemImagePrefab.SetActive(false);
    }


    public void ShowDummy(bool isShow){
        m_ScoreDummy.SetActive(isShow);
    }

    /// <summary>
    /// キックとかドリブルは使わないかもしれないから種類で分ける
    /// </summary>
    public void ChangeMode(TrainingUI.MODE mode){
        // Both count objects are hidden first, so each mode shows at most one of them.
        m_ballCountObject.SetActive(false);
        m_relayCountObject.SetActive(false);
        switch (mode)
        {
            case TrainingUI.MODE.DRIBBLE_RELAY:
                m_relayCountObject.SetActive(true);    
                break;

            case TrainingUI.MODE.NEWSHOOT:
                m_ballCountObject.SetActive(true);
                break;
            // Any other mode shows the item rows; the two special modes leave itemsParent as it
            // already was.
            default:
                itemsParent.SetActive(true);
                break;
        }
    }


    /// <summary>
    /// コンボ数変更時のアニメーション種別
    /// </summary>
    public enum AnimType{
        UP,
        DOWN,
        NONE,
    }

    /// <summary>
    /// コンボ数をセット
    /// </summary>
    /// <param name="value"></param>
    public void SetCombo(int value, AnimType type = AnimType.UP)
    {
        // The number changes at once; only the scale is animated.
        m_Combo.Value = value;

        // Finishes any scale tween still running on m_Combo, snapping it to its end state, so a
        // new pop starts from normal size.
        DOTween.Complete(m_Combo);
        switch (type)
        {
            case AnimType.UP:
                // A change to zero gets no pop, so resetting the combo stays quiet.
                if (value > 0)
                {
                    // Scales to 1.5 in 0.1 s and back through two yoyo loops; SetTarget ties the
                    // tween to m_Combo so the Complete call above finds it.
                    m_Combo.transform.DOScale(1.5f, 0.1f).SetLoops(2, LoopType.Yoyo).SetTarget(m_Combo);
                }
                break;

            case AnimType.DOWN:
                // A drop shrinks to 0.5 and back the same way; NONE plays no animation.
                m_Combo.transform.DOScale(0.5f, 0.1f).SetLoops(2, LoopType.Yoyo).SetTarget(m_Combo);
                break;
        }
    }
        

    /// <summary>
    /// 最大コンボ数をセット
    /// </summary>
    /// <param name="value"></param>
    public void SetMaxCombo(int value)
    {
        m_MaxCombo.text = value.ToString();
    }

    /// <summary>
    /// 値を登録
    /// </summary>
    public bool AddValue(int key, string format, int value = 0)
    {
        if (!comps.ContainsKey(key))
        {
            // 生成
            itemTextPrefab.SetActive(true);
            // The template is made active just for the clone so the new row starts active, then
            // switched off again below.
            var newObj = this.InstantiateChild(itemTextPrefab, itemsParent);
            // The name text receives format as a header, while the number text is written by the
            // pair itself.
            TextValuePair pair = new TextValuePair(
                newObj.transform.FindChild("TextName").GetComponent<Text>(),
                newObj.transform.FindChild("TextNum").GetComponent<Text>(),
                format,
                value);
            comps.Add(key, pair);
            itemTextPrefab.SetActive(false);
            return true;
        }
        else
        {
            // Duplicate key: nothing is created and the existing row is untouched.
            return false;
        }
            
    }

    public bool AddValue(int key, Sprite spr, string format, int value)
    {
        if (!comps.ContainsKey(key))
        {
            itemImagePrefab.SetActive(true);
            var newObj = this.InstantiateChild(itemImagePrefab, itemsParent);
            // Image rows have no name text, so the pair gets null for it and format is shown
            // nowhere.
            newObj.GetComponentInChildren<Image>().sprite = spr;
            TextValuePair pair = new TextValuePair(
                null,
                newObj.transform.FindChild("TextNum").GetComponent<Text>(),
                format,
                value);
            comps.Add(key, pair);
            itemImagePrefab.SetActive(false);
            return true;
        }
        else
        {
            return false;
        }
    }


    //PathだとResourcesから検索してるし
    public bool AddValueRes(int key, string imgPath, string format, int value)
    {
        if (!comps.ContainsKey(key))
        {
            itemImagePrefab.SetActive(true);
            var newObj = this.InstantiateChild(itemImagePrefab, itemsParent);
            // Loads the sprite from Resources by path, unlike the string overload below, which
            // goes through SetAssetBundleSprite.
            newObj.GetComponentInChildren<Image>().sprite = Resources.Load<Sprite>(imgPath);
            TextValuePair pair = new TextValuePair(
                null,
                newObj.transform.FindChild("TextNum").GetComponent<Text>(),
                format,
                value);
            comps.Add(key, pair);
            itemImagePrefab.SetActive(false);
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool AddValue(int key, string imgPath, string format, int value)
    {
        if (!comps.ContainsKey(key))
        {
            itemImagePrefab.SetActive(true);
            var newObj = this.InstantiateChild(itemImagePrefab, itemsParent);
            newObj.GetComponentInChildren<Image>().SetAssetBundleSprite(imgPath);

            TextValuePair pair = new TextValuePair(
                null,
                newObj.transform.FindChild("TextNum").GetComponent<Text>(),
                format,
                value);
            comps.Add(key, pair);
            itemImagePrefab.SetActive(false);
            return true;
        }
        else
        {
            return false;
        }
    }



    /// <summary>
    /// Registers a pair built elsewhere; no row is created here.
    /// </summary>
    public bool AddValue(int key, IValuePair pair)
    {
        if (!comps.ContainsKey(key))
        {
            comps.Add(key, pair);
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 値を取得
    /// </summary>
    public IValuePair GetValue(int key)
    {
        return comps.GetValueOrNull(key);
    }

    /// <summary>
    /// 初期化
    /// Dictionaryが入っているため
    /// </summary>
    public void ResetComboValue(){
        // The combo goes to 0 with AnimType.NONE, so the reset plays no animation.
        SetCombo(0, AnimType.NONE);
        SetMaxCombo(0);
        // Only the values change, not the dictionary, so indexing by key inside the loop is
        // allowed.
        foreach (var key in comps.Keys) {
            comps[key].SetValue(0,false);
        }
    }


    public interface IValuePair {
        void SetValue(int i, bool isAnim = true);
        /// <summary>
        /// Called through this interface with no argument, AddValue adds 1; TextValuePair's own
        /// method has no default.
        /// </summary>
        void AddValue(int dev = 1);
        void ResetValue();
    }
        
    public class TextValuePair : IValuePair {
        /// <summary>
        /// Rich text with a smaller × before the number: SetValue(3) writes
        /// "&lt;size=18&gt;×&lt;/size&gt;3".
        /// </summary>
        public const string NUM_FORMAT = "<size=18>×</size>{0}";
        public Text textNum;
        public string HeaderText;
        public int val;

        public TextValuePair(Text h, Text n, string ht, int v) {
            // Image rows pass null here and so have no header.
            if(h!=null){
                h.text = ht;
            }
            textNum = n;
            val = v;
            ResetValue();
        }

        public void SetValue(int i, bool isAnim = true) {
            val = i;
            textNum.text = string.Format(NUM_FORMAT, val);
        }

        public void AddValue(int div) {
            // Example: with val 4, AddValue(2) sets val to 6 and shows ×6.
            SetValue(val + div);
        }

        public void ResetValue() {
            SetValue(0,false);
        }
    }
}
