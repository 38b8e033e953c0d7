// Stand-in for UnityEngine.Component and Behaviour: the parts of a GameObject, and their enabled state.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject attachedTo;

        public GameObject gameObject
        {
            get { return attachedTo; }
            internal set { attachedTo = value; }
        }

        public Transform transform
        {
            get { return attachedTo.transform; }
        }

        public override string name
        {
            // With no GameObject, the name is kept on the component itself; in Unity every
            // component belongs to a GameObject, and its name is always that object's name.
            get { return attachedTo != null ? attachedTo.name : base.name; }
            set
            {
                if (attachedTo != null)
                {
                    attachedTo.name = value;
                }
                else
                {
                    base.name = value;
                }
            }
        }

        public string tag
        {
            get { return attachedTo.tag; }
            set { attachedTo.tag = value; }
        }

        public bool CompareTag(string tag)
        {
            // This is a plain string comparison, so an undefined tag simply gives false here,
            // unlike Unity, which reports an error for a tag that is not defined.
            return attachedTo.tag == tag;
        }

        public T GetComponent<T>()
        {
            return attachedTo.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return attachedTo.GetComponent(type);
        }

        public Component GetComponent(string type)
        {
            return attachedTo.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return attachedTo.GetComponents<T>();
        }

        public Component[] GetComponents(Type type)
        {
            return attachedTo.GetComponents(type);
        }

        public T GetComponentInChildren<T>()
        {
            return attachedTo.GetComponentInChildren<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return attachedTo.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return attachedTo.GetComponentsInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return attachedTo.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return attachedTo.GetComponentInParent<T>();
        }

        public T[] GetComponentsInParent<T>()
        {
            return attachedTo.GetComponentsInParent<T>();
        }

        public void SendMessage(string methodName)
        {
            attachedTo.SendMessage(methodName);
        }

        public void SendMessage(string methodName, object value)
        {
            attachedTo.SendMessage(methodName, value);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            attachedTo.SendMessage(methodName, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            attachedTo.SendMessage(methodName, value, options);
        }

        public void BroadcastMessage(string methodName)
        {
            attachedTo.BroadcastMessage(methodName);
        }

        public void BroadcastMessage(string methodName, object parameter)
        {
            attachedTo.BroadcastMessage(methodName, parameter);
        }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            attachedTo.BroadcastMessage(methodName, parameter, options);
        }

        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            attachedTo.SendMessageUpwards(methodName, value, options);
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledValue = true;

        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                // A destroyed behaviour silently ignores the change here, unlike Unity, which
                // throws MissingReferenceException.
                if (enabledValue == value || destroyed)
                {
                    return;
                }
                if (gameObject == null)
                {
                    enabledValue = value;
                    return;
                }
                enabledValue = value;
                Lifecycle.Refresh(gameObject);
            }
        }

        public bool isActiveAndEnabled
        {
            get { return enabledValue && gameObject != null && gameObject.activeInHierarchy; }
        }
    }
}
