/*
 * Exposes the input acceleration fresh on every access, with Tilt as only its x component and
 * Gravity as the whole vector, so (0.5, -0.8, 0.1) gives tilt 0.5.
 */
using UnityEngine;

namespace Framework.InputSystem
{
    public interface AccelerometerHandler
    {
        float Tilt { get; }
        Vector3 Gravity { get; }
    }

    public class UnityAccelerometerHandler : AccelerometerHandler
    {
        /// <summary>
        /// The sideways part of the acceleration.
        /// </summary>
        public float Tilt
        {
            get { return Input.acceleration.x; }
        }

        public Vector3 Gravity
        {
            get { return Input.acceleration; }
        }
    }
}
