// Stands in for Dreamteck Splines' SplineProjector: projects its object's position onto the path.
namespace Dreamteck.Splines
{
    public class SplineProjector : SplineTracer
    {
        private SplineResult m_projectResult = new SplineResult();

        /// <summary>
        /// Worked out when read, so it always matches the current position.
        /// </summary>
        public SplineResult projectResult
        {
            get
            {
                m_projectResult.percent = HasPath() ? Project(transform.position) : 0.0;
                return m_projectResult;
            }
        }
    }
}
