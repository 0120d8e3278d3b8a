/*
 * Stand-in for the Unity engine: Time and Debug. Time is simulated: each frame of the loop
 * advances it by a fixed step (scaled by timeScale; realtimeSinceStartup advances unscaled), so
 * nothing waits on the wall clock. Debug writes to the console.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Time
    {
        internal static double step = 1.0 / 60.0;
        internal static double scaledTime;
        internal static double realTime;
        internal static float scale = 1f;
        internal static float lastDelta;

        public static float deltaTime { get { return lastDelta; } }
        public static float unscaledDeltaTime { get { return (float)step; } }
        public static float time { get { return (float)scaledTime; } }
        public static float unscaledTime { get { return (float)realTime; } }
        public static float realtimeSinceStartup { get { return (float)realTime; } }
        /// <summary>
        /// Setting fixedDeltaTime does nothing in this stub, so the value stays the frame step. In
        /// Unity, the setter changes the fixed physics timestep.
        /// </summary>
        public static float fixedDeltaTime { get { return (float)step; } set { } }
        public static int frameCount { get { return World.frame; } }

        public static float timeScale
        {
            get { return scale; }
            set
            {
                if (value < 0) throw new ArgumentException("Time.timeScale is out of range.");
                scale = value;
            }
        }

        internal static void Advance()
        {
            lastDelta = (float)(step * scale);
            scaledTime += step * scale;
            realTime += step;
        }

        internal static void Reset()
        {
            scaledTime = 0;
            realTime = 0;
            scale = 1f;
            lastDelta = 0f;
        }
    }

    public class Debug
    {
        public static bool isDebugBuild { get { return true; } }

        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            // Unlike Unity, this stub also keeps each logged exception in Engine.Errors.
            Engine.Errors.Add(exception);
            Console.WriteLine("Exception: " + exception);
        }
    }
}
