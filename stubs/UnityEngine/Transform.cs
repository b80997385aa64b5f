// Stand-in for the Unity engine (the host, not rebuilt): the transform and the value types.
// There is no renderer: rotation is kept but does not move points, and Gizmos draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        Transform m_parent;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation;

        public Transform parent
        {
            get { return m_parent; }
            // Unity's parent setter keeps the world position by changing the local values. This
            // one keeps localPosition and localScale as they are, so the child moves with its new
            // parent.
            set
            {
                if (m_parent != null)
                    m_parent.children.Remove(this);
                m_parent = value;
                if (value != null)
                    value.children.Add(this);
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z) + localPosition;
            return parent == null ? local : parent.TransformPoint(local);
        }

        public Matrix4x4 localToWorldMatrix
        {
            // This is always an empty matrix here, while Unity returns the transform's full
            // local-to-world matrix.
            get { return new Matrix4x4(); }
        }
    }

    public struct Vector2
    {
        public float x, y;
        public static Vector2 one = new Vector2(1, 1);

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y);
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        /// <summary>
        /// These are plain static fields rather than Unity's read-only properties, so an assignment
        /// to Vector3.one changes it for every later reader.
        /// </summary>
        public static Vector3 zero = new Vector3(0, 0, 0);
        public static Vector3 one = new Vector3(1, 1, 1);

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float k)
        {
            return new Vector3(a.x * k, a.y * k, a.z * k);
        }
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion Euler(float x, float y, float z)
        {
            return new Quaternion { eulerAngles = new Vector3(x, y, z) };
        }
    }

    public struct Matrix4x4
    {
    }

    public struct Rect
    {
        public float xMin, yMin, xMax, yMax;

        public Rect(float x, float y, float width, float height)
        {
            xMin = x;
            yMin = y;
            xMax = x + width;
            yMax = y + height;
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public static Color white = new Color(1, 1, 1);
        public static Color green = new Color(0, 1, 0);

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public struct Keyframe
    {
        public float time, value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    // evaluated linearly between its keys
    public class AnimationCurve
    {
        Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }

        public float Evaluate(float time)
        {
            for (int i = 1; i < keys.Length; i++)
            {
                if (time < keys[i].time)
                    return keys[i - 1].value + (keys[i].value - keys[i - 1].value) * Math.Max(0, time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time);
            }
            return keys[keys.Length - 1].value;
        }
    }

    public class Texture : Object
    {
    }

    public class LineRenderer : Component
    {
        Vector3[] positions = new Vector3[0];

        public int positionCount
        {
            get { return positions.Length; }
            set { Array.Resize(ref positions, value); }
        }

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return positions[index];
        }
    }

    public class WaitForSeconds
    {
        public float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Application
    {
        /// <summary>
        /// Unity's event passes the message, a stack trace and a log type. This one passes only the
        /// message, and warnings differ only by the text prefix LogWarning adds.
        /// </summary>
        public static event Action<string> logMessageReceived;

        internal static void Log(string message)
        {
            Console.WriteLine(message);
            if (logMessageReceived != null)
                logMessageReceived(message);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Application.Log(message.ToString());
        }

        public static void LogWarning(object message)
        {
            Application.Log("Warning: " + message);
        }
    }

    public static class Gizmos
    {
        public static Matrix4x4 matrix;
        public static Color color;

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
        }
    }
}
