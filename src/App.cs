/*
 * Once Startup is raised, the application shows a new Page as its root visual, so that page is
 * what the host displays.
 */
using System.Windows;

namespace PhotoGalleryWallCSharp
{
    public class App : Application
    {
        public App()
        {
            this.Startup += new StartupEventHandler(this.Application_Startup);
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            this.RootVisual = new Page();
        }
    }
}
