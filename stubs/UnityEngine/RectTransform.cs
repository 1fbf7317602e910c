// Plain stand-in for the Unity engine: each object's one RectTransform, and the hierarchy.
// Not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    public class RectTransform : Component
    {
        public RectTransform parent { get; internal set; }
        internal List<RectTransform> children = new List<RectTransform>();

        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector2 sizeDelta;
        public Vector2 offsetMin;
        public Vector2 offsetMax;

        /// The parent's position plus the local one.
        public Vector3 position => parent == null ? localPosition : parent.position + localPosition;

        /// <summary>
        /// Assumes a centred pivot with sizeDelta as the full size, where Unity's rect also follows
        /// anchors and pivot.
        /// </summary>
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);

        /// <summary>
        /// Keeps localPosition and throws on null, where Unity keeps the world position and takes
        /// null as a move to the root.
        /// </summary>
        public void SetParent(RectTransform newParent)
        {
            if (parent != null)
            {
                parent.children.Remove(this);
            }
            Engine.roots.Remove(gameObject);
            parent = newParent;
            parent.children.Add(this);
        }

        public void SetSiblingIndex(int index)
        {
            parent.children.Remove(this);
            parent.children.Insert(System.Math.Min(index, parent.children.Count), this);
        }

        internal override Component CopyTo(GameObject owner)
        {
            var copy = (RectTransform)base.CopyTo(owner);
            copy.parent = null;
            copy.children = new List<RectTransform>();
            return copy;
        }
    }

    public static class RectTransformUtility
    {
        /// Tests the point against the rect's position and size.
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            Vector3 centre = rect.position;
            return System.Math.Abs(screenPoint.x - centre.x) <= rect.sizeDelta.x / 2
                && System.Math.Abs(screenPoint.y - centre.y) <= rect.sizeDelta.y / 2;
        }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public class RectOffset
    {
        public int left, right, top, bottom;

        public RectOffset(int left, int right, int top, int bottom)
        {
            this.left = left;
            this.right = right;
            this.top = top;
            this.bottom = bottom;
        }
    }
}
