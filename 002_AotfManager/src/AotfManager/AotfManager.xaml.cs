using System.Windows;
using System.Reflection;
using CalvaLia;
using System.Windows.Controls;
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows.Interop;
using System;

namespace AotfManager
{
    public partial class AotfManagerWindow
    {
        /// <summary>
        /// Command ID for the added About item; it must stay between 1 and 0xF000, the range
        /// VerifyItemID accepts, and differ from other menu IDs.
        /// </summary>
        public const Int32 AboutSysMenuID = 1000;
        
        private AotfCoordinator           MyAotfCoordinator;
        private GenericTreeViewItem       tviComputer;
        private GenericTreeViewItem       tviNoDevices;
        private SortedDictionary<String, AotfDevice> AotfDevices;

        /// <summary>
        /// Window handle, read fresh each time; it is zero until the window has been shown, so use
        /// it only from Loaded onward.
        /// </summary>
        public IntPtr Handle
        {
            get
            {
                return new WindowInteropHelper( this ).Handle;
            }
        } // end Handle

        public AotfManagerWindow()
        {
            // Required to initialize variables
            this.InitializeComponent();

            this.CopyrightLabel.Content = AssemblyCopyright;

            // Hook an event handler onto the window
            this.Loaded += new RoutedEventHandler( AotfManagerWindowLoaded );
        } // end AotfManagerWindow

        /// <summary>
        /// Runs on Loaded rather than in the constructor because the system menu and the HwndSource
        /// need a real window handle.
        /// </summary>
        void AotfManagerWindowLoaded(object sender, RoutedEventArgs e)
        {
            // Create a Window Menu Class to support use adding the About menu item
            // and exactly one separator to the standard System Menu.
            SystemMenu.SystemMenuClass Sm = new SystemMenu.SystemMenuClass(this.Handle);

            // First adds the separator
            Sm.InsertSeparator(5);

            // Adds the About menu item
            Sm.InsertMenu(6, AboutSysMenuID, "About...");

            // Attach the WndProcForSystemCommands callback procedure so that the About menu item gets a response
            HwndSource src = HwndSource.FromHwnd(this.Handle);
            // Without this hook the About item appears but choosing it does nothing.
            src.AddHook(new HwndSourceHook(WndProcForSystemCommands));

            // Initialize the TreeView with a start node for Computer and a no devices detected node
            tviComputer = new GenericTreeViewItem("AotfManager.Resources.ComputerDevice.gif",
                                                  "This Computer", "This Computer", true, true);
            // Placeholder child, kept in the tree only while AotfDevices is empty.
            tviNoDevices = new GenericTreeViewItem("AotfManager.Resources.NoDevices.gif",
                                                  "No AOTF Controllers Detected", "No AOTF Controllers Detected", false, false);

            // Add nodes to the tree and show it
            this.DevicesTreeView.Items.Add(tviComputer);
            tviComputer.Items.Add(tviNoDevices);
            // The list and the coordinator exist only after this point, so plug and play events
            // cannot arrive before the tree nodes they update.
            DevicesTreeView.Focus();
            
            // Initialize the Aotf Device list
            AotfDevices = new SortedDictionary<String, AotfDevice>();

           // Create an AotfCoordinator
           MyAotfCoordinator = new AotfCoordinator();

           // Register with the AotfCoordinator for AotfPlugAndPlayEventHandler events
           MyAotfCoordinator.AotfPlugAndPlayEvent += new AotfCoordinator.AotfPlugAndPlayEventHandler(PlugAndPlayEventHandler);

           // Have the AotfCoordinator manually enumerate the attached devices
           MyAotfCoordinator.EnumerateAotfDevices();
        } // end AotfManagerWindowLoaded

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

        // Response for WM_SYSTEMCOMMAND messages
        private static IntPtr WndProcForSystemCommands(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref Boolean handled)
        {
            // 0x112 is WM_SYSCOMMAND; wParam carries the ID of the chosen menu item.
            if (msg == 0x112)
            {
                int SysComId = wParam.ToInt32();
                if (SysComId == AboutSysMenuID)
                {
                    // The hook is static, so it reaches the instance through the main window; this
                    // assumes the main window is an AotfManagerWindow.
                    AotfManagerWindow w = (AotfManagerWindow)Application.Current.MainWindow;
                    w.About();
                    handled = true;
                }
            }

            return IntPtr.Zero;
        } // end WndProcForSystemCommands

        // The AotfAbout box
        private AotfManagerAbout AboutWindow;
        
        /// <summary>
        /// Only one About box is allowed; a second request brings the open one to the front.
        /// </summary>
        private void About()
        {
            if (AboutWindow != null)
            {
                AboutWindow.Activate();
                return;
            } // end if

            AboutWindow = new AotfManagerAbout();

            AboutWindow.Show();
        } // end About

        // Call back function to handle AotfPlugAndPlayEvents from the AotfCoordinator
        public void PlugAndPlayEventHandler(AotfPlugAndPlayEventArgs PlugAndPlayUpdates)
        {
            // Only Arrivals are handled here; Departures and Returnees are not read, so neither
            // entries in the tree nor in AotfDevices are ever removed.
            AotfTreeViewItem MyAotfTreeViewItem;

            foreach(AotfDevice MyAotfDevice in PlugAndPlayUpdates.Arrivals.Values)
            {
                // Create a new TreeView Item
                MyAotfTreeViewItem = new AotfTreeViewItem(MyAotfDevice);

                // Preserve the association between the MyAotfTreeViewItem and its MyAotfDevice
                // This is generally useful, but specifically to remove the item from the list
                // when the device is removed.
                MyAotfDevice.MyObject = MyAotfTreeViewItem;
                
                // Add it to the computer tree List
                tviComputer.Items.Add(MyAotfTreeViewItem);

                // And to the AotfDevices List
                AotfDevices.Add(MyAotfDevice.Path, MyAotfDevice);

                // If the "No device(s)" item is in the list then remove it
                if(tviComputer.Items.Contains(tviNoDevices))
                    tviComputer.Items.Remove(tviNoDevices);

            } // end foreach

            // If the AotfDevices List is empty, then add the "No device(s)" item to the list
            if ( AotfDevices.Count == 0 && !tviComputer.Items.Contains(tviNoDevices))
                tviComputer.Items.Add(tviNoDevices);

        } // end PlugAndPlayEventHandler

        /// <summary>
        /// Closes the About box and then, for each device, its tree item's user interface before
        /// the device itself.
        /// </summary>
        private void ManagerWindowClosing(object sender, CancelEventArgs e)
        {
            if (AboutWindow != null)
                AboutWindow.Close();

            // Close all the AotfDevices
            AotfTreeViewItem tvi;
            foreach (AotfDevice MyAotfDevice in AotfDevices.Values)
            {
                // MyObject was set to the tree item on arrival, so every stored device has one.
                tvi = (AotfTreeViewItem)(MyAotfDevice.MyObject);
                tvi.Close();      // close the user interface of each device
                MyAotfDevice.Close();   // close each device
            } // end foreach
        } // end ManagerWindowClosing

        /// <summary>
        /// Called by the About box as it closes, so the next About request opens a new window.
        /// </summary>
        public void AboutWindowClosing()
        {
            AboutWindow = null;
        } // end AboutWindowClosing

        private void ItemDoubleClicked(object sender, MouseButtonEventArgs e)
        {
            // Get the selected control from the sender
            TreeView source = (TreeView)sender;

            // Get the selected item from the control
            GenericTreeViewItem SelectedItem = (GenericTreeViewItem)source.SelectedItem;

            // Ignore anything except an AOTF Item
            if (SelectedItem != null && SelectedItem.bIsAotf)
            {
                ((AotfTreeViewItem)SelectedItem).ItemDoubleClicked();
                // Marks the double click as handled only for AOTF items; other nodes keep the
                // default expand and collapse.
                e.Handled = true;
            } // end if
        } // end ItemDoubleClicked

   }
}
