/*
 * Turns the current frame's mouse buttons or touches into a dictionary of cursors, built new on
 * each ReadCursors call so earlier results stay unchanged. The mouse version keys entries by
 * button number and the touch version by finger id, and both map the engine's own states onto
 * Begin, InProcess and Ended.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Framework.InputSystem
{
    public interface CursorHandler
    {
        /// <summary>
        /// This frame's cursors, keyed by mouse button or finger.
        /// </summary>
        Dictionary<int, CursorInfo> ReadCursors();
    }

    public class UnityMouseHandler : CursorHandler
    {
        private const int ButtonsCount = 3;

        public Dictionary<int, CursorInfo> ReadCursors()
        {
            Dictionary<int, CursorInfo> cursors = new Dictionary<int, CursorInfo>();
            for (int button = 0; button < ButtonsCount; button++)
            {
                // Down is checked before Up and held, so a button pressed this frame reports Begin
                // even if it is also released. A button in none of the three states gets no entry,
                // so an idle mouse gives an empty dictionary.
                if (Input.GetMouseButtonDown(button))
                {
                    cursors[button] = new CursorInfo(Input.mousePosition, CursorState.Begin);
                }
                else if (Input.GetMouseButtonUp(button))
                {
                    cursors[button] = new CursorInfo(Input.mousePosition, CursorState.Ended);
                }
                else if (Input.GetMouseButton(button))
                {
                    cursors[button] = new CursorInfo(Input.mousePosition, CursorState.InProcess);
                }
            }
            return cursors;
        }
    }

    public class UnityTouchHandler : CursorHandler
    {
        public Dictionary<int, CursorInfo> ReadCursors()
        {
            Dictionary<int, CursorInfo> cursors = new Dictionary<int, CursorInfo>();
            foreach (Touch touch in Input.touches)
            {
                CursorState state = CursorState.InProcess;
                // Moved and Stationary stay InProcess; Canceled counts as Ended.
                if (touch.phase == TouchPhase.Began)
                {
                    state = CursorState.Begin;
                }
                else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                {
                    state = CursorState.Ended;
                }
                cursors[touch.fingerId] = new CursorInfo(touch.position, state);
            }
            return cursors;
        }
    }
}
