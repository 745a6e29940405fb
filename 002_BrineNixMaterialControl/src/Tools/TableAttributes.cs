using System;

namespace BrineNix.Material.Tools
{
    /// <summary>The table a model class is stored in.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class TableAttribute : Attribute
    {
        public TableAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    /// <summary>Marks the key column of a model.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PrimaryKeyAttribute : Attribute
    {
    }

    /// <summary>Marks a model property that is no column of its table.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class SqlIgnoreAttribute : Attribute
    {
    }
}
