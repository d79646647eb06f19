// The start: dotnet run --project example -- Stage|Title|Tween [WxH]
// Builds the scene, then plays each typed line (see Host.Play) and prints a status line after it.
using System;
using UnityEngine;

string[] size = (args.Length > 1 ? args[1] : "1280x720").Split('x');
Screen.width = int.Parse(size[0]);
Screen.height = int.Parse(size[1]);
Func<string> status;
switch (args.Length > 0 ? args[0] : "")
{
    case "Stage":
        Stage stage = new Stage();
        Camera cam = stage.mCamera.GetComponent<Camera>();
        Console.WriteLine($"camera rect {cam.rect} orthographic size {cam.orthographicSize}");
        status = stage.Status;
        break;
    case "Title":
        status = new Title().Status;
        break;
    case "Tween":
        status = new TweenScene().Status;
        break;
    default:
        Console.Error.WriteLine("usage: dotnet run --project example -- Stage|Title|Tween [WxH]");
        return 2;
}
for (string line; (line = Console.ReadLine()) != null;)
{
    if (!Host.Play(line))
    {
        Console.WriteLine($"t={Time.time:F2} quit");
        return 0;
    }
    Console.WriteLine(status());
}
return 0;
