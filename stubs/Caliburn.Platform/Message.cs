// Plain stand-in for the action messages of Caliburn.Micro's WPF platform package (not served):
// Message.Attach binds an element's events to public methods of the view model its DataContext
// (or an outer one) holds. Only the syntax the views use: triggers separated by ';', each
// "[Event Name] = [Action Method(arg, ...)]", or "Method" / "Method(arg, ...)" for the element's
// Click. Arguments: $source, $eventArgs, $dataContext, $view, or a literal of the parameter's type.
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://www.caliburnproject.org", "Caliburn.Micro")]

namespace Caliburn.Micro
{
    public static class Message
    {
        public static readonly DependencyProperty AttachProperty = DependencyProperty.RegisterAttached(
            "Attach", typeof(string), typeof(Message), new PropertyMetadata(null, OnAttachChanged));

        private static readonly Regex Trigger = new Regex(@"^\s*(?:\[\s*Event\s+(?<event>\w+)\s*\]\s*=\s*\[\s*Action\s+(?<method>\w+)\s*(?:\((?<args>[^)]*)\))?\s*\]|(?<method>\w+)\s*(?:\((?<args>[^)]*)\))?)\s*$");

        public static string GetAttach(DependencyObject d)
        {
            return (string)d.GetValue(AttachProperty);
        }

        public static void SetAttach(DependencyObject d, string value)
        {
            d.SetValue(AttachProperty, value);
        }

        /// <summary>Hooks each trigger's event on the element (the views set it once).</summary>
        private static void OnAttachChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            foreach (string text in ((string)e.NewValue ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                Match match = Trigger.Match(text);
                string eventName = match.Groups["event"].Success ? match.Groups["event"].Value : "Click";
                EventInfo evt = match.Success ? d.GetType().GetEvent(eventName) : null;
                if (evt == null)
                {
                    throw new FormatException("Message.Attach on " + d.GetType().Name + ": " + text);
                }
                string[] args = match.Groups["args"].Value.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(arg => arg.Trim()).ToArray();
                var action = new ActionMessage(d, match.Groups["method"].Value, args);
                evt.AddEventHandler(d, Delegate.CreateDelegate(evt.EventHandlerType, action, typeof(ActionMessage).GetMethod(nameof(ActionMessage.Fire))));
            }
        }

        private static DependencyObject Parent(DependencyObject d)
        {
            return LogicalTreeHelper.GetParent(d) ?? (d is Visual ? VisualTreeHelper.GetParent(d) : null);
        }

        private sealed class ActionMessage
        {
            private readonly DependencyObject source;
            private readonly string methodName;
            private readonly string[] args;

            public ActionMessage(DependencyObject source, string methodName, string[] args)
            {
                this.source = source;
                this.methodName = methodName;
                this.args = args;
            }

            /// <summary>Calls the method on the first DataContext up the tree that has it.</summary>
            public void Fire(object sender, EventArgs e)
            {
                for (DependencyObject node = source; node != null; node = Parent(node))
                {
                    object target = node.GetValue(FrameworkElement.DataContextProperty);
                    MethodInfo method = target?.GetType().GetMethods().FirstOrDefault(m => m.Name == methodName);
                    if (method == null)
                    {
                        continue;
                    }
                    ParameterInfo[] parameters = method.GetParameters();
                    if (parameters.Length != 0 && parameters.Length != args.Length)
                    {
                        throw new ArgumentException(methodName + " takes " + parameters.Length + " arguments, Message.Attach gives " + args.Length);
                    }
                    object[] values = parameters.Select((p, i) => Value(args[i], p.ParameterType, target, e)).ToArray();
                    method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, values, null);
                    return;
                }
                throw new InvalidOperationException("No DataContext above " + source.GetType().Name + " has a method " + methodName);
            }

            private object Value(string arg, Type type, object target, EventArgs e)
            {
                switch (arg.ToLowerInvariant())
                {
                    case "$source": return source;
                    case "$eventargs": return e;
                    case "$datacontext": return source.GetValue(FrameworkElement.DataContextProperty);
                    case "$view": return View(target);
                }
                string literal = arg.Trim('\'', '"');
                return type.IsAssignableFrom(typeof(string)) ? literal : TypeDescriptor.GetConverter(type).ConvertFromInvariantString(literal);
            }

            /// <summary>
            /// The view bound to the target: the first Window or UserControl up the tree whose
            /// DataContext it is; a UserControl stands for the content it declares (so that
            /// UploadStep1View gives its ScrollViewer, as AddMaterialViewModel.Cover_MouseMove takes).
            /// </summary>
            private object View(object target)
            {
                for (DependencyObject node = source; node != null; node = Parent(node))
                {
                    if ((node is Window || node is UserControl) && ReferenceEquals(((FrameworkElement)node).DataContext, target))
                    {
                        return (node as UserControl)?.Content ?? node;
                    }
                }
                return null;
            }
        }
    }
}
