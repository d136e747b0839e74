/*
 * Destroys the effect object it is attached to once the animator's current state on layer 0 has
 * played through plus three frames' worth of time, or as soon as the object is disabled; an
 * optional sound plays on enable.
 */
using UnityEngine;

public class AnimationDestroy : MonoBehaviour
{
    private float mLength;
    private float mCur;
    [SerializeField] private AudioClip SE;

    void Start()
    {
        AnimatorStateInfo stateInfo = GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
        mLength = stateInfo.length;
        mCur = 0;
    }

    private void OnEnable()
    {
        if (SE != null)
        {
            AudioManager.PlaySE(SE);
        }
    }

    void OnDisable(){
        Destroy(gameObject);
    }

    void Update()
    {
        mCur = mCur + Time.deltaTime;
        if (mCur > mLength + Time.deltaTime * 3)
        {
            Destroy(gameObject);
        }
    }
}
