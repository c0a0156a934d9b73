/*
 * Turns its object into a collidable wall figure: Awake puts it on layer 23 and adds a box
 * collider, and a collision with an object on layer 9 reports this figure to eventTarget through
 * an OnHitWallDoll message.
 */
using UnityEngine;

public class TrainingWallDoll : MonoBehaviour
{
    const int LAYER_WALL = 23;
    const int LAYER_BALL = 9;

    public GameObject eventTarget;
    /// <summary>
    /// Box centre raised 1 unit, so it spans local heights 0.15 to 1.85.
    /// </summary>
    static readonly Vector3 DOLL_COLLISION_SIZE = new Vector3 (1f, 1.7f, 0.2f);
    static readonly Vector3 DOLL_COLISION_OFFSET = new Vector3 (0f, 1f, 0f);

    BoxCollider mCollider;
    //=============================================================================
    void Awake ()
    {
        gameObject.layer = LAYER_WALL;
        mCollider = gameObject.AddComponent <BoxCollider> ();
        mCollider.size = DOLL_COLLISION_SIZE;
        mCollider.center = DOLL_COLISION_OFFSET;
    }
    //-----------------------------------------------------------------------------
    void OnCollisionEnter (Collision other)
    {
        if (other.gameObject.layer == LAYER_BALL) {
            if (eventTarget) {
                eventTarget.SendMessage ("OnHitWallDoll", this);
            }
        }
    }
}
