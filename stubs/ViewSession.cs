// Stand-in for the view library that hosts plug-in windows on the host's UI thread. No window
// runs here, so starting and ending the session do nothing.
namespace Awesome.Iiko.ViewSession
{
    public static class ViewSession
    {
        public static void Initialize()
        {
        }

        public static void Shutdown()
        {
        }
    }
}
