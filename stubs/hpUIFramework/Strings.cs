// Stand-in for the UI framework's own button texts (hpUIFramework.Strings) that the program's XAML
// shows.
namespace hpUIFramework
{
    public static class Strings
    {
        public static string ButtonOk { get { return "OK"; } }
        public static string TextCancel { get { return "Cancel"; } }
        public static string TextClose { get { return "Close"; } }
    }
}
