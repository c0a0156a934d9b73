/*
 * Keeps a line's texture tiling matched to its x and z scale. Start gives the renderer its own
 * copy of the material, so tiling changes stay on this line. Update copies the scale into
 * mainTextureScale every frame, which is why the SetTiling methods work by changing the scale.
 */
using UnityEngine;

public class TrainingLine : MonoBehaviour
{
    private Material mMaterial;
    private Vector2 mTiling;


    // Use this for initialization
    void Start()
    {
        Renderer render = gameObject.GetComponent<Renderer>();
        if (render == null)
        {
            render = gameObject.GetComponentInChildren<Renderer>();
        }

        if (render != null)
        {
            mMaterial = new Material(render.material);
            render.sharedMaterial = mMaterial;

            // Example: scale (4, 1, 2) gives tiling (4, 2).
            mTiling = new Vector2(transform.localScale.x, transform.localScale.z);
        }
        else
        {
            mMaterial = null;
            mTiling = Vector2.zero;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (mMaterial != null)
        {
            mTiling.x = transform.localScale.x;
            mTiling.y = transform.localScale.z;

            mMaterial.mainTextureScale = mTiling;
        }
    }

    public void SetTiling( float x, float y )
    {
        Vector3 wk = transform.localScale;
        // Tiling y maps to the z scale, the axis Update reads.
        wk.x = x;
        wk.z = y;
        transform.localScale = wk;
    }

    public void SetTilingX( float x)
    {
        Vector3 wk = transform.localScale;
        wk.x = x;
        transform.localScale = wk;
    }

    public void SetTilingY( float y)
    {
        Vector3 wk = transform.localScale;
        wk.z = y;
        transform.localScale = wk;
    }
}
