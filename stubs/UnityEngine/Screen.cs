// Stand-in for Unity's Screen and ScreenOrientation (UnityEngine): a phone screen whose size follows its orientation.
namespace UnityEngine
{
    public enum ScreenOrientation
    {
        Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5,
        Landscape = LandscapeLeft
    }

    public static class Screen
    {
        /// <summary>
        /// Writable fields here, where Unity's Screen.width and height are read-only properties.
        /// </summary>
        public static int width = 1080, height = 1920;
        public static float dpi = 420f;
        public static bool fullScreen = true;
        static Rect? safe;
        static ScreenOrientation requested = ScreenOrientation.AutoRotation, device = ScreenOrientation.Portrait;

        public static Rect safeArea { get => safe ?? new Rect(0, 0, width, height); set => safe = value; }

        // AutoRotation follows the device (set by the host); a fixed orientation turns the screen to it.
        public static ScreenOrientation orientation
        {
            get => requested == ScreenOrientation.AutoRotation ? device : requested;
            set
            {
                requested = value;
                Turn(orientation);
            }
        }

        internal static void SetDevice(ScreenOrientation o)
        {
            device = o;
            if (requested == ScreenOrientation.AutoRotation) Turn(o);
        }

        static void Turn(ScreenOrientation o)
        {
            bool landscape = o == ScreenOrientation.LandscapeLeft || o == ScreenOrientation.LandscapeRight;
            if (landscape != width > height) (width, height) = (height, width);
        }
    }
}
