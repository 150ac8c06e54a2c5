#pragma warning disable 1591

namespace AotfManager {
    
    
    /// <summary>
    /// AotfManagerAbout
    /// </summary>
    public partial class AotfManagerAbout : System.Windows.Window, System.Windows.Markup.IComponentConnector {
        
        
        #line 21 "..\..\AotfManagerAbout.xaml"
        internal AotfManager.AotfManagerAbout AotfAboutWindow;
        
        #line default
        #line hidden
        
        
        #line 35 "..\..\AotfManagerAbout.xaml"
        internal System.Windows.Controls.DockPanel AboutDockPanel;
        
        #line default
        #line hidden
        
        
        #line 43 "..\..\AotfManagerAbout.xaml"
        internal System.Windows.Controls.Label CopyrightLabel;
        
        #line default
        #line hidden
        
        
        #line 58 "..\..\AotfManagerAbout.xaml"
        internal System.Windows.Controls.Grid AboutGrid;
        
        #line default
        #line hidden
        
        
        #line 67 "..\..\AotfManagerAbout.xaml"
        internal System.Windows.Controls.Image AboutImage;
        
        #line default
        #line hidden
        
        
        #line 78 "..\..\AotfManagerAbout.xaml"
        internal System.Windows.Controls.StackPanel AboutStackPanel1;
        
        #line default
        #line hidden
        
        
        #line 79 "..\..\AotfManagerAbout.xaml"
        internal System.Windows.Controls.Label ProductLabel;
        
        #line default
        #line hidden
        
        
        #line 89 "..\..\AotfManagerAbout.xaml"
        internal System.Windows.Controls.Label VersionLabel;
        
        #line default
        #line hidden
        
        
        #line 99 "..\..\AotfManagerAbout.xaml"
        internal System.Windows.Controls.Label CompanyNameLabel;
        
        #line default
        #line hidden
        
        
        #line 109 "..\..\AotfManagerAbout.xaml"
        internal System.Windows.Controls.Label DescriptionLabel;
        
        #line default
        #line hidden
        
        
        #line 121 "..\..\AotfManagerAbout.xaml"
        internal System.Windows.Controls.StackPanel AboutStackPanel2;
        
        #line default
        #line hidden
        
        
        #line 122 "..\..\AotfManagerAbout.xaml"
        internal System.Windows.Controls.Label Product;
        
        #line default
        #line hidden
        
        
        #line 132 "..\..\AotfManagerAbout.xaml"
        internal System.Windows.Controls.Label Version;
        
        #line default
        #line hidden
        
        
        #line 142 "..\..\AotfManagerAbout.xaml"
        internal System.Windows.Controls.Label CompanyName;
        
        #line default
        #line hidden
        
        
        #line 152 "..\..\AotfManagerAbout.xaml"
        internal System.Windows.Controls.TextBox Description;
        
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
            System.Uri resourceLocater = new System.Uri("/AotfManager;component/aotfmanagerabout.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\AotfManagerAbout.xaml"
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
            this.AotfAboutWindow = ((AotfManager.AotfManagerAbout)(target));
            
            #line 22 "..\..\AotfManagerAbout.xaml"
            this.AotfAboutWindow.Closing += new System.ComponentModel.CancelEventHandler(this.AboutWindowClosing);
            
            #line default
            #line hidden
            return;
            case 2:
            this.AboutDockPanel = ((System.Windows.Controls.DockPanel)(target));
            return;
            case 3:
            this.CopyrightLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 4:
            this.AboutGrid = ((System.Windows.Controls.Grid)(target));
            return;
            case 5:
            this.AboutImage = ((System.Windows.Controls.Image)(target));
            return;
            case 6:
            this.AboutStackPanel1 = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 7:
            this.ProductLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 8:
            this.VersionLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 9:
            this.CompanyNameLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 10:
            this.DescriptionLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 11:
            this.AboutStackPanel2 = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 12:
            this.Product = ((System.Windows.Controls.Label)(target));
            return;
            case 13:
            this.Version = ((System.Windows.Controls.Label)(target));
            return;
            case 14:
            this.CompanyName = ((System.Windows.Controls.Label)(target));
            return;
            case 15:
            this.Description = ((System.Windows.Controls.TextBox)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
