using UnityEngine;

namespace MiratraUtils
{
    public class AngleCalculator
    {
        /// <summary>
        /// Angle of the rope in degrees, 0 to 360: 180 with the avatar straight below the hook, 270
        /// with it to the right, 90 to the left and 0 above.
        /// </summary>
        public float CalculateAngleBetween(Vector3 hook, Vector3 avatar)
        {
            var degrees = Mathf.Atan2(avatar.y - hook.y, avatar.x - hook.x) * 180f / Mathf.PI + 270f;
            return degrees % 360f;
        }

        public Vector3 RotatePointAroundPivot(Vector3 point, Vector3 pivot, Vector3 eulerAngles)
        {
            return Quaternion.Euler(eulerAngles) * (point - pivot) + pivot;
        }
    }
}
