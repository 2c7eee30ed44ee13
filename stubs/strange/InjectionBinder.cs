// Stand-in for strange ioc's injection binder (strange.extensions.injector.impl; not strange ioc).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace strange.extensions.injector.impl
{
    /// <summary>
    /// Maps a type to a value. Bind&lt;T&gt;() makes one T on first ask (parameterless
    /// constructor) and injects it; BindValue hands out the given object as it is. Lookups that
    /// find nothing here go on to Parent.
    /// </summary>
    public class InjectionBinder
    {
        private readonly Dictionary<Type, object> m_Bindings = new Dictionary<Type, object>();

        public InjectionBinder Parent { get; set; }

        public IEnumerable<Type> BoundTypes { get { return m_Bindings.Keys; } }

        public InjectionBinder() { }

        public InjectionBinder(InjectionBinder parent)
        {
            Parent = parent;
        }

        public void Bind<T>()
        {
            m_Bindings[typeof(T)] = null;
        }

        public void Bind<T>(T value)
        {
            BindValue(typeof(T), value);
        }

        public void BindValue(Type type, object value)
        {
            m_Bindings[type] = value;
        }

        public void Unbind<T>()
        {
            Unbind(typeof(T));
        }

        public void Unbind(Type type)
        {
            m_Bindings.Remove(type);
        }

        /// <summary>True when this binder or one of its parents binds the type.</summary>
        public bool HasBinding(Type type)
        {
            return m_Bindings.ContainsKey(type) || (Parent != null && Parent.HasBinding(type));
        }

        public T GetInstance<T>()
        {
            return (T)GetInstance(typeof(T));
        }

        /// <summary>The bound object, made now for a singleton not asked for before; null when
        /// nothing in the chain binds the type.</summary>
        public object GetInstance(Type type)
        {
            object value;
            if (!m_Bindings.TryGetValue(type, out value))
            {
                return Parent != null ? Parent.GetInstance(type) : null;
            }
            if (value == null)
            {
                value = Activator.CreateInstance(type, true);
                m_Bindings[type] = value;
                Inject(value);
            }
            return value;
        }

        /// <summary>Fills the [Inject] properties and fields of target, its base classes' too.</summary>
        public void Inject(object target)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type type = target.GetType(); type != null && type != typeof(object); type = type.BaseType)
            {
                foreach (MemberInfo member in type.GetMembers(flags))
                {
                    PropertyInfo property = member as PropertyInfo;
                    FieldInfo field = member as FieldInfo;
                    if ((property == null && field == null) || !member.IsDefined(typeof(InjectAttribute), true))
                    {
                        continue;
                    }
                    Type memberType = property != null ? property.PropertyType : field.FieldType;
                    object value = GetInstance(memberType);
                    if (value == null)
                    {
                        UnityEngine.Debug.LogWarning("[inject] no binding for " + memberType.Name + " in " + target.GetType().Name + "." + member.Name);
                        continue;
                    }
                    if (property != null)
                    {
                        property.SetValue(target, value);
                    }
                    else
                    {
                        field.SetValue(target, value);
                    }
                }
            }
        }
    }
}
