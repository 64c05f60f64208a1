/*
 * Gives lazily created single access to an input registry that chooses a touch or mouse cursor
 * handler from the running platform and adds an accelerometer handler. It also creates a scene
 * object whose updater, set to auto-reset with a zero interval, calls UpdateData.
 */
using UnityEngine;
using Framework.Utils.Updater;

namespace Framework.InputSystem
{
	//This class define a sington instance of the input control
	public class UnityInputRegistry : InputRegistry
	{
        private static UnityInputRegistry instance;
        public static UnityInputRegistry Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new UnityInputRegistry();
                }
                return instance;
            }
        }
        /// <summary>
        /// Private, so Instance is the only way to obtain a registry.
        /// </summary>
        private UnityInputRegistry() { }

        protected override void ChooseHandlers()
        {
            // If the platform matches neither list, cursorHandler keeps whatever value it already
            // had.
            if (Application.platform == RuntimePlatform.Android|| Application.platform == RuntimePlatform.IPhonePlayer|| Application.platform == RuntimePlatform.WP8Player)
            {
            

                this.cursorHandler = new UnityTouchHandler();
            }
            else if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsWebPlayer|| Application.platform == RuntimePlatform.WindowsEditor|| Application.platform == RuntimePlatform.OSXWebPlayer|| Application.platform == RuntimePlatform.OSXPlayer|| Application.platform == RuntimePlatform.FlashPlayer|| Application.platform == RuntimePlatform.OSXEditor|| Application.platform == RuntimePlatform.LinuxPlayer|| Application.platform == RuntimePlatform.MetroPlayerX86|| Application.platform == RuntimePlatform.MetroPlayerX64)
            {
                this.cursorHandler = new UnityMouseHandler();
            }
			this.accelerometerHandler = new UnityAccelerometerHandler ();
        }
        protected override void CreateUpdater()
        {
            // The null check means repeated calls create only one updater object.
            if (this.updater == null)
            {
                GameObject obj = new GameObject();
                obj.name = "InputRegistryUpdater";
                updater = obj.AddComponent<UnityUpdater>();
				this.updater.AutoReset = true;
				this.updater.StartTimer(0.0f,this.UpdateData);
                // The object survives scene loads, so input updates continue after a level change.
                GameObject.DontDestroyOnLoad(obj);
            }
        }
    }
}
