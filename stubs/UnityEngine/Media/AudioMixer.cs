// Stand-in for Unity's AudioMixer and AudioMixerSnapshot (UnityEngine.Audio): a transition records each snapshot's weight.
namespace UnityEngine.Audio
{
    public class AudioMixerSnapshot : Object
    {
        internal AudioMixerSnapshot() { }
        public float weight { get; internal set; }
    }

    public class AudioMixer : Object
    {
        internal AudioMixer() { }
        public void TransitionToSnapshots(AudioMixerSnapshot[] snapshots, float[] weights, float timeToReach)
        {
            for (int i = 0; i < snapshots.Length; i++) snapshots[i].weight = weights[i];
        }
    }
}
