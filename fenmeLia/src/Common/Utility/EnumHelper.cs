using System;
using System.ComponentModel;
using System.Reflection;

namespace eLogoBanking.Common.Utility
{
    public static class EnumHelper
    {
        /// <summary>The value's [Description], or its name when it has none.</summary>
        public static string GetDescription(this Enum value)
        {
            var name = value.ToString();
            var field = value.GetType().GetField(name);
            var attribute = field?.GetCustomAttribute<DescriptionAttribute>();
            return attribute?.Description ?? name;
        }
    }
}
