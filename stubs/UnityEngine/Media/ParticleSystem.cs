// Stand-in for Unity's ParticleSystem (UnityEngine): play state, emission flag and module values as data; no particles.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public float constantMin, constantMax;
            public MinMaxCurve(float constant) { constantMin = constantMax = constant; }
            public MinMaxCurve(float min, float max) { constantMin = min; constantMax = max; }
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        public struct MinMaxGradient
        {
            public Gradient gradient;
            public MinMaxGradient(Gradient gradient) { this.gradient = gradient; }
            public static implicit operator MinMaxGradient(Gradient gradient) => new MinMaxGradient(gradient);
        }

        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public bool loop { get => ps.loop; set => ps.loop = value; }
            public MinMaxCurve startSpeed { get => ps.speed; set => ps.speed = value; }
        }

        public struct ColorOverLifetimeModule
        {
            readonly ParticleSystem ps;
            internal ColorOverLifetimeModule(ParticleSystem ps) { this.ps = ps; }
            public MinMaxGradient color { get => ps.colorGradient; set => ps.colorGradient = value; }
        }

        bool loop = true;
        MinMaxCurve speed = 5f;
        MinMaxGradient colorGradient;

        public bool isPlaying { get; private set; }
        public bool enableEmission = true;
        public float startSpeed { get => speed.constantMax; set => speed = value; }
        public MainModule main => new MainModule(this);
        public ColorOverLifetimeModule colorOverLifetime => new ColorOverLifetimeModule(this);

        public void Play() { foreach (var ps in GetComponentsInChildren<ParticleSystem>()) ps.isPlaying = true; }
        public void Stop() { foreach (var ps in GetComponentsInChildren<ParticleSystem>()) ps.isPlaying = false; }
        /// <summary>
        /// Clear and Emit do nothing here, since no particles exist, while in Unity they remove or
        /// spawn particles.
        /// </summary>
        public void Clear() { }
        public void Emit(int count) { }
    }
}
