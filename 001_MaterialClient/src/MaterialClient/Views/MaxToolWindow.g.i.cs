namespace MaterialClient.Views
{
    using Microsoft.Expression.Shapes;
    using BrineNix.Material.Control;
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Ink;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Effects;
    using System.Windows.Media.Media3D;
    using System.Windows.Media.TextFormatting;
    
    
    /// <summary>
    /// MaxToolWindow
    /// </summary>
    [GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public sealed partial class MaxToolWindow : System.Windows.Window, System.Windows.Markup.IComponentConnector {
        
        #line 78 "..\..\..\Views\MaxToolWindow.xaml"
        internal System.Windows.Controls.Grid MainGrid;
        
        #line default
        #line hidden
        
        #line 81 "..\..\..\Views\MaxToolWindow.xaml"
        internal System.Windows.Controls.Canvas OrbitCanvas;
        
        #line default
        #line hidden
        
        #line 91 "..\..\..\Views\MaxToolWindow.xaml"
        internal System.Windows.Controls.Grid RestoreGrid;
        
        #line default
        #line hidden
        
        #line 93 "..\..\..\Views\MaxToolWindow.xaml"
        internal Microsoft.Expression.Shapes.Arc HighlightArc;
        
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
            System.Uri resourceLocater = new System.Uri("/MaterialClient;component/views/maxtoolwindow.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\Views\MaxToolWindow.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [DebuggerNonUserCodeAttribute()]
        [GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            
            #line 50 "..\..\..\Views\MaxToolWindow.xaml"
            ((MaterialClient.Views.MaxToolWindow)(target)).Loaded += new System.Windows.RoutedEventHandler(this.showItems);
            
            #line default
            #line hidden
            return;
            case 2:
            this.MainGrid = ((System.Windows.Controls.Grid)(target));
            return;
            case 3:
            this.OrbitCanvas = ((System.Windows.Controls.Canvas)(target));
            return;
            case 4:
            
            #line 85 "..\..\..\Views\MaxToolWindow.xaml"
            ((BrineNix.Material.Control.CircleImageButton)(target)).Click += new System.Windows.RoutedEventHandler(this.setSketchedColor);
            
            #line default
            #line hidden
            return;
            case 5:
            
            #line 86 "..\..\..\Views\MaxToolWindow.xaml"
            ((BrineNix.Material.Control.CircleImageButton)(target)).Click += new System.Windows.RoutedEventHandler(this.setSketchedColor);
            
            #line default
            #line hidden
            return;
            case 6:
            
            #line 87 "..\..\..\Views\MaxToolWindow.xaml"
            ((BrineNix.Material.Control.CircleImageButton)(target)).Click += new System.Windows.RoutedEventHandler(this.setSketchedColor);
            
            #line default
            #line hidden
            return;
            case 7:
            this.RestoreGrid = ((System.Windows.Controls.Grid)(target));
            return;
            case 8:
            this.HighlightArc = ((Microsoft.Expression.Shapes.Arc)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}
