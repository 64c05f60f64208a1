/*
 * Cursor input types: each cursor carries a 2D position and a begin, in-process or ended state,
 * and a receiver gets every cursor at once in a dictionary keyed by integer.
 */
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

    public class CursorInfo
    {
        public Vector2 Position;
        public CursorState State;

        public CursorInfo(Vector2 position, CursorState state)
        {
            this.Position = position;
            this.State = state;
        }
    }

    public interface CursorReciever
    {
        void Register();

        void OnRecieveInput(Dictionary<int, CursorInfo> input);
    }
}
