/*
 * Timer contract: an interval in seconds and a callback receiving elapsed seconds.
 */
namespace Framework.Utils.Updater
{
    public delegate void TimerCallBack(float deltatime);

    public interface IUpdater
    {
        bool AutoReset { get; set; }

        void StartTimer(float deltatime, TimerCallBack callBack);
        void StopTimer();
    }
}
