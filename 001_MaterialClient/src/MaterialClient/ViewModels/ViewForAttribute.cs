/*
 * Pairs a view type with a context string. AllowMultiple lets a view model class carry one
 * attribute per context.
 */
using System;

namespace MaterialClient.ViewModels
{
    /// <summary>
    /// 视图模型在某一上下文（如上传向导的一步）中显示的视图
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class ViewForAttribute : Attribute
    {
        public ViewForAttribute(Type viewType, string context)
        {
            ViewType = viewType;
            Context = context;
        }

        public Type ViewType { get; private set; }

        public string Context { get; private set; }
    }
}
