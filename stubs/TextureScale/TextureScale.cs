// Stand-in for the TextureScale script (Unify community wiki): resizes a texture in place, resampling its pixels bilinearly.
using UnityEngine;

public class TextureScale
{
	/// <summary>Resizes tex to newWidth x newHeight; each new pixel blends the four old pixels around its centre.</summary>
	public static void Bilinear(Texture2D tex, int newWidth, int newHeight)
	{
		Color[] source = tex.GetPixels();
		int width = tex.width;
		int height = tex.height;
		Color[] result = new Color[newWidth * newHeight];
		for (int y = 0; y < newHeight; y++)
		{
			float sy = Mathf.Clamp((y + 0.5f) * height / newHeight - 0.5f, 0f, height - 1);
			int y0 = (int)sy;
			int y1 = Mathf.Min(y0 + 1, height - 1);
			float fy = sy - y0;
			for (int x = 0; x < newWidth; x++)
			{
				float sx = Mathf.Clamp((x + 0.5f) * width / newWidth - 0.5f, 0f, width - 1);
				int x0 = (int)sx;
				int x1 = Mathf.Min(x0 + 1, width - 1);
				float fx = sx - x0;
				Color bottom = Color.LerpUnclamped(source[y0 * width + x0], source[y0 * width + x1], fx);
				Color top = Color.LerpUnclamped(source[y1 * width + x0], source[y1 * width + x1], fx);
				result[y * newWidth + x] = Color.LerpUnclamped(bottom, top, fy);
			}
		}
		tex.Resize(newWidth, newHeight);
		tex.SetPixels(result);
		tex.Apply();
	}
}
