// The short example that does the Silverlight plug-in's part: it starts the application from its
// output folder, the site of origin, and runs it in real time until standard input ends.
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
        line = Task.Run(Console.ReadLine);
    }
    Host.Run(TimeSpan.FromMilliseconds(50), true);
}
