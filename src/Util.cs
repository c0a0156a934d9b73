/*
 * The nested classes inherit the Soccer.Common.Util types so callers can reach them through this
 * class. ClearTemporaryCache deletes the cache folder's top-level files, then removes each
 * subfolder recursively, and does nothing if the folder is missing.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// 名前空間 Soccer.Common.Util を取り込まずに Util.Action などと書く呼び出し側のための入口。
/// </summary>
public class Util
{
	public class Action : Soccer.Common.Util.Action { }
	public class Log : Soccer.Common.Util.Log { }
	public class Mail : Soccer.Common.Util.Mail { }

	// 一時キャッシュ(temporaryCachePath)の中身を消す
	public static void ClearTemporaryCache()
	{
		var dir = new DirectoryInfo(Application.temporaryCachePath);
		if (!dir.Exists) return;
		foreach (var f in dir.GetFiles()) f.Delete();
		foreach (var d in dir.GetDirectories()) d.Delete(true);
	}
}
