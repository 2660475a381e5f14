/*
 * Runs one typed line. Run splits it on spaces and dispatches on the first word. Most commands
 * queue input in EngineHost and run a few frames so the effect shows, answer a native dialog, or
 * print what is on screen. The press command finds its target by reflection: first the components
 * of the first active object with that name, then components of a matching Component type (on
 * active objects before inactive ones), then static methods of that type. Call invokes the first
 * public method whose parameters the remaining words can fill. Run catches and prints any
 * exception, so a bad line never ends the session.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using TheNextFlow.UnityPlugins;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The typed commands that play the host's part: a touch, a button, the Back key, the app going to
/// the background, time passing, an answer to a native dialog, and a look at the screen.
/// </summary>
public static class Commands
{
    public static void Run(string line)
    {
        // RemoveEmptyEntries drops the gaps left by repeated or leading spaces, so "  tap" still
        // gives tap; a blank line gives no words and is ignored.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        try
        {
            switch (words[0])
            {
                case "tap":
                    // The touch lands at the screen centre. Of the three frames, the first reports
                    // the press, the second the release, and the third leaves room for whatever
                    // they set off.
                    EngineHost.Touch(new Vector2(Screen.width / 2f, Screen.height / 2f));
                    Frames(3);
                    break;
                case "press":
                    // A press comes in a frame of its own, never in the one that ran before it.
                    Frames(1);
                    Press(words);
                    break;
                case "key":
                    if (words.Length < 2 || words[1] != "escape")
                    {
                        Console.WriteLine("key: only escape");
                        break;
                    }
                    // The key counts as released during the first of the three frames only.
                    EngineHost.KeyUp(KeyCode.Escape);
                    Frames(3);
                    break;
                case "background":
                case "foreground":
                    // Only OnApplicationPause is sent and no frame runs, so anything the game
                    // defers to a later frame happens during the next command that runs frames.
                    EngineHost.ApplicationPause(words[0] == "background");
                    break;
                case "wait":
                    // The seconds become whole frames at 60 per second, so wait 0.5 runs 30
                    // frames; a missing or non-numeric value throws, and the catch below prints
                    // it.
                    EngineHost.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                    break;
                case "answer":
                    // The words accept and cancel answer a native popup, with accept passed as
                    // true; any other word goes to the permission dialog as written. A false
                    // result from either call is reported as nothing being open.
                    bool answered = words[1] == "accept" || words[1] == "cancel"
                        ? MobileNativePopups.Answer(words[1] == "accept")
                        : com.ralvetro.unitynative.Permission.Answer(words[1]);
                    if (!answered)
                    {
                        Console.WriteLine("answer: nothing is open");
                    }
                    break;
                case "show":
                    Show();
                    break;
                // The quit command is accepted here only so that it is not reported as unknown;
                // the line itself does nothing.
                case "quit":
                    break;
                default:
                    Console.WriteLine("unknown command: " + words[0]);
                    break;
            }
        }
        catch (Exception e)
        {
            // Methods run through MethodInfo.Invoke wrap their exception in
            // TargetInvocationException, so the inner one names the real error.
            if (e is TargetInvocationException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
        }
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            EngineHost.Frame();
        }
    }

    /// <summary>
    /// Calls a public method on the active object of that name, else on a component of that type
    /// (active ones first), else a static method of that type.
    /// </summary>
    static void Press(string[] words)
    {
        if (words.Length < 3)
        {
            Console.WriteLine("press: press <object or component> <method> [args]");
            return;
        }
        // Order matters, because the first candidate whose method fits is the only one called.
        List<Component> candidates = new List<Component>();
        foreach (GameObject g in EngineHost.AllObjects)
        {
            if (g.activeInHierarchy && g.name == words[1])
            {
                candidates.AddRange(g.GetComponents<Component>());
                // Only the first active object of that name, in creation order, is used.
                break;
            }
        }
        Type type = FindType(words[1]);
        if (type != null)
        {
            // Two passes put components on active objects ahead of those on inactive ones. An
            // object that is both named and of that type can appear twice, which does no harm
            // since the first successful call returns.
            foreach (bool active in new[] { true, false })
            {
                foreach (GameObject g in EngineHost.AllObjects)
                {
                    Component c = g.GetComponent(type);
                    if (c != null && g.activeInHierarchy == active)
                    {
                        candidates.Add(c);
                    }
                }
            }
        }
        foreach (Component c in candidates)
        {
            if (Call(c.GetType(), c, words))
            {
                return;
            }
        }
        // Static methods are tried last and only when the word names a Component type; an instance
        // method is never reached here because Call gets no target.
        if (type == null || !Call(type, null, words))
        {
            Console.WriteLine("press: no " + words[1] + " with a method " + words[2]);
        }
    }

    static Type FindType(string name)
    {
        // Assembly.GetType needs the namespace-qualified name, so the engine assembly is also
        // searched by simple name; if several types share that name, the last one listed wins.
        Type type = typeof(Commands).Assembly.GetType(name);
        if (type == null)
        {
            foreach (Type t in typeof(GameObject).Assembly.GetTypes())
            {
                if (t.Name == name)
                {
                    type = t;
                }
            }
        }
        // Types that are not components, such as a static class like Messages, give null, so press
        // cannot reach them.
        return type != null && typeof(Component).IsAssignableFrom(type) ? type : null;
    }

    /// <summary>
    /// Invokes the first public method of that name whose parameters take the words given (the rest
    /// keep their defaults). A null target takes static methods only.
    /// </summary>
    static bool Call(Type type, object target, string[] words)
    {
        // Words after the method name are its arguments, so for press Hud Show 2 true, given is 2.
        int given = words.Length - 3;
        foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
        {
            ParameterInfo[] parameters = method.GetParameters();
            // Overloads come in reflection order, which is not fixed, so when several fit, any one
            // of them may be chosen. An overload with fewer parameters than words is skipped.
            if (method.Name != words[2] || (target == null && !method.IsStatic) || given > parameters.Length)
            {
                continue;
            }
            object[] values = new object[parameters.Length];
            bool fits = true;
            for (int i = 0; i < parameters.Length && fits; i++)
            {
                if (i < given)
                {
                    // A word that will not convert to its parameter's type rules this overload
                    // out, and the next one is tried.
                    fits = Convert(words[3 + i], parameters[i].ParameterType, out values[i]);
                }
                else if (parameters[i].ParameterType == typeof(Action<bool>))
                {
                    // A callback (Settings.ToggleSettings, SocialService.ShareOnFacebook take one)
                    // prints the answer it gets.
                    values[i] = (Action<bool>)(answer => Console.WriteLine(method.Name + " answered " + answer));
                }
                else
                {
                    // A parameter with no word, no default and no callback type leaves the
                    // overload unfit.
                    fits = parameters[i].HasDefaultValue;
                    values[i] = parameters[i].DefaultValue;
                }
            }
            if (fits)
            {
                method.Invoke(method.IsStatic ? null : target, values);
                return true;
            }
        }
        return false;
    }

    static bool Convert(string word, Type type, out object value)
    {
        value = null;
        try
        {
            if (type.IsEnum)
            {
                // Case is ignored, and Enum.Parse also takes a number, even one that names no
                // member.
                value = Enum.Parse(type, word, true);
            }
            else if (type == typeof(string) || type == typeof(int) || type == typeof(float) || type == typeof(bool) || type == typeof(double))
            {
                // Only these five types convert: bool takes true or false in any case, and int
                // refuses 2.5. Any other parameter type leaves value null, so the overload does
                // not fit.
                value = System.Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
            }
            return value != null;
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// Prints the scene, every non-empty Text and TextMesh on an active object, and the open popup.
    /// </summary>
    static void Show()
    {
        Scene scene = SceneManager.GetActiveScene();
        Console.WriteLine("scene " + scene.buildIndex + " " + scene.name);
        foreach (GameObject g in EngineHost.AllObjects)
        {
            if (!g.activeInHierarchy)
            {
                continue;
            }
            Text text = g.GetComponent<Text>();
            TextMesh mesh = g.GetComponent<TextMesh>();
            // An object with both components shows its Text.
            string shown = text != null ? text.text : (mesh != null ? mesh.text : null);
            if (!string.IsNullOrEmpty(shown))
            {
                Console.WriteLine(g.name + ": " + shown);
            }
        }
        Notification popup = Notification.Notify;
        // A popup that exists but is closed prints nothing.
        if (popup != null && popup.isOpened)
        {
            Console.WriteLine("popup " + popup.CURRENT_ACTION + ": " + popup.UIPopUpTitle.text + " | " + popup.UIPopUpDescription.text);
        }
    }
}
