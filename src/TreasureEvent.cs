/*
 * Is a hook that MapEventTreasure calls after awarding its item, given the scene manager.
 */
using UnityEngine;

public abstract class TreasureEvent : MonoBehaviour
{
    public abstract void EventOn(RPGSceneManager manager);
}
