using System;
using System.Collections.Generic;

/// <summary>
/// The UI's hub: scripts register handlers and readouts by key, and the UI calls and reads them.
/// </summary>
public static class GameGUI {
    public static Dictionary<string, Delegate> values = new Dictionary<string, Delegate>();

    /// <summary>
    /// Sets the one handler of a key, replacing any handler already there.
    /// </summary>
    public static void RegisterP(string key, Action<object[]> handler) {
        values[key] = handler;
    }

    /// <summary>
    /// Adds a handler beside those already registered under the key.
    /// </summary>
    public static void RegisterPAdd(string key, Action<object[]> handler) {
        Delegate d;
        values.TryGetValue(key, out d);
        values[key] = Delegate.Combine(d, handler);
    }

    /// <summary>
    /// Sets a value the HUD shows, read through its getter.
    /// </summary>
    public static void Register(string key, Func<object> getter) {
        values[key] = getter;
    }

    public static void Call(string key, params object[] parameters) {
        Delegate d;
        if (values.TryGetValue(key, out d) && d is Action<object[]>) {
            ((Action<object[]>)d)(parameters);
        }
    }

    public static object Get(string key) {
        Delegate d;
        if (values.TryGetValue(key, out d) && d is Func<object>) {
            return ((Func<object>)d)();
        }
        return null;
    }
}
