// Stand-in for Unity's Transform and RectTransform: a position and rotation relative to the
// parent, with no scale. World position = parent's position + parent's rotation * localPosition.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        private Transform _parent;
        internal List<Transform> children = new List<Transform>();
        private Vector3 _localPosition;
        private Quaternion _localRotation = Quaternion.identity;
        private Vector3 _localEulerAngles;

        public Vector3 localPosition
        {
            get { return _localPosition; }
            set { _localPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return _localRotation; }
            set
            {
                _localRotation = value;
                _localEulerAngles = value.eulerAngles;
            }
        }

        // Kept as the angles that were set, so += adds to them.
        public Vector3 localEulerAngles
        {
            get { return _localEulerAngles; }
            set
            {
                _localEulerAngles = value;
                _localRotation = Quaternion.Euler(value.x, value.y, value.z);
            }
        }

        public Vector3 position
        {
            get { return _parent == null ? _localPosition : _parent.position + _parent.rotation * _localPosition; }
            set { _localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 forward
        {
            get { return rotation * new Vector3(0f, 0f, 1f); }
        }

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value); }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            // An index that is out of range makes the list throw ArgumentOutOfRangeException,
            // while Unity throws its own UnityException.
            return children[index];
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            bool was = gameObject.activeInHierarchy;
            if (_parent != null)
            {
                _parent.children.RemoveAt(_parent.IndexOf(this));
            }
            _parent = parent;
            if (parent != null)
            {
                parent.children.Add(this);
            }
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
            if (was != gameObject.activeInHierarchy)
            {
                EngineHost.ActiveChanged(gameObject, !was);
            }
        }

        // Finds a child by a path of names, such as "Background/TextReason".
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t == null)
                {
                    return null;
                }
            }
            return t;
        }

        internal int IndexOf(Transform child)
        {
            return children.FindIndex(c => ReferenceEquals(c, child));
        }

        // AddComponent<RectTransform>: the new transform takes this one's place, as in Unity.
        internal void ReplaceBy(Transform other)
        {
            other.gameObject = gameObject;
            other._parent = _parent;
            other.children = children;
            other._localPosition = _localPosition;
            other._localRotation = _localRotation;
            other._localEulerAngles = _localEulerAngles;
            if (_parent != null)
            {
                _parent.children[_parent.IndexOf(this)] = other;
            }
            foreach (Transform child in children)
            {
                child._parent = other;
            }
            gameObject.components[0] = other;
        }
    }

    /// <summary>
    /// This stub's RectTransform adds nothing to Transform. Unity's has anchors, a pivot and a
    /// size, and those set its position within the parent rectangle.
    /// </summary>
    public class RectTransform : Transform
    {
    }
}
