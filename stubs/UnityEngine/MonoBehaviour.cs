// Stand-in for Unity's MonoBehaviour (UnityEngine): a script component with coroutines and Invoke timers.
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// Coroutines and Invoke timers are handed to Coroutine and InvokeTimer with this component as
    /// their owner, so each stop or cancel call only touches this component's entries.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            if (gameObject == null || !gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutine.Start(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && ReferenceEquals(routine.owner, this)) routine.Stop();
        }

        public void StopCoroutine(IEnumerator routine) => Coroutine.StopWhere(c => ReferenceEquals(c.owner, this) && ReferenceEquals(c.root, routine));
        public void StopAllCoroutines() => Coroutine.StopWhere(c => ReferenceEquals(c.owner, this));

        public void Invoke(string methodName, float time) => InvokeTimer.Add(this, methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => InvokeTimer.Add(this, methodName, time, repeatRate);
        public void CancelInvoke() => InvokeTimer.Cancel(this, null);
        public void CancelInvoke(string methodName) => InvokeTimer.Cancel(this, methodName);
        public bool IsInvoking(string methodName) => InvokeTimer.Pending(this, methodName);
    }
}
