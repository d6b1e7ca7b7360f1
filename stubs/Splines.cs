// Stand-in for the spline plug-in (Dreamteck.Splines): the road as a closed loop of points, a follower
// that moves its object along it, the tube built around it and the controller of the objects placed on
// it. There is no mesh here: the tube and the controller keep the values that the scripts set.
using System;
using System.Linq;
using UnityEngine;

namespace Dreamteck.Splines
{
    public class SplineSample
    {
        public double percent;
        public Vector3 position;
        public Vector3 forward;
    }

    public class SplineComputer : MonoBehaviour
    {
        // A closed loop: the last point joins the first.
        public Vector3[] points;

        float Segment(int i) => Vector3.Distance(points[i], points[(i + 1) % points.Length]);
        internal float length => Enumerable.Range(0, points.Length).Sum(Segment);

        // The position at a percent of the road's length, and the road's direction there.
        internal SplineSample Evaluate(double percent)
        {
            float distance = (float)(percent * length);
            int i = 0;
            while (i < points.Length - 1 && distance > Segment(i))
                distance -= Segment(i++);
            Vector3 from = points[i], to = points[(i + 1) % points.Length];
            return new SplineSample { percent = percent, position = Vector3.Lerp(from, to, distance / Segment(i)), forward = (to - from) * (1f / Segment(i)) };
        }
    }

    public class SplineFollower : MonoBehaviour
    {
        public SplineComputer spline;
        public float followSpeed;
        public SplineSample result = new SplineSample();

        void Start() => Restart(0d);

        // followSpeed units a second along the road, past its end onto its start.
        void Update() => Restart((result.percent + followSpeed * Time.deltaTime / spline.length) % 1d);

        public void Restart(double startPosition)
        {
            result = spline.Evaluate(startPosition);
            transform.localPosition = result.position;
            transform.forward = result.forward;
        }
    }

    public class TubeGenerator : MonoBehaviour
    {
        float degrees = 360f;
        // How much of the tube's round is built, 0 to 360 degrees.
        public float integrity { get => degrees; set => degrees = Math.Clamp(value, 0f, 360f); }
        public double clipFrom { get; private set; }
        public double clipTo { get; private set; } = 1d;

        public void SetClipRange(double from, double to)
        {
            clipFrom = from;
            clipTo = to;
        }
    }

    public class ObjectController : MonoBehaviour
    {
        public Vector3 maxRotationOffset;
    }
}
