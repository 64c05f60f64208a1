/*
 * Keeps lists of cursor and accelerometer recievers and, on each UpdateData call, reads the chosen
 * handlers once and passes the same results to every reciever in registration order. Subclasses
 * pick the handlers and the updater. The base constructor calls ChooseHandlers and then
 * CreateUpdater, so the overrides run before the subclass's own constructor body.
 */
using System.Collections.Generic;
using Framework.Utils.Updater;

namespace Framework.InputSystem
{
    /// <summary>
    /// Hands the input that its handlers read to every registered reciever, each time its updater calls back.
    /// </summary>
    public abstract class InputRegistry
    {
        protected CursorHandler cursorHandler;
        protected AccelerometerHandler accelerometerHandler;
        protected IUpdater updater;
        /// <summary>
        /// Recievers are never removed, and a reciever registered twice is called twice per update.
        /// </summary>
        private List<CursorReciever> cursorRecievers = new List<CursorReciever>();
        private List<AccelerometerReciever> accelerometerRecievers = new List<AccelerometerReciever>();

        protected InputRegistry()
        {
            this.ChooseHandlers();
            this.CreateUpdater();
        }

        protected abstract void ChooseHandlers();

        protected abstract void CreateUpdater();

        public void RegisterCursorReciever(CursorReciever reciever)
        {
            this.cursorRecievers.Add(reciever);
        }

        public void RegisterAccelerometerReciever(AccelerometerReciever reciever)
        {
            this.accelerometerRecievers.Add(reciever);
        }

        protected void UpdateData(float deltatime)
        {
            // With no cursor handler, cursor recievers are skipped and keep whatever dictionary
            // they last got.
            if (this.cursorHandler != null)
            {
                // One dictionary is handed to all cursor recievers, so a change made by one is
                // seen by the next.
                Dictionary<int, CursorInfo> cursors = this.cursorHandler.ReadCursors();
                foreach (CursorReciever reciever in this.cursorRecievers)
                {
                    reciever.OnRecieveInput(cursors);
                }
            }
            foreach (AccelerometerReciever reciever in this.accelerometerRecievers)
            {
                reciever.OnRecieveInput(this.accelerometerHandler.Tilt, this.accelerometerHandler.Gravity);
            }
        }
    }
}
