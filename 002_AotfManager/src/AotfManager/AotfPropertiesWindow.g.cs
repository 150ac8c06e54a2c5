#pragma warning disable 1591

namespace AotfManager {
    
    
    /// <summary>
    /// AotfPropertiesWindow
    /// </summary>
    public partial class AotfPropertiesWindow : System.Windows.Window, System.Windows.Markup.IComponentConnector {
        
        
        #line 21 "..\..\AotfPropertiesWindow.xaml"
        internal AotfManager.AotfPropertiesWindow AotfProperties;
        
        #line default
        #line hidden
        
        
        #line 35 "..\..\AotfPropertiesWindow.xaml"
        internal System.Windows.Controls.DockPanel AotfPropertiesDockPanel;
        
        #line default
        #line hidden
        
        
        #line 44 "..\..\AotfPropertiesWindow.xaml"
        internal System.Windows.Controls.Label CopyrightLabel;
        
        #line default
        #line hidden
        
        
        #line 60 "..\..\AotfPropertiesWindow.xaml"
        internal System.Windows.Controls.Grid PropertiesGrid;
        
        #line default
        #line hidden
        
        
        #line 61 "..\..\AotfPropertiesWindow.xaml"
        internal System.Windows.Controls.ColumnDefinition Property;
        
        #line default
        #line hidden
        
        
        #line 64 "..\..\AotfPropertiesWindow.xaml"
        internal System.Windows.Controls.ColumnDefinition Value;
        
        #line default
        #line hidden
        
        
        #line 68 "..\..\AotfPropertiesWindow.xaml"
        internal System.Windows.Controls.Label LabelVendorId;
        
        #line default
        #line hidden
        
        
        #line 69 "..\..\AotfPropertiesWindow.xaml"
        internal System.Windows.Controls.TextBox TextBoxVendorId;
        
        #line default
        #line hidden
        
        
        #line 70 "..\..\AotfPropertiesWindow.xaml"
        internal System.Windows.Controls.Label LabelProductId;
        
        #line default
        #line hidden
        
        
        #line 71 "..\..\AotfPropertiesWindow.xaml"
        internal System.Windows.Controls.TextBox TextBoxProductId;
        
        #line default
        #line hidden
        
        
        #line 73 "..\..\AotfPropertiesWindow.xaml"
        internal System.Windows.Controls.Label LabelName;
        
        #line default
        #line hidden
        
        
        #line 74 "..\..\AotfPropertiesWindow.xaml"
        internal System.Windows.Controls.TextBox TextBoxName;
        
        #line default
        #line hidden
        
        
        #line 76 "..\..\AotfPropertiesWindow.xaml"
        internal System.Windows.Controls.Label LabelDescription;
        
        #line default
        #line hidden
        
        
        #line 77 "..\..\AotfPropertiesWindow.xaml"
        internal System.Windows.Controls.TextBox TextBoxDescription;
        
        #line default
        #line hidden
        
        
        #line 79 "..\..\AotfPropertiesWindow.xaml"
        internal System.Windows.Controls.Label LabelInstance;
        
        #line default
        #line hidden
        
        
        #line 80 "..\..\AotfPropertiesWindow.xaml"
        internal System.Windows.Controls.TextBox TextBoxInstance;
        
        #line default
        #line hidden
        
        
        #line 84 "..\..\AotfPropertiesWindow.xaml"
        internal System.Windows.Controls.Label LabelGuid;
        
        #line default
        #line hidden
        
        
        #line 85 "..\..\AotfPropertiesWindow.xaml"
        internal System.Windows.Controls.TextBox TextBoxGuid;
        
        #line default
        #line hidden
        
        
        #line 89 "..\..\AotfPropertiesWindow.xaml"
        internal System.Windows.Controls.Label LabelPath;
        
        #line default
        #line hidden
        
        
        #line 90 "..\..\AotfPropertiesWindow.xaml"
        internal System.Windows.Controls.TextBox TextBoxPath;
        
        #line default
        #line hidden
        
        
        #line 92 "..\..\AotfPropertiesWindow.xaml"
        internal System.Windows.Controls.Label LabelStatus;
        
        #line default
        #line hidden
        
        
        #line 93 "..\..\AotfPropertiesWindow.xaml"
        internal System.Windows.Controls.TextBox TextBoxStatus;
        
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
            System.Uri resourceLocater = new System.Uri("/AotfManager;component/aotfpropertieswindow.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\AotfPropertiesWindow.xaml"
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
            this.AotfProperties = ((AotfManager.AotfPropertiesWindow)(target));
            
            #line 22 "..\..\AotfPropertiesWindow.xaml"
            this.AotfProperties.Closing += new System.ComponentModel.CancelEventHandler(this.PropertiesWindowClosing);
            
            #line default
            #line hidden
            return;
            case 2:
            this.AotfPropertiesDockPanel = ((System.Windows.Controls.DockPanel)(target));
            return;
            case 3:
            this.CopyrightLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 4:
            this.PropertiesGrid = ((System.Windows.Controls.Grid)(target));
            return;
            case 5:
            this.Property = ((System.Windows.Controls.ColumnDefinition)(target));
            return;
            case 6:
            this.Value = ((System.Windows.Controls.ColumnDefinition)(target));
            return;
            case 7:
            this.LabelVendorId = ((System.Windows.Controls.Label)(target));
            return;
            case 8:
            this.TextBoxVendorId = ((System.Windows.Controls.TextBox)(target));
            return;
            case 9:
            this.LabelProductId = ((System.Windows.Controls.Label)(target));
            return;
            case 10:
            this.TextBoxProductId = ((System.Windows.Controls.TextBox)(target));
            return;
            case 11:
            this.LabelName = ((System.Windows.Controls.Label)(target));
            return;
            case 12:
            this.TextBoxName = ((System.Windows.Controls.TextBox)(target));
            return;
            case 13:
            this.LabelDescription = ((System.Windows.Controls.Label)(target));
            return;
            case 14:
            this.TextBoxDescription = ((System.Windows.Controls.TextBox)(target));
            return;
            case 15:
            this.LabelInstance = ((System.Windows.Controls.Label)(target));
            return;
            case 16:
            this.TextBoxInstance = ((System.Windows.Controls.TextBox)(target));
            return;
            case 17:
            this.LabelGuid = ((System.Windows.Controls.Label)(target));
            return;
            case 18:
            this.TextBoxGuid = ((System.Windows.Controls.TextBox)(target));
            return;
            case 19:
            this.LabelPath = ((System.Windows.Controls.Label)(target));
            return;
            case 20:
            this.TextBoxPath = ((System.Windows.Controls.TextBox)(target));
            return;
            case 21:
            this.LabelStatus = ((System.Windows.Controls.Label)(target));
            return;
            case 22:
            this.TextBoxStatus = ((System.Windows.Controls.TextBox)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
