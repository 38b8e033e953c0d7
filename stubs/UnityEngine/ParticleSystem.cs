// Stand-in for UnityEngine.ParticleSystem (the Unity 5 API): emission settings and whether it plays; no particle is made.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        private readonly Playing now = new Playing();

        private sealed class Playing
        {
            public bool started;
            public bool playing;
        }

        public float emissionRate { get; set; } = 10f;
        public bool enableEmission { get; set; } = true;
        public bool playOnAwake { get; set; } = true;

        public bool isPlaying
        {
            get { return now.started ? now.playing : playOnAwake && gameObject.activeInHierarchy; }
        }

        /// <summary>
        /// Play and Stop only set flags here, while Unity's Play also starts child systems and
        /// emits particles.
        /// </summary>
        public void Play()
        {
            now.started = true;
            now.playing = true;
        }

        public void Stop()
        {
            now.started = true;
            now.playing = false;
        }
    }
}
