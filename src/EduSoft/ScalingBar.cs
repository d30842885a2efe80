using UnityEngine;

namespace EduSoft.Game
{
    /// <summary>
    /// A progress bar: its object is scaled along x to precentage (0-100).
    /// </summary>
    public class ScalingBar : MonoBehaviour
    {
        public float precentage;

        void Update()
        {
            Vector3 scale = transform.localScale;
            scale.x = precentage / 100;
            transform.localScale = scale;
        }
    }
}
