using System;

/// <summary>
/// dotnet run --project example -- game | editor: builds that scene and hands it the user's input.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string scene = args.Length == 1 ? args[0] : string.Empty;
        switch (scene)
        {
            case "game":
                GameScene.Build();
                break;
            case "editor":
                EditorScene.Build();
                break;
            default:
                Console.WriteLine("usage: dotnet run --project example -- game | editor");
                return 1;
        }
        Host.Run(Console.In);
        return 0;
    }
}
