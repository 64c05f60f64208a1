using System.Collections.Generic;
using UnityEngine;

namespace Framework.InputSystem
{
    public enum CursorState
    {
        Begin,
        InProcess,
        Ended
    }

    public interface CursorReciever
    {
        void Register();

        void OnRecieveInput(Dictionary<int, CursorInfo> input);
    }
}
