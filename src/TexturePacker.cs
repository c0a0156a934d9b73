/*
 * Composites several textures into one square image. Each AddTex call appends one entry to four
 * parallel lists (texture, paste rectangle, material and color) that share an index. MakeRenderTex
 * clears a temporary RenderTexture, draws every entry in insertion order in pixel space and hands
 * the target to a callback. Make reads that target back into a Texture2D and then frees it.
 * Entries that use the internal "dummy" material are drawn plainly; all others are drawn through
 * their own material and color.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// テクスチャ合成提供クラス.
/// </summary>
public class TexturePacker
{
  /// <summary>dummyマテリアル</summary>
  private Material mDummyMat = null;
  /// <summary>テクスチャ配列</summary>
  private List<Texture> mListTex = new List<Texture>();
  /// <summary>UV情報配列</summary>
  private List<PasteUV>     mListClipUV     = new List<PasteUV>();
  /// <summary>
  /// Entry i of every list belongs to the same AddTex call, so the lists are only grown together
  /// and cleared together.
  /// </summary>
  private List<Material>    mListMaterial   = new List<Material>();
  private List<Color>				mListColor = new List<Color>();
  /// <summary>
  /// UV情報.
  /// </summary>
  public class PasteUV
  {
    public float su = 0.0f;
    public float sv = 0.0f;
    public float eu = 0.0f;
    public float ev = 0.0f;
    public PasteUV(float su, float sv, float eu, float ev) {
      this.su = su;
      this.sv = sv;
      this.eu = eu;
      this.ev = ev;
    }
  }

  /// <summary>
  /// コンストラクタ.
  /// </summary>
  public TexturePacker()
  {
    // Shared fallback material. DrawTextureUV tests its name, "dummy", to pick the plain draw
    // path.
    mDummyMat = new Material(Shader.Find("Unlit/Texture"));
    mDummyMat.name = "dummy";
    
    Clear();
  }

    /// <summary>
    /// テクスチャ追加.
    /// </summary>
    /// <param name="tex">テクスチャ</param>
    /// <param name="su">左上U</param>
    /// <param name="sv">左上V</param>
    /// <param name="eu">右下U</param>
    /// <param name="ev">右下V</param>
    public void AddTex(Texture tex, float su, float sv, float eu, float ev = 0f)
    {
        // A null texture adds nothing, which keeps the lists aligned. ev defaults to 0, the bottom
        // edge.
        if (tex == null) return;

        mListTex.Add(tex);
        mListClipUV.Add(new PasteUV(su, sv, eu, ev));
        mListMaterial.Add(mDummyMat);
		mListColor.Add(Color.clear);
    }

    /// <summary>
    /// テクスチャ追加.
    /// </summary>
    /// <param name="tex">テクスチャ</param>
    /// <param name="su">左上U</param>
    /// <param name="sv">左上V</param>
    /// <param name="eu">右下U</param>
    /// <param name="ev">右下V</param>
    public void AddTex(Texture2D tex, float su, float sv, float eu, float ev, Material material, Color color)
    {
      mListTex.Add(tex);
      mListClipUV.Add(new PasteUV(su, sv, eu, ev));
      // A null material falls back to the dummy, so that entry is drawn without material or color.
      // A null texture is stored here but skipped at draw time.
      mListMaterial.Add(material == null ? mDummyMat : material);
      mListColor.Add(color);
    }

  /// <summary>
  /// テクスチャ配列クリア.
  /// </summary>
  public void Clear()
  {
    mListTex.Clear();
    mListClipUV.Clear();
    mListMaterial.Clear();
    mListColor.Clear();
  }

    /// <summary>
    /// テクスチャ生成.
    /// </summary>
    /// <param name="onComplete">完了時処理</param>
    /// <param name="texSize">テクスチャサイズ</param>
    public void Make(System.Action<Texture2D> onComplete, int texSize)
    {
        MakeRenderTex((rt) =>
        {
            Texture2D newTex = new Texture2D(texSize, texSize, TextureFormat.ARGB32, false);
            // Named after the first entry, for example "face_ins", or "none_ins" when the list is
            // empty.
            newTex.name = (0 < mListTex.Count ? mListTex[0].name : "none") + "_ins";
            // Reads from the temporary target, which is still active because MakeRenderTex is
            // called here without detaching it.
            newTex.ReadPixels(new Rect(0, 0, texSize, texSize), 0, 0);
            newTex.Apply();

            RenderTexture.active = null;

            // The temporary target is released here, so only the copied Texture2D outlives the
            // callback.
            RenderTexture.ReleaseTemporary(rt);

            onComplete(newTex);
        }, texSize);
    }

    /// <summary>
    /// テクスチャ生成.
    /// </summary>
    public void MakeRenderTex(System.Action<RenderTexture> onComplete, int texSize, RenderTextureFormat format = RenderTextureFormat.ARGB32, bool detachActiveRenderBuffer = false)
    {
        // Drawing and the call to onComplete both happen inside the action passed to
        // PerformFocusedAction.
        Singleton<OnApplicationPauseHelper>.I.PerformFocusedAction(() =>
        {
            Vector2 frameBufferSize = new Vector2(texSize, texSize);
            // Has no depth buffer. Whoever receives it in onComplete owns the temporary texture
            // and must free it with RenderTexture.ReleaseTemporary, as Make does.
            RenderTexture tmpRenderTex = RenderTexture.GetTemporary((int)frameBufferSize.x, (int)frameBufferSize.y, 0, format);
            tmpRenderTex.wrapMode = TextureWrapMode.Repeat;

            RenderTexture.active = tmpRenderTex;

            GL.PushMatrix();
            // Sets pixel coordinates with the origin at the top-left and y growing downward, which
            // matches the rects built in DrawTextureUV.
            GL.LoadPixelMatrix(0, frameBufferSize.x, frameBufferSize.y, 0);
            // Clears color only, to transparent, so pixels no entry covers stay transparent.
            GL.Clear(false, true, Color.clear);

            for (int cnt = 0, max = mListTex.Count; cnt < max; ++cnt)
            {
                DrawTextureUV(frameBufferSize, mListTex[cnt], mListClipUV[cnt], mListMaterial[cnt], mListColor[cnt]);
            }

            GL.PopMatrix();

            tmpRenderTex.name = (0 < mListTex.Count ? mListTex[0].name : "none") + "_ins";

            // Left active by default so the callback can read pixels from it.
            if (detachActiveRenderBuffer)
            {
                RenderTexture.active = null;
            }

            onComplete(tmpRenderTex);
        });
    }

  /// <summary>
  /// テクスチャ貼り付け.
  /// </summary>
  /// <param name="tex">テクスチャ</param>
  private void DrawTextureUV(Vector2 frameBufferSize, Texture tex, PasteUV uv, Material material, Color color)
  {
    // A caller's material that is itself named "dummy" also takes the plain path.
    if (material != null && !material.name.Equals("dummy"))
    {
      DrawTextureUV(frameBufferSize, tex, uv.su, uv.sv, uv.eu, uv.ev, material, color);
    }
    else
    {
      DrawTextureUV(frameBufferSize, tex, uv.su, uv.sv, uv.eu, uv.ev);
    }
  }

  private void DrawTextureUV(Vector2 frameBufferSize, Texture tex, float su, float sv, float eu, float ev)
  {
    if (tex == null) return;

    // A negative eu or ev flips that axis. Example on a 256 target with su=0, sv=1, eu=0.5 and
    // ev=0.5: w=h=0.5 and the rect is (0,0,128,128), the top-left quarter. With eu=-0.5, w=-0.5
    // and rw=-128, so x moves to 128 and the same quarter is drawn mirrored.
    float sx = (eu < 0.0f ? -1.0f : 1.0f);
    float sy = (ev < 0.0f ? -1.0f : 1.0f);
    float w  = (Mathf.Abs(eu) - su) * sx;
    float h  = (sv - Mathf.Abs(ev)) * sy;

    // The whole source texture is always drawn; the UV values only place it in the target.
    Rect rectUv = new Rect(0, 0, 1, 1);
    float rw = w * frameBufferSize.x;
    float rh = h * frameBufferSize.y;
    // y is measured down from the top, so sv=1 lands at row 0.
    Rect rect = new Rect(su * frameBufferSize.x,
      (1.0f - sv) * frameBufferSize.x,
     rw,
     rh);
    
    if (w < 0) rect.x += Mathf.Abs(rw);
    if (h < 0) rect.y += Mathf.Abs(rh);

    Graphics.DrawTexture(rect, tex, rectUv, 0, 0, 0, 0);
  }

  private void DrawTextureUV(Vector2 frameBufferSize, Texture tex, float su, float sv, float eu, float ev, Material material, Color color)
  {
    if (tex == null) return;

    float sx = (eu < 0.0f ? -1.0f : 1.0f);
    float sy = (ev < 0.0f ? -1.0f : 1.0f);
    float w  = (Mathf.Abs(eu) - su) * sx;
    float h  = (sv - Mathf.Abs(ev)) * sy;

    Rect rectUv = new Rect(0, 0, 1, 1);
    float rw = w * frameBufferSize.x;
    float rh = h * frameBufferSize.y;
    Rect rect = new Rect(su * frameBufferSize.x,
      (1.0f - sv) * frameBufferSize.x,
      rw,
      rh);
    
    if (w < 0) rect.x += Mathf.Abs(rw);
    if (h < 0) rect.y += Mathf.Abs(rh);

	// Writes into the material itself, so entries that share one material each set their color
	// just before their own draw.
	material.SetColor("_Color", color);
    Graphics.DrawTexture(rect, tex, rectUv, 0, 0, 0, 0, material);
  }
}
