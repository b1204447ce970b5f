using System.Drawing;

namespace LORNEFEN.Properties
{
    /// <summary>
    /// The program's pictures. The art is not part of the sources: each one is a blank
    /// placeholder.
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap USB
        {
            get { return new Bitmap(32, 32); }
        }

        internal static Bitmap WiFi
        {
            get { return new Bitmap(32, 32); }
        }

        internal static Bitmap Restart
        {
            get { return new Bitmap(32, 32); }
        }

        internal static Bitmap Read_FLD
        {
            get { return new Bitmap(32, 32); }
        }

        internal static Bitmap Send_FLD
        {
            get { return new Bitmap(32, 32); }
        }

        internal static Bitmap tank_torrix
        {
            get { return new Bitmap(200, 300); }
        }

        internal static Bitmap tank_zenmetix
        {
            get { return new Bitmap(200, 300); }
        }
    }
}
