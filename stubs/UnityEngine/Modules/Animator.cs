// Stand-in for UnityEngine's Animator and AnimatorStateInfo (engine not available here).
// No animation runs: Play records the state, the other calls are accepted and have no effect.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private string state;

        public float speed { get; set; } = 1f;

        public void Play(string stateName)
        {
            state = stateName;
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            state = stateName;
        }

        public void SetFloat(string name, float value)
        {
        }

        public void SetTrigger(string name)
        {
        }

        // No clips exist here, so every state has length 0.
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(state);
        }
    }

    public struct AnimatorStateInfo
    {
        private readonly string state;

        internal AnimatorStateInfo(string state)
        {
            this.state = state;
        }

        public float length => 0f;

        public bool IsName(string name) => state == name;
    }
}
