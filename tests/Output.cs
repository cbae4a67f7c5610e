using System;
using System.IO;
using Xunit;

// PlayerPrefs, the ad callbacks and the engine's settings are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>What the game and the stand-ins print while the action runs.</summary>
static class Output
{
    public static string Of(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter writer = new StringWriter();
        Console.SetOut(writer);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return writer.ToString();
    }
}
