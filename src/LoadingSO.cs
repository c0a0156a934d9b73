using UnityEngine;

/// <summary>
/// ローディング中に表示するヒントのデータ
/// </summary>
public class LoadingSO : ScriptableObject
{
}
