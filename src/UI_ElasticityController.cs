/*
 * Slides a UI element to one of several target rects with a short tween. Init places the element
 * at a screen point, pins its anchors on one axis, sets its size and then starts the slide toward
 * positions[idx]. UpdateIdx only changes the target and starts a new slide. Each slide carries
 * this object's instance ID, so a new slide first stops the one still running. Awake needs a scene
 * object named UI_Camera.
 */
using UnityEngine;
using Soccer;
using Soccer.Common;
using DG.Tweening;

public class UI_ElasticityController : MonoBehaviour {

    public enum ELASTICITY_DIRECTION {
        HORIZONTAL = 0,
        VERTICAL,
    }

    private RectTransform mMyTransform;
    private Vector2 mConvergencePos = Vector2.zero;
    private float mMargine;
    private ELASTICITY_DIRECTION mElasticityDir;
    private int mTweenId = 0;
    private Camera mUICamera;

    public int Idx
    {
        get;
        private set;
    }

    /// <summary>
    /// Every slide, from Init or UpdateIdx, takes a quarter of a second.
    /// </summary>
    readonly float MOVE_DURATION = 0.25f;
    private RectTransform[] positions;

    // Use this for initialization
    void Awake () 
    {
        mMyTransform = GetComponent<RectTransform>();
        mTweenId = this.gameObject.GetInstanceID();
        // Needs a scene object named UI_Camera with a Camera component, which is used to convert
        // screen points.
        mUICamera = GameObject.Find("UI_Camera").GetComponent<Camera>();
    }
	
    public void Init( int idx, ELASTICITY_DIRECTION elasticity_dir, Vector2 pos, Vector2 size, RectTransform[] targets, float mergine = 0 )
    {

        this.Idx = idx;

        mElasticityDir = elasticity_dir;
        mMargine = mergine;

        this.positions = targets;

        Vector3 target_point =  mMyTransform.position;

        // Converts the screen point pos into a world point on this rect's plane, seen through the
        // UI camera.
        RectTransformUtility.ScreenPointToWorldPointInRectangle( mMyTransform, pos, mUICamera, out target_point );
        mMyTransform.position = target_point;

        // HORIZONTAL pins the anchors to the parent's top edge and zeroes the vertical offset, so
        // only x comes from the screen point. VERTICAL centres the anchors horizontally and zeroes
        // x instead.
        if( mElasticityDir == ELASTICITY_DIRECTION.HORIZONTAL ) 
        {
            mMyTransform.anchorMin = new Vector2(mMyTransform.anchorMin.x, 1);
            mMyTransform.anchorMax = new Vector2(mMyTransform.anchorMax.x, 1);
            mMyTransform.anchoredPosition = new Vector2(mMyTransform.anchoredPosition.x, 0);
        }
        else
        {
            mMyTransform.anchorMin = new Vector2(0.5f, mMyTransform.anchorMin.y);
            mMyTransform.anchorMax = new Vector2(0.5f, mMyTransform.anchorMax.y);
            mMyTransform.anchoredPosition = new Vector2(0, mMyTransform.anchoredPosition.y);
        }

        mMyTransform.sizeDelta = size;
        SetConvergencePosition();

    }

    public void UpdateIdx( int idx )
    {
        this.Idx = idx;
        SetConvergencePosition();
    }

    void SetConvergencePosition()
    {  
        // The target's anchoredPosition is read once, so later moves of the target are not
        // followed until UpdateIdx or Init runs again. Idx must be a valid index into positions.
        mConvergencePos = positions[ this.Idx ].anchoredPosition;

        // Stops any unfinished slide of this instance so that two tweens do not move the element
        // at once. Slides on other instances are left alone.
        DOTween.Kill(mTweenId);
        mMyTransform.DOAnchorPos(this.mConvergencePos, MOVE_DURATION, false).SetId(mTweenId);
    }
}
