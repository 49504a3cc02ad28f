// The example's start: dotnet run --project example -- [--data DIR] [SceneClass]
// Loads the scene (YunaRoomSkillSceneConfig, the main scene, by default) through SceneLoader, prints
// the screen, then reads commands from standard input, one a line, and after each prints what
// changed on screen. It exits 1 when a command failed or the game logged an error.
using System;
using System.Globalization;
using System.IO;
using System.Text;

public static class Program
{
    const string Usage = @"commands:
  frames N               run N frames
  wait S                 run frames for S seconds of real time
  click Class.Method [i] call Method on the i-th active Class (default 0), as a touch does
  key KEY                the key (e.g. Escape) goes up in the next frame
  type NAME TEXT         type TEXT into the active input named NAME
  pause | resume         the app goes to the background / comes back
  show                   every active label, every open popup, the save folder
  quit                   application quit, then exit
  # ...                  a comment";

    static int Main(string[] args)
    {
        string data = "Data";
        string scene = SceneLoader.Scenes[0];
        for (int i = 0; i < args.Length; ++i)
        {
            if (args[i] == "--data" && i + 1 < args.Length)
                data = args[++i];
            else if (args[i] == "--help" || args[i] == "-h")
            {
                Console.WriteLine("dotnet run --project example -- [--data DIR] [" + string.Join("|", SceneLoader.Scenes) + "]");
                Console.WriteLine(Usage);
                return 0;
            }
            else
                scene = args[i];
        }

        ErrorCounter errors = new ErrorCounter(Console.Out);
        Console.SetOut(errors);
        int failed = 0;
        try
        {
            Console.WriteLine("== loading " + scene + ", data in " + Path.GetFullPath(data));
            SceneLoader.Setup(data);
            SceneLoader.Load(scene);
            Print(SceneLoader.Show());
        }
        catch (Exception e)
        {
            Console.WriteLine("failed to load " + scene + ": " + e);
            return 1;
        }

        string line;
        while (!SceneLoader.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
                continue;
            Console.WriteLine("> " + line);
            try
            {
                if (Run(line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries)))
                    Print(SceneLoader.Changes());
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is OverflowException)
            {
                Console.WriteLine("error: " + e.Message);
                failed++;
            }
        }
        Console.WriteLine(string.Format("== end: {0} failed command(s), {1} error(s) logged", failed, errors.Count));
        return failed == 0 && errors.Count == 0 ? 0 : 1;
    }

    /// <summary>Runs one command; true when the screen may have changed.</summary>
    static bool Run(string[] words)
    {
        string arg = words.Length > 1 ? words[1] : null;
        switch (words[0])
        {
            case "frames":
                SceneLoader.Frames(int.Parse(arg ?? "1", CultureInfo.InvariantCulture));
                return true;
            case "wait":
                SceneLoader.Wait(double.Parse(arg ?? "1", CultureInfo.InvariantCulture));
                return true;
            case "click":
                if (arg == null)
                    throw new ArgumentException("click Class.Method [i]");
                SceneLoader.Click(arg, words.Length > 2 ? int.Parse(words[2], CultureInfo.InvariantCulture) : 0);
                return true;
            case "type":
                if (words.Length < 3)
                    throw new ArgumentException("type NAME TEXT");
                SceneLoader.TypeText(arg, words[2]);
                return true;
            case "key":
                SceneLoader.Key(arg ?? "Escape");
                return true;
            case "pause":
                SceneLoader.Pause();
                return true;
            case "resume":
                SceneLoader.Resume();
                return true;
            case "show":
                Print(SceneLoader.Show());
                return false;
            case "quit":
                SceneLoader.Quit();
                Console.WriteLine(SceneLoader.SaveFolder());
                return false;
            default:
                throw new ArgumentException("unknown command " + words[0] + "\n" + Usage);
        }
    }

    static void Print(System.Collections.Generic.List<string> lines)
    {
        foreach (string line in lines)
            Console.WriteLine("  " + line);
    }

    /// <summary>Standard output, counting the lines the engine stand-in logs as errors.</summary>
    sealed class ErrorCounter : TextWriter
    {
        readonly TextWriter inner;
        public int Count;

        public ErrorCounter(TextWriter inner)
        {
            this.inner = inner;
        }

        public override Encoding Encoding
        {
            get { return inner.Encoding; }
        }

        public override void Write(char value)
        {
            inner.Write(value);
        }

        public override void WriteLine(string value)
        {
            if (value != null && value.StartsWith("Error: "))
                Count++;
            inner.WriteLine(value);
        }

        public override void Flush()
        {
            inner.Flush();
        }
    }
}
