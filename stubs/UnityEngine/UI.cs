// Stand-in for Unity's UI, events and TextMesh Pro (UnityEngine.UI, UnityEngine.Events, TMPro), and the
// UnityEngine.Playables namespace: texts hold their string, a slider tells its listeners of a new value.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal abstract UnityEventBase Remap(IDictionary<Object, Object> map);
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => calls.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (var call in calls.ToList()) call(arg0);
        }

        // A copied object's event calls the copy's own components, as the Inspector's listeners do.
        internal override UnityEventBase Remap(IDictionary<Object, Object> map)
        {
            var copy = new UnityEvent<T0>();
            foreach (var call in calls)
                copy.calls.Add(call.Target is Object target && map.TryGetValue(target, out var mapped)
                    ? (UnityAction<T0>)Delegate.CreateDelegate(typeof(UnityAction<T0>), mapped, call.Method)
                    : call);
            return copy;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
    }

    public class Slider : MonoBehaviour
    {
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();
        float current;

        public float value
        {
            get => current;
            set
            {
                if (value == current) return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}

namespace UnityEngine.Playables
{
    public enum PlayState { Paused, Playing }
}

namespace TMPro
{
    public class TextMeshPro : UnityEngine.MonoBehaviour
    {
        public string text;
    }
}
