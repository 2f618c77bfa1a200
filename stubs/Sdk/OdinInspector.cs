// Stand-in for Odin Inspector (Sirenix.OdinInspector): attributes that only mark; no inspector here.
using System;

namespace Sirenix.OdinInspector
{
    /// <summary>Orders a member in the inspector; marks only.</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public class PropertyOrderAttribute : Attribute
    {
        public PropertyOrderAttribute(int order)
        {
        }
    }

    /// <summary>Draws a title above a member in the inspector; marks only.</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public class TitleAttribute : Attribute
    {
        public TitleAttribute(string title, string subtitle = null)
        {
        }
    }

    /// <summary>Names a validation method for a member in the inspector; marks only, never runs it.</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public class ValidateInputAttribute : Attribute
    {
        public ValidateInputAttribute(string condition, string message = null)
        {
        }
    }
}
