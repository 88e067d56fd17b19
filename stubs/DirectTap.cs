// Stand-in for the DirectTap ad plug-in for Android: shows no icon or ad; it keeps what it was
// asked to do, for the host.
namespace DirectTapPluginAndroid
{
    public class Starter
    {
        public static string StartedCode { get; private set; }
        public static int Orientation { get; private set; }
        public static string IconPosition { get; private set; }
        readonly string applicationCode;

        public Starter(string applicationCode) => this.applicationCode = applicationCode;

        public Starter SetFullScreenOrientation(int orientation)
        {
            Orientation = orientation;
            return this;
        }

        public Starter SetIconPosition(string position)
        {
            IconPosition = position;
            return this;
        }

        public void Start() => StartedCode = applicationCode;

        internal static void Reset()
        {
            StartedCode = IconPosition = null;
            Orientation = 0;
            Icon.Dismissals = FullScreen.Shown = 0;
        }
    }

    public static class Icon
    {
        public static int Dismissals { get; internal set; }
        public static void Dismiss() => Dismissals++;
    }

    public class FullScreen
    {
        public static int Shown { get; internal set; }
        public FullScreen SetNoWait(bool noWait) => this;
        public void Show() => Shown++;
    }
}
