/*
 * Base for server responses and master data: every model gets the common response fields, and
 * Load<T> reads JSON from Resources at the path a subclass supplies, then runs Apply.
 */
using System;
using System.Collections.Generic;
using Soccer.Common;
using UnityEngine;

/// <summary>
/// モデルの基底. サーバー応答の共通項目とマスターデータ(Resources/json)の読み込み
/// </summary>
[Serializable]
public abstract class BaseModel
{
	public Error error = new Error();
	public string url;
	public UpdateAppModel.Param updateApp;
	public List<PopupModel.Param> popups;
	public WebViewModel.Param webView;
	public string userHash;
	/// <summary>
	/// Version updates that AssetBundleManager.UpdateVersionInfoJSON writes into the saved version
	/// table.
	/// </summary>
	public List<BundleInfoVersionModelAbstract.Param> abv;
	public int review;

	/// <summary>
	/// カラム名 -> Paramのフィールド名
	/// </summary>
	public virtual Dictionary<string, string> GetColumnNameConverterDictionary()
	{
		return new Dictionary<string, string>();
	}

	/// <summary>
	/// マスターデータのResources内のパス. なければnull
	/// </summary>
	public virtual string GetResourcePath(int id = 0)
	{
		return null;
	}

	/// <summary>
	/// 受信後にデータを適用する
	/// </summary>
	public virtual void Apply()
	{
	}

	public bool IsShowWebView()
	{
		// An empty Url counts the same as no web view.
		return webView != null && !string.IsNullOrEmpty(webView.Url);
	}

	/// <summary>
	/// GetResourcePath のマスターデータを読み込む. なければnull
	/// </summary>
	public static T Load<T>(int id = 0) where T : BaseModel, new()
	{
		// A throwaway instance exists only to ask for the resource path.
		TextAsset asset = Resources.Load<TextAsset>(new T().GetResourcePath(id));
		if (asset == null)
		{
			return null;
		}
		T model = JSONSerializer.Deserialize<T>(asset.text);
		// Apply runs after deserializing, so overrides can derive data from the filled fields.
		model.Apply();
		return model;
	}
}
