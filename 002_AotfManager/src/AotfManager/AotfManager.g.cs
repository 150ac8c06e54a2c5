#pragma warning disable 1591

namespace AotfManager {
    
    
    /// <summary>
    /// AotfManagerWindow
    /// </summary>
    public partial class AotfManagerWindow : System.Windows.Window, System.Windows.Markup.IComponentConnector {
        
        
        #line 33 "..\..\AotfManagerWindow.xaml"
        internal AotfManager.AotfManagerWindow AotfManagerMainWindow;
        
        #line default
        #line hidden
        
        
        #line 35 "..\..\AotfManagerWindow.xaml"
        internal System.Windows.Controls.DockPanel ManagerDockPanel;
        
        #line default
        #line hidden
        
        
        #line 50 "..\..\AotfManagerWindow.xaml"
        internal System.Windows.Controls.Label CopyrightLabel;
        
        #line default
        #line hidden
        
        
        #line 67 "..\..\AotfManagerWindow.xaml"
        internal System.Windows.Controls.Grid ManagerGrid;
        
        #line default
        #line hidden
        
        
        #line 68 "..\..\AotfManagerWindow.xaml"
        internal System.Windows.Controls.TreeView DevicesTreeView;
        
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
            System.Uri resourceLocater = new System.Uri("/AotfManager;component/aotfmanagerwindow.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\AotfManagerWindow.xaml"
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
            this.AotfManagerMainWindow = ((AotfManager.AotfManagerWindow)(target));
            
            #line 34 "..\..\AotfManagerWindow.xaml"
            this.AotfManagerMainWindow.Closing += new System.ComponentModel.CancelEventHandler(this.ManagerWindowClosing);
            
            #line default
            #line hidden
            return;
            case 2:
            this.ManagerDockPanel = ((System.Windows.Controls.DockPanel)(target));
            return;
            case 3:
            this.CopyrightLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 4:
            this.ManagerGrid = ((System.Windows.Controls.Grid)(target));
            return;
            case 5:
            this.DevicesTreeView = ((System.Windows.Controls.TreeView)(target));
            
            #line 68 "..\..\AotfManagerWindow.xaml"
            this.DevicesTreeView.MouseDoubleClick += new System.Windows.Input.MouseButtonEventHandler(this.ItemDoubleClicked);
            
            #line default
            #line hidden
            return;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
