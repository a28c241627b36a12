// A plain stand-in for the phone's forms library (Microsoft.WindowsCE.Forms), so that the game
// builds and runs on the desktop. Only what the game uses is here.
namespace Microsoft.WindowsCE.Forms
{
    public enum ScreenOrientation
    {
        Angle0,
        Angle90,
        Angle180,
        Angle270
    }

    public static class SystemSettings
    {
        // Keeps the orientation it is given; the desktop screen starts upright.
        public static ScreenOrientation ScreenOrientation { get; set; } = ScreenOrientation.Angle0;
    }
}
