// Stands in for Dreamteck Splines' SplineFollower: moves its object along the path at followSpeed units per second.
using System;
using UnityEngine;

namespace Dreamteck.Splines
{
    public class SplineFollower : SplineTracer
    {
        public bool autoFollow = true;
        public float followSpeed = 1f;

        public event EmptySplineHandler onEndReached;

        private double m_percent;
        private bool m_endReached;

        /// <summary>
        /// Places the follower at that fraction of the path, clamped to 0..1.
        /// </summary>
        public void SetResultPercent(double percent)
        {
            m_percent = Math.Min(Math.Max(percent, 0.0), 1.0);
            // Moved back from the end, it may reach the end again.
            m_endReached = m_percent >= 1.0;
            if (HasPath())
            {
                transform.position = Evaluate(m_percent);
            }
        }

        void Update()
        {
            if (!autoFollow || !HasPath())
            {
                return;
            }

            m_percent = Math.Min(m_percent + followSpeed * Time.deltaTime / PathLength(), 1.0);
            transform.position = Evaluate(m_percent);

            if (m_percent >= 1.0 && !m_endReached)
            {
                m_endReached = true;
                if (onEndReached != null)
                {
                    onEndReached();
                }
            }
        }
    }
}
