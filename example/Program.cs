// The start: does the engine's part for one scene, picked by name, and prints what the game's
// code did. Each scene is a class <Name>Scene with Build() (the scene as a scene file would
// hold it) and Play() (frames, taps and keys).
using System;
using System.Linq;

static class Program
{
    static int Main(string[] args)
    {
        var scenes = typeof(Program).Assembly.GetTypes().Where(t => t.Name.EndsWith("Scene") && t.GetMethod("Play") != null).ToList();
        var name = args.FirstOrDefault() ?? "";
        var scene = scenes.FirstOrDefault(t => t.Name.Equals(name + "Scene", StringComparison.OrdinalIgnoreCase));
        if (scene == null)
        {
            Console.WriteLine("usage: dotnet run --project example -- SCENE");
            Console.WriteLine("scenes: " + string.Join(", ", scenes.Select(t => t.Name[..^5].ToLowerInvariant()).OrderBy(s => s)));
            return 1;
        }
        scene.GetMethod("Play").Invoke(null, null);
        return 0;
    }
}
