using UnityEngine;

namespace Assets.Scripts
{
    public static class MathUtilities
    {
        /// <summary>
        /// Cosine similarity: 1 for the same direction, 0 for perpendicular, -1 for opposite.
        /// </summary>
        public static float VectorSimilarity(Vector2 a, Vector2 b)
        {
            return Vector2.Dot(a.normalized, b.normalized);
        }
    }
}
