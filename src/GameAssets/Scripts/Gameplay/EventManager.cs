/*
 * Provides a static publish point for game start and game over. Each Trigger method logs its own
 * name, then raises the matching event with the given arguments, which default to null.
 */
using UnityEngine;

public class GameEventArgs
{
    public float CurrentTime
    {
        get;
        set;
    }
}

public static class EventManager
{
    public delegate void GameEvent (GameEventArgs eventArgs);
    public static event GameEvent GameStart;
    public static event GameEvent GameOver;

    public static void TriggerGameStart (GameEventArgs eventArgs = null)
    {
        Console.LogMethod("TriggerGameStart");

        // The null check skips raising the event when no handler is subscribed.
        if (GameStart != null)
            GameStart(eventArgs);
    }

    public static void TriggerGameOver (GameEventArgs eventArgs = null)
    {
        Console.LogMethod("TriggerGameOver");

        if (GameOver != null)
            GameOver(eventArgs);
    }
}
