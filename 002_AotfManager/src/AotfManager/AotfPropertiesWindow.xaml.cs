using System.Reflection;
using System.Windows;
using System.ComponentModel;
using CalvaLia;

namespace AotfManager
{
    public partial class AotfPropertiesWindow : Window
    {
        private AotfDevice MyAotfDevice;

        /// <summary>
        /// Keeps the device so that closing this window can reach its tree item through MyObject.
        /// </summary>
        public AotfPropertiesWindow(AotfDevice AotfNewDevice)
        {
            InitializeComponent();

            CopyrightLabel.Content = AssemblyCopyright;

            MyAotfDevice = AotfNewDevice;

        } // end AotfPropertiesWindow

        /// <summary>
        /// Tells the owning tree item that its window is gone, then drops the reference so no later
        /// call can use this device.
        /// </summary>
        private void PropertiesWindowClosing(object sender, CancelEventArgs e)
        {
            // This User Interface is closing so:
            // 1. Tell the AotfDevice that this User Interface is going away
            ((AotfTreeViewItem)(MyAotfDevice.MyObject)).PropertiesWindowClosing();

            // 2. Set MyAotfDevice to null so as to avoid attempts to free a freed generic object
            MyAotfDevice = null;
        } // end PropertiesWindowClosing

        public string AssemblyCopyright
        {
            get
            {
                // Get all Copyright attributes on this assembly
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
                // If there aren't any Copyright attributes, return an empty string
                if (attributes.Length == 0)
                    return "";
                // If there is a Copyright attribute, return its value
                return ((AssemblyCopyrightAttribute)attributes[0]).Copyright;
            } // end get
        } // end AssemblyCopyright

    }
} // end namespace AotfManager
