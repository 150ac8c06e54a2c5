#pragma warning disable 1591

namespace AotfManager {
    
    
    /// <summary>
    /// TreeViewItemControl
    /// </summary>
    public partial class TreeViewItemControl : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        
        
        #line 14 "..\..\TreeViewItemControl.xaml"
        internal AotfManager.TreeViewItemControl GenericTreeViewItemControl;
        
        #line default
        #line hidden
        
        
        #line 15 "..\..\TreeViewItemControl.xaml"
        internal System.Windows.Controls.Grid TviGrid;
        
        #line default
        #line hidden
        
        
        #line 16 "..\..\TreeViewItemControl.xaml"
        internal System.Windows.Controls.Image TviImage;
        
        #line default
        #line hidden
        
        
        #line 17 "..\..\TreeViewItemControl.xaml"
        internal System.Windows.Controls.TextBlock TviTextBlock;
        
        #line default
        #line hidden
        
        private bool _contentLoaded;
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/AotfManager;component/treeviewitemcontrol.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\TreeViewItemControl.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily")]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.GenericTreeViewItemControl = ((AotfManager.TreeViewItemControl)(target));
            return;
            case 2:
            this.TviGrid = ((System.Windows.Controls.Grid)(target));
            return;
            case 3:
            this.TviImage = ((System.Windows.Controls.Image)(target));
            return;
            case 4:
            this.TviTextBlock = ((System.Windows.Controls.TextBlock)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
