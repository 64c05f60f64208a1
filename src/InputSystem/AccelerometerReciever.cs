/*
 * Callback contract for objects that register and then receive tilt and gravity readings.
 */
using UnityEngine;

namespace Framework.InputSystem
{
    public interface AccelerometerReciever
    {
        void Register();
        void OnRecieveInput(float Tilt, Vector3 Gravity);
    }
}
