using UnityEngine;

public class QuestMapArea : MonoBehaviour {

    int mIndex;
    /// <summary>
    /// Each Init overload fills only one of these two node fields and leaves the other unchanged,
    /// so it stays null unless set through its property.
    /// </summary>
    Soccer.UIScene.QuestAreaNodeData mQuestAreaNode = null;
    Soccer.UIScene.QuestWorldNodeData mQuestWorldNode = null;

    public int Index {
        get {
            return mIndex;
        }
        set {
            mIndex = value;
        }
    }

    public Soccer.UIScene.QuestAreaNodeData QuestAreaNode {
        get {
            return mQuestAreaNode;
        }
        set {
            mQuestAreaNode = value;
        }
    }

    public Soccer.UIScene.QuestWorldNodeData QuestWorldNode {
        get {
            return mQuestWorldNode;
        }
        set {
            mQuestWorldNode = value;
        }
    }
    Animator mAnim;

    public Animator Anim {
        get {
            return mAnim;
        }
        set {
            mAnim = value;
        }
    }

    /// <summary>
    /// Reads null and ignores writes when no Animator was found on this GameObject, so callers need
    /// no null check.
    /// </summary>
    RuntimeAnimatorController AnimController {
        get {
            return Anim ? Anim.runtimeAnimatorController : null;
        }
        set {
            if(Anim)
                Anim.runtimeAnimatorController = value;
        }
    }

    /// <summary>
    /// Init must run after this. Otherwise Anim is still null and the controller passed to Init is
    /// silently skipped.
    /// </summary>
    void Awake() {
        Anim = GetComponent<Animator>();
    }

    /// <summary>
    /// The index and node are stored even when the controller cannot be applied.
    /// </summary>
    public void Init(int index, Soccer.UIScene.QuestAreaNodeData questAreaNode, RuntimeAnimatorController animator) {
        mIndex = index;
        mQuestAreaNode = questAreaNode;
        AnimController = animator;
    }

    public void Init(int index, Soccer.UIScene.QuestWorldNodeData questWorldNode, RuntimeAnimatorController animator) {
        mIndex = index;
        mQuestWorldNode = questWorldNode;
        AnimController = animator;
    }

    public void SetAniamtorState(int state) {
        if(Anim) {
            // The parameter is set before Switch is replayed, so the state starts with the new
            // value already in place.
            Anim.SetInteger("state", state);
            Anim.Play("Switch");
        }
    }
}
