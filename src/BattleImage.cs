/*
 * Base component for a battle sprite's popup texts and status icon. Setting Hit or Damage writes
 * the same string to the main text and to every shadow copy so they stay in step. SetCondition
 * swaps the condition sprite by enum index and restarts its animator, and SetAnimationSpeed keeps
 * the body and condition animators at one speed.
 */
using TMPro;
using System.Collections.Generic;
using UnityEngine;

public abstract class BattleImage : MonoBehaviour
{
    public Animator Animator;

    [SerializeField]
    Sprite[] ConditionSprite = new Sprite[9];

    [SerializeField]
    TextMeshProUGUI hit;
    [SerializeField]
    TextMeshProUGUI damage ;

    [SerializeField]
    List<TextMeshProUGUI> hitShadows;
    [SerializeField]
    List<TextMeshProUGUI> damageShadows;

    [SerializeField]
    GameObject condition;
    [SerializeField]
    Animator ConditionAnimator;

    /// <summary>
    /// RPGSceneのレイヤーと同じにします
    /// </summary>
    public void SetLayer()
    {
        // overrideSorting lets each popup Canvas use its own sorting order instead of inheriting
        // its parent canvas's order.
        damage.gameObject.GetComponent<Canvas>().overrideSorting = true;
        hit.gameObject.GetComponent<Canvas>().overrideSorting = true;
    }

    public string Hit
    {
        get
        {
            return hit.text;
        }
        set
        {
            hit.text = value;
            foreach (TextMeshProUGUI ts in hitShadows)
            {
                ts.text = value;
            }
        }
    }

    public string Damage
    {
        get
        {
            return damage.text;
        }
        set
        {
            damage.text = value;
            foreach(TextMeshProUGUI ts in damageShadows)
            {
                ts.text = value;
            }
        }
    }

    public void SetAnimationSpeed(float speed)
    {
        Animator.speed = speed;
        ConditionAnimator.speed = speed;
    }

    public void SetCondition(Condition cond)
    {
        condition.GetComponent<SpriteRenderer>().sprite = ConditionSprite[(int)cond];
        ConditionAnimator.Play("Normal");
    }

    protected virtual void SetStorn()
    {

    }
}
