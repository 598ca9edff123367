// Stand-in for the EasyTouch gesture kit: the two-finger gesture events, raised by the start
// program's pinch and swipe commands.
using System;
using UnityEngine;

public class Gesture
{
    public Vector2 swipeVector;
    public float deltaPinch;
}

public static class EasyTouch
{
    public static event Action<Gesture> On_PinchIn, On_PinchOut, On_Swipe2Fingers, On_Drag2Fingers;
    public static void Pinch(float delta)
    {
        var g = new Gesture { deltaPinch = Math.Abs(delta) };
        if (delta < 0) On_PinchIn?.Invoke(g); else On_PinchOut?.Invoke(g);
    }
    public static void Swipe(Vector2 v)
    {
        var g = new Gesture { swipeVector = v };
        On_Swipe2Fingers?.Invoke(g);
        On_Drag2Fingers?.Invoke(g);
    }
}
