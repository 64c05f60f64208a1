/*
 * Drives the input system and an FPS counter through nine simulated frames in a console, playing
 * the engine's part. Two printers register with the input registry and echo each cursor dictionary
 * and accelerometer reading they receive. Each frame sets the stub's time step, mouse flags and
 * acceleration, then runs Update on every live behaviour before any OnGUI.
 */
using System;
using System.Collections.Generic;
using Framework.InputSystem;
using Framework.Utils.FPSCounter;
using UnityEngine;

namespace Framework.Example
{
    /// <summary>
    /// Plays the engine's part for a few frames: sets the time and the mouse and accelerometer input,
    /// then calls Update and OnGUI on every live behaviour.
    /// </summary>
    public class Program
    {
        private class CursorPrinter : CursorReciever
        {
            public void Register()
            {
                UnityInputRegistry.Instance.RegisterCursorReciever(this);
            }

            public void OnRecieveInput(Dictionary<int, CursorInfo> input)
            {
                foreach (KeyValuePair<int, CursorInfo> cursor in input)
                {
                    Console.WriteLine("cursor " + cursor.Key + ": " + cursor.Value.State + " at (" + cursor.Value.Position.x + ", " + cursor.Value.Position.y + ")");
                }
            }
        }

        private class AccelerometerPrinter : AccelerometerReciever
        {
            public void Register()
            {
                UnityInputRegistry.Instance.RegisterAccelerometerReciever(this);
            }

            public void OnRecieveInput(float tilt, Vector3 gravity)
            {
                Console.WriteLine("tilt " + tilt + ", gravity (" + gravity.x + ", " + gravity.y + ", " + gravity.z + ")");
            }
        }

        public static void Main()
        {
            // The registry's constructor chooses its handlers, so the platform is set before the
            // first Register reaches UnityInputRegistry.Instance.
            Application.platform = RuntimePlatform.WindowsPlayer;
            new CursorPrinter().Register();
            new AccelerometerPrinter().Register();
            new GameObject().AddComponent<FPSCounter>();

            // The left button goes down at (100, 100), is dragged for two frames and goes up at (140, 120).
            float[] xs = { 100, 120, 140 };
            float[] ys = { 100, 110, 120 };
            // Trace for button 0: pressed and held on frame 0 gives Begin, and held on frames 1
            // and 2 gives InProcess. Released on frame 3 gives Ended at (140, 120), because the
            // position is no longer changed. From frame 4 on, the button has no entry at all.
            for (int frame = 0; frame < 9; frame++)
            {
                Console.WriteLine("-- frame " + frame);
                Time.deltaTime = 0.125f;
                if (frame < xs.Length)
                {
                    Input.mousePosition = new Vector3(xs[frame], ys[frame]);
                }
                Input.mouseButtonPressed[0] = frame == 0;
                Input.mouseButtonHeld[0] = frame < 3;
                Input.mouseButtonReleased[0] = frame == 3;
                // Tilt rises by 0.125 a frame, from 0 on frame 0 to 1 on frame 8.
                Input.acceleration = new Vector3(frame / 8f, -1f, 0f);

                MonoBehaviour[] behaviours = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>();
                foreach (MonoBehaviour behaviour in behaviours)
                {
                    behaviour.SendMessage("Update");
                }
                foreach (MonoBehaviour behaviour in behaviours)
                {
                    behaviour.SendMessage("OnGUI");
                }
            }
        }
    }
}
