namespace MaterialClient.Views
{
    using BrineNix.Material.Control;
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Ink;
    using System.Windows.Input;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Effects;
    using System.Windows.Media.Media3D;
    using System.Windows.Media.TextFormatting;
    
    
    /// <summary>
    /// SettingView
    /// </summary>
    [GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public sealed partial class SettingView : System.Windows.Window, System.Windows.Markup.IComponentConnector {
        
        #line 67 "..\..\..\..\Views\SettingView.xaml"
        internal BrineNix.Material.Control.SliderCheckBox DockSetting;
        
        #line default
        #line hidden
        
        #line 97 "..\..\..\..\Views\SettingView.xaml"
        internal BrineNix.Material.Control.IcoButton closeBtn;
        
        #line default
        #line hidden
        private bool _contentLoaded;
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [DebuggerNonUserCodeAttribute()]
        [GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/MaterialClient;component/views/settingview.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\..\Views\SettingView.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [DebuggerNonUserCodeAttribute()]
        [GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        internal System.Delegate _CreateDelegate(System.Type delegateType, string handler) {
            return System.Delegate.CreateDelegate(delegateType, this, handler);
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId="1#")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification="Generated code.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification="Generated code.")]
        [DebuggerNonUserCodeAttribute()]
        [GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.DockSetting = ((BrineNix.Material.Control.SliderCheckBox)(target));
            return;
            case 2:
            
            #line 31 "..\..\..\..\Views\SettingView.xaml"
            ((System.Windows.Controls.Border)(target)).MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.MouseLeftButtonDownHandler);
            
            #line default
            #line hidden
            return;
            case 3:
            this.closeBtn = ((BrineNix.Material.Control.IcoButton)(target));
            
            #line 100 "..\..\..\..\Views\SettingView.xaml"
            this.closeBtn.Click += new System.Windows.RoutedEventHandler(this.Close_Setting_Window);
            
            #line default
            #line hidden
            return;
            default:
            this._contentLoaded = true;
            return;
            }
        }
    }
}
