// Stand-in for Android's launcher and screen: starts the app, reads actions from standard input and prints the screen after each.
using System;
using System.Text;
using Android.Host;

static class Program
{
    static string Run(Func<string> action)
    {
        try { return action(); }
        catch (Exception e) { return "!! " + (e is AggregateException a ? string.Join("; ", a.InnerExceptions) : e.Message) + "\n" + Device.Screen(); }
    }

    static void Main()
    {
        Console.OutputEncoding = Console.InputEncoding = new UTF8Encoding(false);
        Console.WriteLine(Run(() => { Device.Start(typeof(flash.entry).Assembly); return Device.Screen(); }));
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            if (line.Trim() == "" || line.TrimStart().StartsWith("#")) continue;
            Console.WriteLine("> " + line.Trim());
            Console.WriteLine(Run(() => Device.Do(line)));
        }
    }
}
