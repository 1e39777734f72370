// A plain stand-in for the Unity engine: the attributes and enums that the scripts name.
using System;

namespace UnityEngine
{
    public sealed class ExecuteInEditModeAttribute : Attribute
    {
    }

    /// <summary>
    /// GameObject.AddComponent adds the named component first when the object lacks it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponentAttribute : Attribute
    {
        internal readonly Type requiredType;

        public RequireComponentAttribute(Type requiredType)
        {
            this.requiredType = requiredType;
        }
    }

    public sealed class AddComponentMenuAttribute : Attribute
    {
        public AddComponentMenuAttribute(string menuName)
        {
        }
    }

    public enum HideFlags
    {
        None,
        NotEditable
    }

    public enum RuntimePlatform
    {
        LinuxPlayer,
        WindowsEditor
    }
}
