/*
 * Checks that the Unity input registry hands desktop mouse clicks, phone touches and accelerometer
 * readings to a registered reciever. Each test sets the stub's Input values, then Frame plays one
 * engine frame by calling Update on every live behaviour, and the test reads back what its own
 * reciever last stored. Recievers from earlier tests stay registered and get later frames too.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Framework.InputSystem;
using UnityEngine;
using Xunit;

namespace Framework.Tests
{
    public class InputSystemTests
    {
        private class Reciever : CursorReciever, AccelerometerReciever
        {
            public Dictionary<int, CursorInfo> Cursors;
            public float Tilt;
            public Vector3 Gravity;

            public void Register()
            {
                UnityInputRegistry.Instance.RegisterCursorReciever(this);
                UnityInputRegistry.Instance.RegisterAccelerometerReciever(this);
            }

            public void OnRecieveInput(Dictionary<int, CursorInfo> input)
            {
                this.Cursors = input;
            }

            public void OnRecieveInput(float tilt, Vector3 gravity)
            {
                this.Tilt = tilt;
                this.Gravity = gravity;
            }
        }

        private static Reciever Registered()
        {
            // Set before registering, so that if the registry is first built here, it chooses
            // handlers for the desktop.
            Application.platform = RuntimePlatform.WindowsPlayer;
            Reciever reciever = new Reciever();
            reciever.Register();
            return reciever;
        }

        /// <summary>
        /// The engine's part: one frame's Update on every live behaviour.
        /// </summary>
        private static void Frame()
        {
            Time.deltaTime = 0.02f;
            // Live behaviours include any FPS counters and updaters made by other tests, since the
            // stub never drops objects.
            foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>())
            {
                behaviour.SendMessage("Update");
            }
        }

        /// <summary>
        /// One frame with the left mouse button in the given state; returns what the reciever got.
        /// </summary>
        private static Dictionary<int, CursorInfo> MouseFrame(Reciever reciever, float x, float y, bool held, bool pressed, bool released)
        {
            Input.mousePosition = new Vector3(x, y, 0f);
            Input.mouseButtonHeld[0] = held;
            Input.mouseButtonPressed[0] = pressed;
            Input.mouseButtonReleased[0] = released;
            Frame();
            return reciever.Cursors;
        }

        [Fact]
        public void MouseIsHandedToRecieversOnDesktop()
        {
            Reciever reciever = Registered();
            // The array is filled in order, and each entry is taken from the dictionary of its own
            // frame. That dictionary stays unchanged because every read builds a new one.
            CursorInfo[] cursors =
            {
                MouseFrame(reciever, 10, 20, true, true, false)[0],
                MouseFrame(reciever, 15, 25, true, false, false)[0],
                MouseFrame(reciever, 30, 40, false, false, true)[0]
            };
            // A fourth frame with every flag false leaves no entry, so the reciever gets an empty
            // dictionary.
            MouseFrame(reciever, 30, 40, false, false, false);

            Assert.Equal(new[] { CursorState.Begin, CursorState.InProcess, CursorState.Ended }, cursors.Select(c => c.State));
            Assert.Equal(new[] { 10f, 15f, 30f }, cursors.Select(c => c.Position.x));
            Assert.Empty(reciever.Cursors);
        }

        [Fact]
        public void TouchesAreHandedToRecieversOnPhones()
        {
            Reciever reciever = Registered();
            // ChooseHandlers is protected, so it is found by reflection and re-run after the
            // platform changes, to swap the handler on the registry already built.
            MethodInfo chooseHandlers = typeof(UnityInputRegistry).GetMethod("ChooseHandlers", BindingFlags.Instance | BindingFlags.NonPublic);
            Application.platform = RuntimePlatform.Android;
            chooseHandlers.Invoke(UnityInputRegistry.Instance, null);
            Input.touches = new[]
            {
                new Touch { fingerId = 4, position = new Vector2(1, 2), phase = TouchPhase.Began },
                new Touch { fingerId = 5, position = new Vector2(3, 4), phase = TouchPhase.Stationary },
                new Touch { fingerId = 6, position = new Vector2(5, 6), phase = TouchPhase.Canceled }
            };
            Frame();
            // Switched back to the desktop before the asserts, so later tests still get the mouse
            // even if an assert fails.
            Application.platform = RuntimePlatform.WindowsPlayer;
            chooseHandlers.Invoke(UnityInputRegistry.Instance, null);

            Assert.Equal(CursorState.Begin, reciever.Cursors[4].State);
            Assert.Equal(CursorState.InProcess, reciever.Cursors[5].State);
            Assert.Equal(CursorState.Ended, reciever.Cursors[6].State);
            Assert.Equal(6f, reciever.Cursors[6].Position.y);
        }

        [Fact]
        public void AccelerometerIsHandedToRecievers()
        {
            Reciever reciever = Registered();
            Input.acceleration = new Vector3(0.5f, -0.8f, 0.1f);
            Frame();
            // Tilt is only the x component, 0.5, while Gravity carries the whole vector.
            Assert.Equal(0.5f, reciever.Tilt);
            Assert.Equal(-0.8f, reciever.Gravity.y);
        }
    }
}
