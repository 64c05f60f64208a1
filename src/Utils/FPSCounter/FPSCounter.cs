/*
 * Unity component that averages the frame rate over windows longer than UpdateDeltaTime seconds
 * and shows the latest value in an on-screen label.
 */
using UnityEngine;

namespace Framework.Utils.FPSCounter
{
    public class FPSCounter : MonoBehaviour 
    {		
        public float UpdateDeltaTime = 1.0f;
        private float framesCount;
        private float time;
        private float FPS;
        void Update ()    
        {
            framesCount++;
            time += Time.deltaTime;
            if ( time > UpdateDeltaTime)
            {
                // For example, 61 frames over 1.01 s gives about 60.4.
                FPS = framesCount / time;
                framesCount = 0;
                time = 0;
            }
        }
        void OnGUI ()
        {
            GUI.Label(new Rect(Screen.width/2, 0, 100, 30), "FPS: " + FPS);
        }
    }
}
