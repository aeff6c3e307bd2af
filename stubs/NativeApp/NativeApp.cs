// Stand-in for the native app around the Unity view: every call the program makes to it is printed
// as "native: name(args)". The app's own UI, purchases and sign-in are not here.
using System;
using System.IO;
using System.Linq;

public static class NativeApp
{
    public static TextWriter Output = Console.Out;

    public static void Call(string name, params object[] args)
    {
        Output.WriteLine("native: " + name + "(" + string.Join(", ", args.Select(a => a is string s ? "\"" + s + "\"" : Convert.ToString(a, System.Globalization.CultureInfo.InvariantCulture))) + ")");
        Output.Flush();
    }
}
