// Stand-in for the touch library's swipe component (HedgehogTeam.EasyTouch.QuickSwipe): while
// enabled, a horizontal drag moves its object along x at the camera's pixels a unit, and the end of
// the drag calls the swipe action that the scene wires.
using System;
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class QuickSwipe : MonoBehaviour
    {
        public Action onSwipeAction;

        void Update()
        {
            if (Input.touchCount == 0) return;
            Touch touch = Input.GetTouch(0);
            Camera cam = FindObjectOfType<Camera>();
            if (touch.phase == TouchPhase.Moved && cam)
                transform.position += new Vector3(touch.deltaPosition.x / cam.pixelsPerUnit, 0, 0);
            else if (touch.phase == TouchPhase.Ended)
                onSwipeAction?.Invoke();
        }
    }
}
