/*
 * Notifies the game manager whenever a layer 10 or 11 collider enters this trigger.
 */
using UnityEngine;

namespace Training
{
public class GoalAreaItem : MonoBehaviour
{

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 10 || other.gameObject.layer == 11)
        {
            GameManagerScript.I.TrainingHitGoalArea();
        }
    }
}
}
