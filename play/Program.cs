/*
 * Runs the game's scenes in a plain process and drives them from standard input. Main registers
 * the build list, applies two optional debug settings from the environment and loads scene 0. It
 * then loops, stepping the Engine by the real time that has passed and handing input lines to Run
 * one at a time. A background thread fills a BlockingCollection, so the frame loop never blocks
 * while waiting for input. Run splits each line into a command word and up to two fields, then
 * dispatches it to simulated input or to Tap, Type or Show, which find classes in the game's
 * assembly by name and scene objects through Target.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Does Unity's part for the game: registers the build list, loads scene 0 and runs frames in real time,
// feeding in the player's input read line by line from standard input (see README).
public static class Program
{
    /// <summary>
    /// The assembly that holds the game's scripts; Class looks names up only here, so a name must
    /// be the full type name that Assembly.GetType expects.
    /// </summary>
    static readonly Assembly game = typeof(SplashScript).Assembly;

    public static int Main()
    {
        BuildList.Register();
        // GAME_MULTI_ACCOUNTS=1: the developers' account chooser (a debug switch of the game).
        PlayerData.useMultiAccounts = Environment.GetEnvironmentVariable("GAME_MULTI_ACCOUNTS") == "1";
        // GAME_FACEBOOK_ACCOUNT=id:name,id:name,...: the Facebook account on the device (the first) and its friends.
        string facebook = Environment.GetEnvironmentVariable("GAME_FACEBOOK_ACCOUNT");
        if (!string.IsNullOrEmpty(facebook))
        {
            // Each entry is split at its first colon only, so a name may itself contain colons. An
            // entry without a colon yields a one-element array, and its text then serves as both
            // arguments, since u[u.Length - 1] is u[0]; for example "1:Ann, 2:Bo" gives (1, Ann)
            // and (2, Bo).
            var users = facebook.Split(',').Select(u => u.Split(new[] { ':' }, 2)).Select(u => new FB.TestUser(u[0].Trim(), u[u.Length - 1].Trim())).ToArray();
            // The first entry is logged in and the rest are passed as its friends; Split always
            // returns at least one element, so users[0] exists even for a string of commas.
            FB.TestLogIn(users[0], users.Skip(1).ToArray());
        }
        SceneManager.LoadScene(0);
        var lines = new BlockingCollection<string>();
        // The reader adds every line and calls CompleteAdding at end of input; as a background
        // thread it does not keep the process alive once Main returns.
        new Thread(() => { string l; while ((l = Console.ReadLine()) != null) lines.Add(l); lines.CompleteAdding(); }) { IsBackground = true }.Start();

        var clock = Stopwatch.StartNew();
        // last is the clock time of the previous step, and waitUntil is the clock time before
        // which queued lines are left untouched; both are in seconds since start.
        double last = 0, waitUntil = 0;
        while (true)
        {
            double now = clock.Elapsed.TotalSeconds;
            // Each frame advances the engine by the real time since the previous frame, so the
            // first step is near zero and a slow command lengthens the next step.
            Engine.Step((float)(now - last));
            last = now;
            if (Engine.QuitRequested) break;
            // The sleep caps the loop at roughly one frame per 15 milliseconds plus the cost of
            // the step itself.
            Thread.Sleep(15);
            // While a wait runs, frames keep stepping but no line is taken.
            if (now < waitUntil) continue;
            string line;
            // At most one line is handled per frame, so consecutive commands always have at least
            // one engine step between them.
            if (lines.TryTake(out line))
            {
                line = line.Trim();
                // Blank lines and lines starting with # are skipped without being echoed, but they
                // still use up that frame's turn.
                if (line.Length == 0 || line.StartsWith("#")) continue;
                Console.WriteLine("> " + line);
                try
                {
                    // Run returns false only for quit, which ends the loop just as end of input
                    // does.
                    if (!Run(line, ref waitUntil, now)) break;
                }
                catch (Exception e)
                {
                    // A reflected call wraps the game's exception in TargetInvocationException, so
                    // the inner one is printed; the loop then carries on with the next line.
                    Console.WriteLine("! " + (e is TargetInvocationException && e.InnerException != null ? e.InnerException : e));
                }
            }
            else if (lines.IsCompleted) break;
        }
        // However the loop ended (quit, end of input or the engine's own request), the application
        // quit runs once here.
        Engine.ApplicationQuit();
        return 0;
    }

    static bool Run(string line, ref double waitUntil, double now)
    {
        // At most three fields: the command, its first argument and everything after it as one
        // string, so the last field of tap and type keeps its spaces. A trimmed, non-empty line
        // always gives at least one word.
        string[] words = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        string rest = words.Length > 1 ? line.Substring(line.IndexOf(' ') + 1).Trim() : "";
        switch (words[0])
        {
            case "quit": return false;
            // "wait 1.5" sets the deadline 1.5 seconds after the current frame's time; a missing
            // or unparsable number throws and Main reports it.
            case "wait": waitUntil = now + float.Parse(words[1], CultureInfo.InvariantCulture); break;
            case "key": Input.SimulateKeyDown((KeyCode)Enum.Parse(typeof(KeyCode), words[1])); break;
            case "pause": Engine.ApplicationPause(true); break;
            case "resume": Engine.ApplicationPause(false); break;
            // words[2] holds everything after x, so only its first token becomes y; "tilt 0.2
            // -0.5" gives (0.2, -0.5, 0).
            case "tilt": Input.SimulateTilt(new Vector3(Number(words[1]), Number(words[2].Split(' ')[0]), 0)); break;
            case "touch":
                string[] xy = words[2].Split(' ');
                // "touch down 100 200" begins a touch at (100, 200); any phase word other than
                // down ends the touch.
                Input.SimulateTouch(words[1] == "down" ? TouchPhase.Began : TouchPhase.Ended, new Vector2(Number(xy[0]), Number(xy[1])));
                break;
            case "show": Show(); break;
            case "tap": Tap(words[1], words.Length > 2 ? words[2] : null); break;
            case "type": Type(words[1], words.Length > 2 ? words[2] : ""); break;
            default: Console.WriteLine("! unknown input: " + line); break;
        }
        return true;
    }

    /// <summary>
    /// The invariant culture makes a dot the decimal separator whatever the machine's locale.
    /// </summary>
    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    // The scene object of a class, as the button that calls it would hold it: an active one first.
    static object Target(Type type)
    {
        // Every component of every engine object is tested, so a subclass of the type also
        // matches; the result is null when no object has one.
        var all = Engine.AllObjects.SelectMany(o => o.GetComponents<Component>()).Where(c => type.IsInstanceOfType(c)).ToList();
        return all.FirstOrDefault(c => ((Component)c).gameObject.activeInHierarchy) ?? all.FirstOrDefault();
    }

    static Type Class(string name)
    {
        // GetType returns null for an unknown name, and the check below turns that into a readable
        // error.
        Type type = game.GetType(name);
        if (type == null) throw new ArgumentException("no class " + name);
        return type;
    }

    // tap Class.Method [argument]: what a button's click calls; tap ButtonName [n]: the (n-th, from 0) active button of that
    // name is clicked, which does nothing unless it is interactable.
    static void Tap(string target, string argument)
    {
        int dot = target.LastIndexOf('.');
        if (dot < 0)
        {
            // Only active objects named exactly target are searched, in AllObjects order; "tap
            // Play 1" clicks the second such button, and ElementAtOrDefault gives null past the
            // end.
            Button button = Engine.AllObjects.Where(o => o.name == target && o.activeInHierarchy)
                .SelectMany(o => o.GetComponents<Button>()).ElementAtOrDefault(argument == null ? 0 : int.Parse(argument));
            if (button == null) throw new ArgumentException("no active button " + target);
            button.OnPointerClick(null);
            return;
        }
        Type type = Class(target.Substring(0, dot));
        string name = target.Substring(dot + 1);
        // Candidates are overloads with that name whose required parameters fit the input: none
        // when there is no argument, at most one when there is. Overloads whose total parameter
        // count matches exactly sort first, so with an argument a one-parameter overload wins over
        // one whose parameters are all optional.
        MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static)
            .Where(m => m.Name == name && m.GetParameters().Count(p => !p.IsOptional) <= (argument == null ? 0 : 1))
            .OrderByDescending(m => m.GetParameters().Length == (argument == null ? 0 : 1)).FirstOrDefault();
        if (method == null) throw new ArgumentException("no method " + target);
        // Instance methods run on the object Target picks; static methods need no object.
        object instance = method.IsStatic ? null : Target(type);
        if (!method.IsStatic && instance == null) throw new ArgumentException("no " + type.Name + " in the scene");
        ParameterInfo[] parameters = method.GetParameters();
        // Optional parameters get their defaults and the others null; only the first slot is
        // overwritten by the argument.
        object[] args = parameters.Select(p => p.IsOptional ? p.DefaultValue : null).ToArray();
        if (argument != null) args[0] = Convert(argument, parameters[0].ParameterType);
        object result = method.Invoke(instance, args);
        // A returned IEnumerator does nothing until it is iterated, so it is started as a
        // coroutine on the instance; a static method's enumerator is left unstarted.
        if (result is System.Collections.IEnumerator && instance is MonoBehaviour)
            ((MonoBehaviour)instance).StartCoroutine((System.Collections.IEnumerator)result);
    }

    static object Convert(string value, Type type)
    {
        int number;
        // For an object parameter, a whole number is passed as an int and anything else as the
        // string, so 3 gives the int 3 and abc the string "abc".
        if (type == typeof(object)) return int.TryParse(value, out number) ? (object)number : value;
        if (type == typeof(string)) return value;
        if (type.IsEnum) return Enum.Parse(type, value);
        // Other types go through ChangeType with the invariant culture, which throws on text it
        // cannot convert; Main reports the error.
        return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }

    // type Class.field text: the player types into an input field.
    static void Type(string target, string text)
    {
        // Without a dot, LastIndexOf gives -1 and the Substring below throws, which Main reports.
        int dot = target.LastIndexOf('.');
        Type type = Class(target.Substring(0, dot));
        FieldInfo field = type.GetField(target.Substring(dot + 1), BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
        if (field == null) throw new ArgumentException("no field " + target);
        object owner = field.IsStatic ? null : Target(type);
        // The field must hold an InputField: the cast throws for any other type, and a null field
        // value fails when its text is set.
        var input = (InputField)field.GetValue(owner);
        input.text = text;
    }

    // show: the texts and slider values of the active objects, as the screen would show them, and where the drones are.
    static void Show()
    {
        // Texts are printed before sliders, each in AllObjects order; only enabled Text components
        // with non-empty text are listed.
        Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
        foreach (GameObject go in Engine.AllObjects.Where(o => o.activeInHierarchy))
            foreach (Text text in go.GetComponents<Text>())
                if (text.enabled && !string.IsNullOrEmpty(text.text))
                    Console.WriteLine("  " + go.name + ": " + text.text);
        foreach (GameObject go in Engine.AllObjects.Where(o => o.activeInHierarchy))
            foreach (Slider slider in go.GetComponents<Slider>())
                Console.WriteLine("  " + go.name + ": " + slider.value.ToString(CultureInfo.InvariantCulture));
        // FindObjectsOfType returns only active drones, so an inactive drone is not listed.
        foreach (ControlScript drone in UnityEngine.Object.FindObjectsOfType<ControlScript>())
            Console.WriteLine("  drone " + drone.name + " (" + drone.playerType + ") at " + drone.transform.position);
    }
}
