using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Image切り替えクラス
/// </summary>
[RequireComponent(typeof(Image))]
public class ImageSelector : MonoBehaviour
{
    [SerializeField]
    private Sprite[] images;

    /// <summary>
    /// 登録されているSpriteの数
    /// </summary>
    public int ImageCount
    {
        get { return images.Length; }
    }

    /// <summary>
    /// Imageの切り替え
    /// </summary>
    /// <param name="pos"> 登録されているSpriteの配列のインデックス </param>
    /// <returns> 切り替え成功ならTrue </returns>
    public bool SetImage(int pos)
    {
        // Negative, out-of-range or null entries hide the Image rather than throwing an error.
        if( pos < 0 || pos >= images.Length || images[pos] == null )
        {
            GetComponent<Image>().enabled = false;
            return false;
        }

        GetComponent<Image>().enabled = true;
        GetComponent<Image>().sprite = images[pos];
        return true;
    }


}
