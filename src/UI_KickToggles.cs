/*
 * Builds a row of toggles, one per kick name, by cloning a hidden template under a parent.
 * SetToggles destroys the previous clones, then AddToggle clones the template for each index,
 * picks its check sprite from the kick type and greys it out when not enabled. Turning a toggle on
 * reports its index through onClickToggle.
 */
using System;
using Soccer.Common.Util;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Text = UnityEngine.UI.Text;

/// <summary>
/// キックモードを上のだんのToogleに差し込むクラス
/// </summary>
public class UI_KickToggles : MonoBehaviour
{
    /// <summary>
    /// Receives the index of a toggle that has just been turned on.
    /// </summary>
    public Action<int> onClickToggle; //Toogleを押したときの処理　少々複雑なためメソッドではなくActionを使用している

    [SerializeField] GameObject m_TogglePrefab; // Toggleプレハブ 1つのToogleのイメージ
    [SerializeField] GameObject m_ToggleParent; // Togleの親
    [SerializeField] Sprite[] m_CheckImages; // キックモード別　画像配列
    readonly List<Toggle> m_Toggle = new List<Toggle>();

    void Awake()
    {
        m_TogglePrefab.SetActive(false);
    }

    public void SetToggles(string[] kicknames, bool[] kickenables,int[] kicktypes, int defaultId)
    {
        // 初期化
        foreach (Transform child in m_ToggleParent.transform)
        {
            // The template lives under the same parent, so it is skipped to keep it available for
            // cloning.
            if (child == m_TogglePrefab.transform || child == m_ToggleParent.transform)
            {
                continue; // プレハブ、親はダメよ
            }
            // Destroy takes effect at the end of the frame, so the old toggles still exist while
            // the new ones are added.
            Destroy(child.gameObject);
        }

        for (var index = 0; index < kicknames.Length; ++index)
        {
            var name = kicknames[index];

            // toggleの有効無効　キックのタイプ
            var enable = true;
            // Missing or short arrays fall back to enabled and type 0: with three names and two
            // enable flags, the third toggle is enabled.
            if (kickenables != null && index < kickenables.Length)
            {
                enable = kickenables[index];
            }

            int type = 0;
            if (kicktypes != null && index < kicktypes.Length)
            {
                type = kicktypes[index];
            }

            AddToggle(index, name, enable, type, defaultId);
        }
    }

    /// <summary>
    /// キック変更用のトグルを追加
    /// </summary>
    /// <param name="id">Identifier.</param>
    /// <param name="msg">Message.</param>
    /// <param name="isInteratable">If set to <c>true</c> is interatable.</param>
    /// <param name="defaultId">Default identifier.</param>
    void AddToggle(int id, string msg, bool isInteratable,int kicktype, int defaultId)
    {
        // プレハブ生成
        var go = this.InstantiateChild(m_TogglePrefab, m_ToggleParent);
        go.SetActive(true);

        var toggle = go.GetComponent<Toggle>();
        //Toogleを押されたときの処理
        toggle.onValueChanged.AddListener(isOn => {
            // Actionがnullじゃなかったら実行 (引数 id)
            if(isOn == true){
                // id is captured per toggle, so each one reports its own index.
                Soccer.Common.Util.Action.Call(onClickToggle, id);
            }
        });

        toggle.GetComponentInChildren<Text>().text = msg;

        Image image = toggle.transform.FindChild("Check").GetComponent<Image>();
        // kicktype indexes m_CheckImages directly, so it must be below the array length.
        image.sprite = m_CheckImages[kicktype];
        image.enabled = false;

        // 初期値
        if (id == defaultId)
        {
            // Setting isOn after the listener is attached raises onValueChanged when the value
            // changes, so onClickToggle can fire for defaultId during setup.
            toggle.isOn = true;
        }

        // 押せるか
        toggle.interactable = isInteratable;
        // Every graphic in the toggle, text included, is painted with the toggle's normal or
        // disabled color, so a disabled kick looks greyed out as a whole.
        var images = toggle.GetComponentsInChildren<Graphic>();
        for (var i = 0; i < images.Length; ++i)
        {
            if (isInteratable)
            {
                images[i].color = toggle.colors.normalColor;
            }
            else
            {
                images[i].color = toggle.colors.disabledColor;
            }
        }

        // 参照保持
        m_Toggle.Add(toggle);
    }
}
