/*
 * Turns a sequence of screen points into swipe metrics, all computed once in the constructor. The
 * angle and the clamped straight-line distance run from the first point to the last. The enclosed
 * polygon area is divided by that distance. The four-way direction comes only from the last two
 * points.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public sealed class Swipe
{
    public Vector2 firstPoint;
    public Vector2 previousPoint;
    public Vector2 currentPoint;

    public float angle;
    public float distance;
    public float duration;
    public float speed;
    public float area;

    public SwipeDirection direction;

    public Swipe (Vector2[] points, float swipeLength, float swipeSpeed)
    {
        firstPoint      = points[0];
        currentPoint    = points[points.Length - 1];
        if (points.Length > 1)
            previousPoint = points[points.Length - 2];

        angle = CalculateAngle(firstPoint, currentPoint);

        float fullscreenSwipe = Screen.width * 0.75f;
        // The minimum of 0.01 keeps the area division below from dividing by zero; the cap is
        // three quarters of the screen width.
        distance = Mathf.Clamp(Vector2.Distance(firstPoint, currentPoint), 0.01f, fullscreenSwipe);

        duration = swipeLength;
        speed = swipeSpeed;

        area = CalculateArea(points) / distance;

        direction = CalculateSwipeDirection();
    }

    private float CalculateAngle (Vector2 pos1, Vector2 pos2)
    {
        Vector2 difference = pos2 - pos1;
        Vector2 dir = new Vector2(1, 0);

        float angle = Vector2.Angle(difference, dir);

        var cross = Vector3.Cross(difference, dir);
        // Vector2.Angle only gives 0 to 180 degrees, so a positive cross z (a swipe pointing below
        // the x axis) mirrors the angle. For example, a difference of (0,-1) gives 90 and then
        // 270.
        if (cross.z > 0)
            angle = 360 - angle;

        return angle;
    }

    private float CalculateArea (Vector2[] points)
    {
        if (points.Length < 3)
            return 0;

        // This is the shoelace formula: the last-to-first term closes the polygon, and half the
        // signed sum is the area, whose sign follows winding order.
        float areaSum = GetDeterminant(points[points.Length - 1], points[0]);

        for (var i = 1; i < points.Length; ++i)
        {
            areaSum += GetDeterminant(points[i - 1], points[i]);
        }

        return areaSum * 0.5f;
    }

    private float GetDeterminant (Vector2 a, Vector2 b)
    {
        return a.x * b.y - b.x * a.y;
    }

    private SwipeDirection CalculateSwipeDirection ()
    {
        // Angle-based calculation
        float x = currentPoint.x - previousPoint.x;
        float y = currentPoint.y - previousPoint.y;
        float m = y / x;

        float length = Mathf.Sqrt(Mathf.Pow(x, 2) + Mathf.Pow(y, 2));
        float sensitivity = 30f;
        // Steps no longer than one thirtieth of the screen width return NULL; for example, on a
        // 900-pixel-wide screen the last step must exceed 30 pixels.
        if (length <= Screen.width / sensitivity)
            return SwipeDirection.NULL;

        // A slope magnitude above 1 means mostly vertical and below 1 means mostly horizontal. A
        // purely vertical step has x = 0 and an infinite m, which the UP and DOWN tests catch,
        // while an exact 45-degree step matches no test and returns NULL.
        if (x >= 0 && y > 0 && m > 1)
            return SwipeDirection.UP;
        if (x <= 0 && y > 0 && m < -1)
            return SwipeDirection.UP;

        if (x > 0 && y >= 0 && m < 1 && m >= 0)
            return SwipeDirection.RIGHT;
        if (x > 0 && y <= 0 && m > -1 && m <= 0)
            return SwipeDirection.RIGHT;

        if (x < 0 && y >= 0 && m > -1 && m <= 0)
            return SwipeDirection.LEFT;
        if (x < 0 && y <= 0 && m >= 0 && m < 1)
            return SwipeDirection.LEFT;

        if (x >= 0 && y < 0 && m < -1)
            return SwipeDirection.DOWN;
        if (x <= 0 && y < 0 && m > 1)
            return SwipeDirection.DOWN;

        return SwipeDirection.NULL;
    }
}
