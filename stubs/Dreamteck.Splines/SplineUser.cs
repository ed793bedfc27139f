// Stands in for Dreamteck Splines (SplineUser, SplineTracer, SplineResult): the path is a polyline the host sets, measured by length.
using UnityEngine;

namespace Dreamteck.Splines
{
    public delegate void EmptySplineHandler();

    [System.Serializable]
    public class SplineResult
    {
        public double percent;
    }

    public class SplineUser : MonoBehaviour
    {
        /// <summary>
        /// Stand-in only: the path in world space. The real asset reads it from a spline component,
        /// which is scene data.
        /// </summary>
        public Vector3[] points;

        protected bool HasPath()
        {
            return points != null && points.Length >= 2;
        }

        protected float PathLength()
        {
            float length = 0f;
            for (int i = 1; i < points.Length; i++)
            {
                length += (points[i] - points[i - 1]).magnitude;
            }
            return length;
        }

        /// <summary>
        /// The point at this fraction of the path's length.
        /// </summary>
        protected Vector3 Evaluate(double percent)
        {
            float remaining = (float)percent * PathLength();
            for (int i = 1; i < points.Length; i++)
            {
                Vector3 segment = points[i] - points[i - 1];
                float segmentLength = segment.magnitude;
                if (remaining <= segmentLength && segmentLength > 0f)
                {
                    return points[i - 1] + segment * (remaining / segmentLength);
                }
                remaining -= segmentLength;
            }
            return points[points.Length - 1];
        }

        /// <summary>
        /// The fraction of the path's length at the path point closest to the position.
        /// </summary>
        protected double Project(Vector3 position)
        {
            float totalLength = PathLength();
            if (totalLength <= 0f)
            {
                return 0.0;
            }

            float bestDistance = float.MaxValue;
            float bestAlong = 0f;
            float along = 0f;
            for (int i = 1; i < points.Length; i++)
            {
                Vector3 segment = points[i] - points[i - 1];
                float segmentLength = segment.magnitude;
                float t = 0f;
                if (segmentLength > 0f)
                {
                    Vector3 toPosition = position - points[i - 1];
                    float dot = toPosition.x * segment.x + toPosition.y * segment.y + toPosition.z * segment.z;
                    t = Mathf.Clamp(dot / (segmentLength * segmentLength), 0f, 1f);
                }
                Vector3 closest = points[i - 1] + segment * t;
                float distance = (position - closest).magnitude;
                if (distance < bestDistance)
                {
                    bestDistance = distance;
                    bestAlong = along + t * segmentLength;
                }
                along += segmentLength;
            }
            return bestAlong / totalLength;
        }
    }

    public class SplineTracer : SplineUser
    {
    }
}
