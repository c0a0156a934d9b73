/*
 * Builds a round goal-kick target whose size and look depend on point (1–5). Awake scales the
 * object from SIZE_TBL, spawns the matching panel prefab as a child and keeps that entry's hit
 * effect. HitCheck then treats a position lower than 1 unit and within half the x scale of the
 * centre as a hit. GenerateParticle plays the shared effect and the point-specific effect on the
 * panel. Awake must run before either call so the scale and the second effect are set.
 */
using UnityEngine;

public class GoalKickTargetPanel : MonoBehaviour
{
    /// <summary>
    /// Diameter per point, indexed directly by point, so entry 0 lies outside the inspector range
    /// 1–5; point 3, for example, gives a 10-unit target.
    /// </summary>
    readonly float[] SIZE_TBL = new float[]{ 0f, 14f, 12f, 10f, 8f, 4f };
    [Range(1, 5)]public int point = 1;
    public TargetPanel[] panels;

    public Object hitEffectPrefabA;
    Object mHitEffectPrefabB;

    //=============================================================================
    void Awake ()
    {
        // A negative point becomes 1 and a point greater than 6 becomes 5; other values are kept.
        if (point < 0) {
            point = 1;
        } else if (SIZE_TBL.Length < point) {
            point = SIZE_TBL.Length - 1;
        }
        transform.localScale = new Vector3 (SIZE_TBL [point], 1f, SIZE_TBL [point]);
        // panels is indexed from zero, so point 1 uses panels[0] and the array needs at least
        // point entries.
        Object panelPrefab = panels [point - 1].panelPrefab;
        if (panelPrefab) {
            GameObject panel = Instantiate (panelPrefab) as GameObject;
            panel.transform.SetParent (transform);
            panel.transform.localPosition = Vector3.zero;
            panel.transform.localScale = Vector3.one;
            panel.transform.localRotation = Quaternion.identity;
        }
        mHitEffectPrefabB = panels [point - 1].hitEffectPrefab;
    }
    //-----------------------------------------------------------------------------
    public void Init ()
    {
    }
    //-----------------------------------------------------------------------------
    public bool HitCheck (Vector3 pos)
    {
        if (pos.y < 1f) {
            // Uses full 3D distance, so the height of pos (under 1) also counts; with point 3 the
            // x scale is 10 and the radius 5.
            if (Vector3.Distance (transform.position, pos) < transform.localScale.x * 0.5f) {
                return true;
            }
        }
        return false;
    }
    //-----------------------------------------------------------------------------
    public void GenerateParticle ()
    {
        if (hitEffectPrefabA) {
            GameObject hitEffect = Instantiate (hitEffectPrefabA) as GameObject;
            // Parented with unit local scale, so the effect is stretched by the panel's own scale;
            // it is destroyed after 2 seconds.
            hitEffect.transform.SetParent (transform);
            hitEffect.transform.localPosition = Vector3.zero;
            hitEffect.transform.localScale = Vector3.one;
            hitEffect.transform.localRotation = Quaternion.identity;
            Destroy (hitEffect, 2f);
        }
        if (mHitEffectPrefabB) {
            GameObject hitEffect = Instantiate (mHitEffectPrefabB) as GameObject;
            hitEffect.transform.SetParent (transform);
            hitEffect.transform.localPosition = Vector3.zero;
            hitEffect.transform.localScale = Vector3.one;
            hitEffect.transform.localRotation = Quaternion.identity;
            Destroy (hitEffect, 2f);
        }
    }
    //====================================

    [System.Serializable]
    public class TargetPanel
    {
        public Object panelPrefab;
        public Object hitEffectPrefab;
    }
}
