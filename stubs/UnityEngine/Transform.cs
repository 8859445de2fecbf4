// Stand-in for the Unity engine (Transform, RectTransform, RectTransformUtility): plain 2-D
// geometry, where a position is the parent's position plus the local one and screen points are
// world positions. Written for this project so that the game's scripts run outside Unity.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space
    {
        World,
        Self
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Vector3 position
        {
            // Parent rotation and scale are ignored, unlike Unity, which applies both to the local
            // position.
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Quaternion rotation
        {
            get
            {
                Vector3 euler = localEulerAngles;
                // Rotations add up as Euler angles, unlike Unity, which multiplies the parents'
                // quaternions.
                for (Transform t = parent; t != null; t = t.parent) euler += t.localEulerAngles;
                return Quaternion.Euler(euler);
            }
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 world = position;
            var before = EngineLoop.ActiveStates(gameObject);
            Attach(newParent);
            if (worldPositionStays) position = world;
            EngineLoop.ActiveChanged(before);
        }

        internal void Attach(Transform newParent)
        {
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public int GetSiblingIndex()
        {
            return parent == null ? 0 : parent.children.IndexOf(this);
        }

        public void SetAsFirstSibling()
        {
            if (parent == null) return;
            parent.children.Remove(this);
            parent.children.Insert(0, this);
        }

        public Transform Find(string path)
        {
            Transform current = this;
            foreach (var part in path.Split('/'))
            {
                current = current.children.Find(c => c.name == part);
                if (current == null) return null;
            }
            return current;
        }

        public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self)
        {
            // relativeTo is ignored and the angle is added to the Euler angles, unlike Unity,
            // which rotates about the axis in the given space.
            if (axis.magnitude > 0) localEulerAngles += axis.normalized * angle;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);

        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = screenPoint - (Vector2)rect.position;
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            Vector2 offset = screenPoint - (Vector2)rect.position;
            return Mathf.Abs(offset.x) <= rect.sizeDelta.x / 2 && Mathf.Abs(offset.y) <= rect.sizeDelta.y / 2;
        }
    }
}
