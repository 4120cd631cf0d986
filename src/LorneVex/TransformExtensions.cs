using UnityEngine;

namespace LorneVex
{
    public static class TransformExtensions
    {
        /// <summary>
        /// Puts a newly parented item at its parent's origin with its own scale.
        /// </summary>
        public static void ResetTransformScaleAndPosition(this Transform transform)
        {
            transform.localPosition = Vector3.zero;
            transform.localScale = Vector3.one;
        }

        public static void DestroyAllChilderenObjects(this Transform transform)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                Object.Destroy(transform.GetChild(i).gameObject);
            }
        }
    }
}
