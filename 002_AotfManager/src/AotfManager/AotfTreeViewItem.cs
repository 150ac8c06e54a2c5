/*
 * Builds a tree node for one device and connects it both ways. Text raised by the terminal box
 * goes to the device's PutWriteData, and the device's read-data event feeds the box's DeviceText.
 * Each window field is null while its window is closed. That is how a second request only
 * activates the open window, so each closing path must clear its field. Status changes swap the
 * node's icon between the device's normal and zombie resources and make an open terminal read-only
 * for a zombie device.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CalvaLia;

namespace AotfManager
{
   /// <summary>
   /// The tree node of one AotfDevice. It owns the device's terminal, properties and history
   /// windows, one of each at a time, and shows the device's status in its icon.
   /// </summary>
   public class AotfTreeViewItem : GenericTreeViewItem
   {
      private AotfDevice MyAotfDevice;

      private Window TerminalWindow;
      private AotfRichEditBox TerminalBox;
      private AotfPropertiesWindow PropertiesWindow;
      private AotfHistoryWindow HistoryWindow;

      public AotfTreeViewItem( AotfDevice AotfNewDevice )
         : base( AotfNewDevice.Resource, AotfNewDevice.DeviceName, AotfNewDevice.DeviceName, false, false )
      {
         // Marks this node as a device node for the code that walks the tree.
         bIsAotf = true;
         MyAotfDevice = AotfNewDevice;

         MyAotfDevice.PropertyChanged += new PropertyChangedEventHandler( AotfDevicePropertyChanged );
         MyAotfDevice.AotfReadDataAvailableEvent += new AotfReadDataEventHandler( AotfReadDataAvailable );

         ContextMenu = new ContextMenu();
         MenuItem PropertiesItem = new MenuItem();
         PropertiesItem.Header = "Properties";
         PropertiesItem.Click += new RoutedEventHandler( PropertiesClicked );
         ContextMenu.Items.Add( PropertiesItem );
         MenuItem HistoryItem = new MenuItem();
         HistoryItem.Header = "History";
         HistoryItem.Click += new RoutedEventHandler( HistoryClicked );
         ContextMenu.Items.Add( HistoryItem );
      }

      /// <summary>
      /// Opens the device's terminal, or brings the open one to the front.
      /// </summary>
      public void ItemDoubleClicked()
      {
         if ( TerminalWindow != null )
         {
            TerminalWindow.Activate();
            return;
         }

         TerminalBox = new AotfRichEditBox();
         // Text that the box raises for writing is sent straight to the device.
         TerminalBox.AotfWriteDataAvailableEvent += new AotfWriteDataEventHandler( MyAotfDevice.PutWriteData );

         TerminalWindow = new Window();
         TerminalWindow.Title = MyAotfDevice.DeviceName;
         TerminalWindow.Content = TerminalBox;
         TerminalWindow.Closing += new CancelEventHandler( TerminalWindowClosing );
         // A terminal opened on a device that is already a zombie starts read-only and grey.
         ShowTerminalStatus();

         TerminalWindow.Show();
         TerminalBox.Focus();
      }

      private void TerminalWindowClosing( object sender, CancelEventArgs e )
      {
         // Removing a new delegate works because delegates compare equal by target and method.
         // Clearing both fields lets the next double-click build a fresh terminal.
         TerminalBox.AotfWriteDataAvailableEvent -= new AotfWriteDataEventHandler( MyAotfDevice.PutWriteData );
         TerminalBox = null;
         TerminalWindow = null;
      }

      private void PropertiesClicked( object sender, RoutedEventArgs e )
      {
         if ( PropertiesWindow != null )
         {
            PropertiesWindow.Activate();
            return;
         }

         PropertiesWindow = new AotfPropertiesWindow( MyAotfDevice );
         // The window also gets the device as its DataContext, so its bindings read the device's
         // properties.
         PropertiesWindow.DataContext = MyAotfDevice;
         PropertiesWindow.Show();
      }

      private void HistoryClicked( object sender, RoutedEventArgs e )
      {
         if ( HistoryWindow != null )
         {
            HistoryWindow.Activate();
            return;
         }

         HistoryWindow = new AotfHistoryWindow( MyAotfDevice );
         HistoryWindow.Show();
      }

      /// <summary>
      /// Until this is called, PropertiesClicked only activates the old window and never opens a
      /// new one.
      /// </summary>
      public void PropertiesWindowClosing()
      {
         PropertiesWindow = null;
      }

      /// <summary>
      /// Until this is called, HistoryClicked only activates the old window.
      /// </summary>
      public void HistoryWindowClosing()
      {
         HistoryWindow = null;
      }

      // Hands the device's read data to the terminal; it is dropped while no terminal is open.
      private void AotfReadDataAvailable( AotfDevice AotfReadDevice )
      {
         string sReadData = AotfReadDevice.GetReadData();

         if ( TerminalBox != null )
            TerminalBox.DeviceText( sReadData );
      }

      private void AotfDevicePropertyChanged( object sender, PropertyChangedEventArgs e )
      {
         // Only changes to Status affect the icon and terminal; other property changes are
         // ignored.
         if ( e.PropertyName == "Status" )
            ShowStatus();
      }

      // The zombie icon and a read-only terminal while the device is a zombie
      private void ShowStatus()
      {
         SetImage( MyAotfDevice.IsZombie ? MyAotfDevice.ZombieResource : MyAotfDevice.Resource );

         if ( TerminalBox != null )
            ShowTerminalStatus();
      }

      private void ShowTerminalStatus()
      {
         TerminalBox.IsReadOnly = MyAotfDevice.IsZombie;
         TerminalBox.Background = MyAotfDevice.IsZombie ? Brushes.LightGray : Brushes.White;
      }

      /// <summary>
      /// Closes whichever of the device's windows are open.
      /// </summary>
      public void Close()
      {
         // Closing the terminal runs TerminalWindowClosing, which detaches the box from the device
         // and clears both terminal fields.
         if ( TerminalWindow != null )
            TerminalWindow.Close();

         if ( PropertiesWindow != null )
            PropertiesWindow.Close();

         if ( HistoryWindow != null )
            HistoryWindow.Close();
      }
   }
}
