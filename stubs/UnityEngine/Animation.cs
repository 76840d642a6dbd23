// Stand-in for the Unity engine: Animator, playing a clip of the view's `length` and sending its animation `event`.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private float length = 0f;
        private string @event = null;
        private float elapsed;
        private bool playing;

        public void SetTrigger(string name)
        {
            Restart();
        }

        public void ResetTrigger(string name)
        {
        }

        public void Rebind()
        {
            Restart();
        }

        private void Restart()
        {
            elapsed = 0f;
            playing = true;
        }

        internal override void EngineOnEnable()
        {
            base.EngineOnEnable();
            Restart();
        }

        internal override void EngineUpdate()
        {
            base.EngineUpdate();
            if (!playing)
            {
                return;
            }
            elapsed += Time.deltaTime;
            if (elapsed >= length)
            {
                playing = false;
                if (!string.IsNullOrEmpty(@event))
                {
                    gameObject.SendMessage(@event, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }
}
