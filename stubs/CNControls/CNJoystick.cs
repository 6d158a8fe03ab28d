// Stand-in for the CN Controls asset's joystick: not the asset. A drag of mouse button 0 that
// starts in the left half of the screen gives the axes: the offset from where it started, over
// DragRadius, at most length 1.
using UnityEngine;

public class CNJoystick : CNAbstractController
{
    public float DragRadius = 150f;

    private bool dragging;
    private Vector3 dragStart;
    private Vector2 axes;

    void Update()
    {
        if (Input.GetMouseButtonDown(0) && Input.mousePosition.x < Screen.width / 2f)
        {
            dragging = true;
            dragStart = Input.mousePosition;
        }
        if (!Input.GetMouseButton(0))
            dragging = false;

        axes = dragging ? Vector2.ClampMagnitude((Vector2)(Input.mousePosition - dragStart) / DragRadius, 1f) : Vector2.zero;
    }

    public override float GetAxis(string axisName)
    {
        if (axisName == "Horizontal")
            return axes.x;
        if (axisName == "Vertical")
            return axes.y;
        return 0f;
    }
}
