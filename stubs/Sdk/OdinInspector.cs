// Stand-in for Odin Inspector (Sirenix.OdinInspector): attributes that only mark; no inspector here.
using System;

namespace Sirenix.OdinInspector
{
    /// <summary>Orders a member in the inspector; marks only.</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public class PropertyOrderAttribute : Attribute
    {
        public int Order;

        public PropertyOrderAttribute(int order)
        {
            Order = order;
        }
    }

    /// <summary>Draws a title above a member in the inspector; marks only.</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public class TitleAttribute : Attribute
    {
        public string Title;
        public string Subtitle;

        public TitleAttribute(string title, string subtitle = null)
        {
            Title = title;
            Subtitle = subtitle;
        }
    }

    /// <summary>Names a validation method for a member in the inspector; marks only, never runs it.</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public class ValidateInputAttribute : Attribute
    {
        public string Condition;
        public string Message;

        public ValidateInputAttribute(string condition, string message = null)
        {
            Condition = condition;
            Message = message;
        }
    }
}
