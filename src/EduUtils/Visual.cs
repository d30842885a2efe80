using UnityEngine;

namespace EduUtils.Visual
{
    /// <summary>
    /// Shows one of its children at a time: the one at CurrentChildIndex.
    /// </summary>
    public class ObjectSequence : MonoBehaviour
    {
        public GameObject[] children;

        uint currentChildIndex;

        public uint CurrentChildIndex
        {
            get { return currentChildIndex; }
            set
            {
                currentChildIndex = value;
                for (int i = 0; i < children.Length; i++)
                {
                    children[i].SetActive(i == value);
                }
            }
        }

        public GameObject CurrentChild
        {
            get { return children[currentChildIndex]; }
        }

        public void setCurrentChildIndex(int index)
        {
            CurrentChildIndex = (uint)index;
        }

        void Awake()
        {
            CurrentChildIndex = currentChildIndex;
        }
    }

    /// <summary>
    /// Destroys its object once the particle system on it has stopped playing.
    /// </summary>
    public class ParticleSystemCleaner : MonoBehaviour
    {
        void Update()
        {
            if (!GetComponent<ParticleSystem>().isPlaying)
            {
                Destroy(gameObject);
            }
        }
    }
}
