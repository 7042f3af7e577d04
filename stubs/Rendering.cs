// Stand-in for the Unity engine (not the real thing): sprites, renderers, materials, the camera,
// the animator and editor gizmos. Nothing is drawn; each type keeps the values that the game sets
// and reads back, and the camera does plain orthographic arithmetic.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// An image asset. Only its size in world units matters here (default one by one).
    /// </summary>
    public class Sprite : Object
    {
        public Vector2 size = new Vector2(1f, 1f);

        /// <summary>The sprite's own box: centred on zero, as large as <see cref="size"/>.</summary>
        public Bounds bounds
        {
            get { return new Bounds(new Vector3(0f, 0f, 0f), new Vector3(size.x, size.y, 0f)); }
        }
    }

    /// <summary>
    /// A texture setting holder. Only texture offsets are kept, one per property name.
    /// </summary>
    public class Material : Object
    {
        private const string MainTex = "_MainTex";
        private readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        /// <summary>The offset of "_MainTex", zero when none was set.</summary>
        public Vector2 mainTextureOffset
        {
            get
            {
                Vector2 value;
                return offsets.TryGetValue(MainTex, out value) ? value : new Vector2(0f, 0f);
            }
            set { SetTextureOffset(MainTex, value); }
        }

        public void SetTextureOffset(string name, Vector2 value)
        {
            offsets[name] = value;
        }
    }

    /// <summary>
    /// Anything that would be drawn. Its material is made the first time it is asked for.
    /// </summary>
    public class Renderer : Component
    {
        private Material materialInstance;

        public Material material
        {
            get
            {
                if (materialInstance == null)
                {
                    materialInstance = new Material { name = name + " (Instance)" };
                }
                return materialInstance;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    /// <summary>
    /// Draws a sprite. Its state lives in public fields so that copies made by Instantiate keep it.
    /// </summary>
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public bool flipX;
        public Color color = Color.white;

        /// <summary>
        /// The world box: the sprite's size times the absolute world scale, turned with the object's
        /// rotation (the box around the turned sprite), centred at the object's position. Without a
        /// sprite the box has no size.
        /// </summary>
        public Bounds bounds
        {
            get
            {
                Vector3 centre = transform.position;
                if (sprite == null)
                {
                    return new Bounds(centre, new Vector3(0f, 0f, 0f));
                }
                Vector3 scale = transform.lossyScale;
                float halfX = sprite.size.x * Math.Abs(scale.x) * 0.5f;
                float halfY = sprite.size.y * Math.Abs(scale.y) * 0.5f;
                Quaternion rotation = transform.rotation;
                Vector3 ax = rotation * new Vector3(halfX, 0f, 0f);
                Vector3 ay = rotation * new Vector3(0f, halfY, 0f);
                float extentX = Math.Abs(ax.x) + Math.Abs(ay.x);
                float extentY = Math.Abs(ax.y) + Math.Abs(ay.y);
                return new Bounds(centre, new Vector3(extentX * 2f, extentY * 2f, 0f));
            }
        }
    }

    /// <summary>
    /// An orthographic 2D camera looking down z. orthographicSize is half the view height in world
    /// units; the screen is Screen.width by Screen.height pixels, (0,0) at the bottom left.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        /// <summary>The first active, enabled camera in the scene, or null.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.AllObjects)
                {
                    if (!go.activeInHierarchy)
                    {
                        continue;
                    }
                    Camera cam = go.GetComponent<Camera>();
                    if (cam != null && cam.enabled)
                    {
                        return cam;
                    }
                }
                return null;
            }
        }

        /// <summary>Width over height: the screen's (9/16 on the default screen).</summary>
        public float aspect
        {
            get { return Screen.height > 0 ? (float)Screen.width / Screen.height : 9f / 16f; }
        }

        // World units per screen pixel: the view height (2 × orthographicSize) over the screen height.
        private float UnitsPerPixel
        {
            get { return orthographicSize / (Screen.height / 2f); }
        }

        /// <summary>
        /// Screen pixels to world: the screen centre is the camera's position; z of the result is the
        /// camera's z plus the given z (a distance in front of the camera).
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 cam = transform.position;
            float k = UnitsPerPixel;
            return new Vector3(
                cam.x + (position.x - Screen.width / 2f) * k,
                cam.y + (position.y - Screen.height / 2f) * k,
                cam.z + position.z);
        }

        /// <summary>World to screen pixels, the inverse of <see cref="ScreenToWorldPoint"/>.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 cam = transform.position;
            float k = UnitsPerPixel;
            return new Vector3(
                Screen.width / 2f + (position.x - cam.x) / k,
                Screen.height / 2f + (position.y - cam.y) / k,
                position.z - cam.z);
        }
    }

    /// <summary>
    /// Plays no animation; it remembers the triggers and float parameters it is given.
    /// </summary>
    public class Animator : Behaviour
    {
        private readonly List<string> triggerList = new List<string>();
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        /// <summary>Every trigger set so far, in order.</summary>
        public List<string> triggers
        {
            get { return triggerList; }
        }

        public void SetTrigger(string name)
        {
            triggerList.Add(name);
        }

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        /// <summary>The last value set for that parameter, 0 when none was set.</summary>
        public float GetFloat(string name)
        {
            float value;
            return floats.TryGetValue(name, out value) ? value : 0f;
        }
    }

    /// <summary>Editor drawing helpers: they draw nothing here.</summary>
    public static class Gizmos
    {
        public static Color color = Color.white;

        public static void DrawSphere(Vector3 center, float radius)
        {
        }

        public static void DrawCube(Vector3 center, Vector3 size)
        {
        }

        public static void DrawRay(Vector3 from, Vector3 direction)
        {
        }
    }
}
