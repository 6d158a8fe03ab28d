// The example host: loads a scene (a name or build index, 0 by default), then reads commands from
// standard input, one a line: wait, down, up, axis, mouse, press, release, click, set, show, gui,
// load, quit. No frame runs but by wait.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

class Program
{
    static void Main(string[] args)
    {
        // Invariant culture makes float.Parse, Convert.ChangeType and number formatting use a dot
        // whatever the machine's locale, so "0.5" reads the same everywhere.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // All arguments are joined with spaces so a name such as MainScene 1 works without quotes;
        // with none, index 0, the menu, loads.
        Scenes.Start(args.Length > 0 ? string.Join(" ", args) : "0");
        Console.WriteLine("loaded " + Application.loadedLevelName);
        string line;
        // The loop ends on Application.Quit during a frame, on end of input, or on the quit
        // command.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // words[0] always exists because blank lines were skipped; rest keeps inner spaces for
            // object names that contain them.
            string rest = line.Substring(words[0].Length).Trim();
            try
            {
                if (words[0] == "quit") break;
                Run(words, rest);
                // Flush carries out destroys and scene loads that the command queued, such as a
                // click that calls LoadLevel; a failing command only prints its error.
                Engine.Flush();
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }
        if (Engine.quit) Console.WriteLine("Application.Quit");
    }

    static void Run(string[] words, string rest)
    {
        switch (words[0])
        {
            case "wait":
                // Seconds over the fixed 0.02 step, rounded to even: "wait 1" runs 50 frames,
                // "wait 0.01" gives 0.5 and runs none.
                int frames = (int)Math.Round(float.Parse(words[1]) / Time.deltaTime);
                for (int i = 0; i < frames && !Engine.quit; i++) Engine.Frame();
                break;
            case "down":
            case "up":
                // Key names are matched without regard to case.
                Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true), words[0] == "down");
                break;
            case "axis":
                // The last word is the value and the words between form the axis name, so "axis
                // Mouse X 0.5" sets "Mouse X" to 0.5.
                Input.SetAxis(string.Join(" ", words.Skip(1).Take(words.Length - 2)), float.Parse(words[words.Length - 1]));
                break;
            case "mouse":
                Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
                break;
            case "press":
            case "release":
                Input.SetKey(KeyCode.Mouse0, words[0] == "press");
                break;
            case "click":
                // The first active object of that name that has a Button; its listeners run
                // directly, whatever the mouse position.
                Button button = Engine.objects.Where(o => o.name == rest && o.activeInHierarchy).Select(o => o.GetComponent<Button>()).FirstOrDefault(b => b != null);
                if (button == null) throw new Exception("no active Button " + rest);
                button.onClick.Invoke();
                break;
            case "set":
                // The last three words are component, member and value, the words before them the
                // object name; the value cannot contain spaces.
                Set(string.Join(" ", words.Skip(1).Take(words.Length - 4)), words[words.Length - 3], words[words.Length - 2], words[words.Length - 1]);
                break;
            case "show":
                if (rest.Length == 0)
                    Console.WriteLine(string.Join(", ", Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.name)));
                else
                    Show(Find(rest));
                break;
            case "gui":
                foreach (string drawn in GUI.drawn) Console.WriteLine(drawn);
                break;
            case "load":
                Scenes.Load(rest);
                Console.WriteLine("loaded " + Application.loadedLevelName);
                break;
            default:
                throw new Exception("unknown command " + words[0]);
        }
    }

    // The active object of that name, else any.
    static GameObject Find(string name)
    {
        // OrderBy puts false before true, so active objects come first, and being stable it keeps
        // Engine order among equals.
        GameObject go = Engine.objects.Where(o => o.name == name).OrderBy(o => !o.activeInHierarchy).FirstOrDefault();
        if (go == null) throw new Exception("no object " + name);
        return go;
    }

    static bool Simple(Type type)
    {
        return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Material);
    }

    static string Format(object value)
    {
        // Floats show at most three decimals: 2.5 gives "2.5", 1/3 gives "0.333".
        return value is float ? ((float)value).ToString("0.###") : value == null ? "null" : value.ToString();
    }

    static void Show(GameObject go)
    {
        Console.WriteLine(go.name + ": active " + go.activeInHierarchy + ", position " + go.transform.position + ", euler angles " + go.transform.eulerAngles + ", scale " + go.transform.localScale);
        // The first component is skipped; the header line already prints the transform.
        foreach (Component c in go.GetComponents<Component>().Skip(1))
        {
            Type type = c.GetType();
            // Constants are left out, and so are properties declared on Component or Object, such
            // as name.
            var values = type.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
                .Where(f => !f.IsLiteral && Simple(f.FieldType)).Select(f => f.Name + " " + Format(f.GetValue(c)))
                .Concat(type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.DeclaringType != typeof(Component) && p.DeclaringType != typeof(UnityEngine.Object) && p.CanRead && Simple(p.PropertyType))
                .Select(p => p.Name + " " + Format(p.GetValue(c))));
            Console.WriteLine("  " + type.Name + ": " + string.Join(", ", values));
        }
    }

    static void Set(string objectName, string componentName, string member, string text)
    {
        Component c = Find(objectName).GetComponents<Component>().FirstOrDefault(x => x.GetType().Name == componentName);
        if (c == null) throw new Exception("no component " + componentName);
        FieldInfo field = c.GetType().GetField(member, BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
        PropertyInfo property = c.GetType().GetProperty(member, BindingFlags.Public | BindingFlags.Instance);
        // If neither a field nor a property has that name, property is null and this throws, which
        // the main loop prints as an error.
        Type type = field != null ? field.FieldType : property.PropertyType;
        object value;
        if (type == typeof(Vector3))
        {
            // A Vector3 is given as x,y,z with no spaces, e.g. 1,0,2.5.
            float[] v = text.Split(',').Select(float.Parse).ToArray();
            value = new Vector3(v[0], v[1], v[2]);
        }
        else
            value = type.IsEnum ? Enum.Parse(type, text) : Convert.ChangeType(text, type);
        if (field != null) field.SetValue(c, value); else property.SetValue(c, value);
        Console.WriteLine(objectName + " " + componentName + " " + member + " = " + Format(value));
    }
}
