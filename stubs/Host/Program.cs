// The example that does the Silverlight plug-in's part: it starts the application, hands it the mouse
// input lines of standard input and runs in real time until that ends.
using System;
using System.Threading.Tasks;
using PhotoGalleryWallCSharp;
using Silverlight;

Host.Start(new App(), AppContext.BaseDirectory);
var line = Task.Run(Console.ReadLine);
while (!line.IsCompleted || line.Result != null)
{
    if (line.IsCompleted)
    {
        if (line.Result.Split(' ') is [var action, var name])
        {
            Host.Mouse(action, name);
        }
        line = Task.Run(Console.ReadLine);
    }
    Host.Run(TimeSpan.FromMilliseconds(50), true);
}
