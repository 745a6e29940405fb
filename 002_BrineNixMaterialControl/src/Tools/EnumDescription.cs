using System;
using System.Linq;
using System.Reflection;

namespace BrineNix.Material.Tools
{
    /// <summary>
    /// The display text of an enum member; GetFieldTexts lists the described members of an enum.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class EnumDescription : Attribute
    {
        public EnumDescription(string text)
        {
            Text = text;
        }

        public string Text { get; private set; }

        /// <summary>The member's value, filled by GetFieldTexts.</summary>
        public int EnumValue { get; private set; }

        /// <summary>The described members of the enum, in declaration order.</summary>
        public static EnumDescription[] GetFieldTexts(Type enumType)
        {
            return enumType.GetFields(BindingFlags.Public | BindingFlags.Static)
                .Select(field =>
                {
                    var description = field.GetCustomAttribute<EnumDescription>();
                    if (description != null)
                        description.EnumValue = Convert.ToInt32(field.GetValue(null));
                    return description;
                })
                .Where(description => description != null)
                .ToArray();
        }
    }
}
