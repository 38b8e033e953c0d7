// Stand-in for UnityEngine.Application, Time, Input, Screen and SystemInfo, as the host's player sets them.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = string.Empty;
        public static bool isEditor
        {
            // Always false, unlike Unity, which gives true when the game runs inside the editor.
            get { return false; }
        }
        public static bool isPlaying
        {
            get { return true; }
        }
        public static bool isMobilePlatform
        {
            get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; }
        }
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static string version
        {
            get { return "1.0"; }
        }
        public static SystemLanguage systemLanguage
        {
            // A fixed language, unlike Unity, which reports the operating system's language.
            get { return SystemLanguage.Chinese; }
        }
        public static NetworkReachability internetReachability
        {
            get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        /// <summary>
        /// Chosen by the GAME_PLATFORM variable, else LinuxPlayer; Unity reports the platform
        /// actually running.
        /// </summary>
        public static RuntimePlatform platform
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("GAME_PLATFORM");
                if (p == "Android")
                {
                    return RuntimePlatform.Android;
                }
                if (p == "IPhonePlayer")
                {
                    return RuntimePlatform.IPhonePlayer;
                }
                return RuntimePlatform.LinuxPlayer;
            }
        }

        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                {
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-data");
                }
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static string dataPath
        {
            get { return AppContext.BaseDirectory; }
        }

        public static void LoadLevel(string name)
        {
            PlayerLoop.RequestLoad(name, null);
        }

        public static void LoadLevel(int index)
        {
            // Only logs an error, where Unity loads the scene at that build index.
            Debug.LogError("Scene index " + index + " is not in the host's scene table; load scenes by name.");
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            AsyncOperation op = new AsyncOperation();
            PlayerLoop.RequestLoad(name, op);
            return op;
        }

        public static void Quit()
        {
            PlayerLoop.Quit();
        }

        public static void OpenURL(string url)
        {
            // Only logs the URL; Unity opens it in the browser.
            Debug.Log("OpenURL " + url);
        }
    }

    public static class Time
    {
        // one frame of the player loop is this many seconds of game time at timeScale 1
        public const float step = 1f / 30f;

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime
        {
            // A fixed step per frame, where Unity measures the real time each frame took.
            get { return step; }
        }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        public static float realtimeSinceStartup
        {
            get { return unscaledTime; }
        }

        public static float timeSinceLevelLoad
        {
            get { return time; }
        }

        internal static void NextFrame()
        {
            frameCount++;
            unscaledTime += step;
            deltaTime = step * timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            time = 0f;
            deltaTime = 0f;
            unscaledTime = 0f;
            timeScale = 1f;
            frameCount = 0;
        }
    }

    public static class Screen
    {
        public static int width
        {
            // Fixed sizes, where Unity reports the real screen or window.
            get { return 1280; }
        }

        public static int height
        {
            get { return 720; }
        }

        public static int sleepTimeout { get; set; }
        public static float dpi
        {
            get { return 160f; }
        }
    }

    public static class SystemInfo
    {
        // one identifier per data folder, kept beside the prefs
        public static string deviceUniqueIdentifier
        {
            // A random id saved in the data folder, unlike Unity's id drawn from the device.
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "device-id");
                if (!File.Exists(file))
                {
                    File.WriteAllText(file, Guid.NewGuid().ToString("N"));
                }
                return File.ReadAllText(file).Trim();
            }
        }

        public static string deviceModel
        {
            get { return "PC"; }
        }

        public static string operatingSystem
        {
            get { return Environment.OSVersion.ToString(); }
        }
    }

    public class Gyroscope
    {
        public bool enabled { get; set; }
        public Quaternion attitude
        {
            get { return Quaternion.identity; }
        }
        public Vector3 rotationRateUnbiased
        {
            get { return Vector3.zero; }
        }
    }

    public static class Input
    {
        private static readonly bool[] buttons = new bool[3];
        private static readonly bool[] buttonsDown = new bool[3];
        private static readonly bool[] buttonsUp = new bool[3];
        private static KeyCode keyDown = KeyCode.None;
        private static bool releaseNext;
        private static readonly Gyroscope gyroscope = new Gyroscope();

        public static Vector3 mousePosition { get; private set; }
        public static bool multiTouchEnabled { get; set; }

        public static Gyroscope gyro
        {
            get { return gyroscope; }
        }

        public static int touchCount
        {
            get { return 0; }
        }

        public static bool anyKeyDown
        {
            get { return keyDown != KeyCode.None || buttonsDown[0]; }
        }

        public static bool GetMouseButton(int button)
        {
            return buttons[button];
        }

        public static bool GetMouseButtonDown(int button)
        {
            return buttonsDown[button];
        }

        public static bool GetMouseButtonUp(int button)
        {
            return buttonsUp[button];
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keyDown == key;
        }

        public static bool GetKey(KeyCode key)
        {
            // True only in the frame of a press, while Unity's GetKey stays true as long as the
            // key is held.
            return keyDown == key;
        }

        public static bool GetKeyUp(KeyCode key)
        {
            // Always false here, unlike Unity.
            return false;
        }

        // the host's press of the left button at a screen point: down this frame, up the next
        public static void Tap(Vector2 screenPoint)
        {
            mousePosition = new Vector3(screenPoint.x, screenPoint.y, 0f);
            buttons[0] = true;
            buttonsDown[0] = true;
            releaseNext = true;
        }

        // the pointer moved to a screen point, its button left as it is (a drag's travel)
        public static void Move(Vector2 screenPoint)
        {
            mousePosition = new Vector3(screenPoint.x, screenPoint.y, 0f);
        }

        // the host's key press, seen by GetKeyDown for one frame
        public static void PressKey(KeyCode key)
        {
            keyDown = key;
        }

        internal static void EndFrame()
        {
            keyDown = KeyCode.None;
            buttonsUp[0] = false;
            if (buttonsDown[0])
            {
                buttonsDown[0] = false;
                return;
            }
            if (releaseNext)
            {
                releaseNext = false;
                buttons[0] = false;
                buttonsUp[0] = true;
            }
        }

        internal static void Reset()
        {
            Array.Clear(buttons, 0, 3);
            Array.Clear(buttonsDown, 0, 3);
            Array.Clear(buttonsUp, 0, 3);
            keyDown = KeyCode.None;
            releaseNext = false;
            mousePosition = Vector3.zero;
        }
    }
}
