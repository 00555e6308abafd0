// Stand-in for Unity's ParticleSystem (engine, not rebuilt): nothing is drawn or simulated; it keeps
// whether it plays and how many particles it was asked to emit.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        private bool m_Playing;
        private bool m_Paused;
        private int m_ParticleCount;

        public bool isStopped
        {
            get { return !m_Playing && !m_Paused; }
        }

        /// <summary>Plays if the GameObject is active; on an inactive one nothing happens.</summary>
        public void Play()
        {
            if (!gameObject.activeInHierarchy)
            {
                return;
            }
            m_Playing = true;
            m_Paused = false;
        }

        public void Stop()
        {
            m_Playing = false;
            m_Paused = false;
        }

        public void Emit(int count)
        {
            if (count > 0)
            {
                m_ParticleCount += count;
            }
        }
    }
}
