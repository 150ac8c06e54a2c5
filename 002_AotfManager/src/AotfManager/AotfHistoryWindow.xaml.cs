using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using System.Reflection;

namespace AotfManager
{
   public partial class AotfHistoryWindow : Window
   {
      private const string sAcr = "\r";
      private const string sAlf = "\n";
      private const string sAcrAlf = "\r\n";
      private CalvaLia.AotfDevice MyAotfDevice;

      // Constructor
      public AotfHistoryWindow( CalvaLia.AotfDevice AotfNewDevice )
      {
         InitializeComponent();

         // Make the copyright string
         CopyrightLabel.Content = AssemblyCopyright;

         // Save the device
         MyAotfDevice = AotfNewDevice;

         // Put a version icon on the form
         Stream IconStream = Application.Current.GetType().Assembly.GetManifestResourceStream( MyAotfDevice.Resource );
         GifBitmapDecoder IconDecoder = new GifBitmapDecoder( IconStream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.Default );
         this.Icon = IconDecoder.Frames[0];

         // Set the focus
         HistoryTextBox.Focus();

         // Remember this device, setting the titles
         AotfControllerName.Content = MyAotfDevice.DeviceName;

         MyAotfDevice.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler( AotfDevicePropertyChanged );
         MyAotfDevice.AotfWriteDataEvent += new CalvaLia.AotfWriteDataEventHandler( HistoryData );
      }

      public string AssemblyCopyright
      {
         get
         {
            object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes( typeof( AssemblyCopyrightAttribute ), false );
            if ( attributes.Length == 0 )
                return "";

            return ( (AssemblyCopyrightAttribute) attributes[0] ).Copyright;
         }
      }

      private void HistoryWindowClosing( object sender, System.ComponentModel.CancelEventArgs e )
      {
         // Notify the parent window
         ( (AotfTreeViewItem) MyAotfDevice.MyObject ).HistoryWindowClosing();

         // Stop all device updates
         MyAotfDevice.AotfWriteDataEvent -= new CalvaLia.AotfWriteDataEventHandler( HistoryData );
         MyAotfDevice.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler( AotfDevicePropertyChanged );

         // Goodbye
         MyAotfDevice = null;
      }

      /// <summary>
      /// Rebuilds the history as "\r\n"-separated lines from "\r"-terminated traffic, with no empty
      /// lines and backspaces applied.
      /// </summary>
      private void HistoryData( string sWriteData )
      {
         // Get rid of all the line feeds in the data
         sWriteData = sWriteData.Replace( sAlf, "" );

         // Each carriage return ends a line
         sWriteData = sWriteData.Replace( sAcr, sAcrAlf );
         HistoryTextBox.AppendText( sWriteData );

         // Get rid of empty lines in the text
         while ( HistoryTextBox.Text.Contains( sAcrAlf + sAcrAlf ) )
            HistoryTextBox.Text = HistoryTextBox.Text.Replace( sAcrAlf + sAcrAlf, sAcrAlf );

         // Get rid of empty lines at the beginning of the text
         while ( HistoryTextBox.Text.StartsWith( sAcrAlf ) )
         {
            HistoryTextBox.Text = HistoryTextBox.Text.Remove( 0, sAcrAlf.Length );
         }

         // First find the position for this insertion point
         while ( HistoryTextBox.Text.Contains( '\x8' ) )
         {
            // Search for the last return before the first backspace
            int Position = HistoryTextBox.Text.LastIndexOf( sAcrAlf, HistoryTextBox.Text.IndexOf( '\x8' ) );

            // Nothing, go to the beginning
            if ( Position > 0 )
               Position += sAcrAlf.Length;
            else
               Position = 0;

            // Cut that text
            string sRight = HistoryTextBox.Text.Substring( Position );
            HistoryTextBox.Text = HistoryTextBox.Text.Remove( Position );

            // Correct for slicing the backspace
            int Index = sRight.IndexOf( '\x8' );
            string sLeft = sRight.Substring( 0, Index );
            if ( sLeft.Length > 0 )
               sLeft = sLeft.Substring( 0, sLeft.Length - 1 ); // The backspace removes the character before it

            string sRightMost = "";
            if ( sRight.Length > Index )
               sRightMost = sRight.Substring( Index + 1 );

            sRight = sLeft + sRightMost;

            // Output the new line
            HistoryTextBox.AppendText( sRight );
         }

         // Keep that at the end
         HistoryTextBox.ScrollToEnd();
      }

      void AotfDevicePropertyChanged( object sender, System.ComponentModel.PropertyChangedEventArgs e )
      {
         // Which property has changed
         if ( e.PropertyName == "Status" )
         {
            if ( MyAotfDevice.IsZombie )
               Zombie();
            else
               UnZombie();
         }
      }

      private void UnZombie()
      {
         // This window is back online
         HistoryTextBox.IsReadOnly = false;
         HistoryTextBox.Background = Brushes.White;
      }

      private void Zombie()
      {
         // Operations on this device window are severely limited
         // A zombie is in limbo waiting for a plug and play event to call it back
         HistoryTextBox.IsReadOnly = true;
         HistoryTextBox.Background = Brushes.LightGray;
      }

      /// <summary>
      /// Return sends the selected text, or the caret's line if nothing is selected, one
      /// "\r"-terminated write per non-empty line.
      /// </summary>
      public void HistoryPreviewKeyDown( object sender, KeyEventArgs e )
      {
         e.Handled = false;

         if ( e.Key == Key.Return )
         {
            // First try to fetch the selection
            string sReadData = HistoryTextBox.SelectedText;

            // Couldn't get a selection, use the line displayed
            if ( sReadData.Length == 0 )
            {
               int Line = HistoryTextBox.GetLineIndexFromCharacterIndex( HistoryTextBox.CaretIndex );
               sReadData = HistoryTextBox.GetLineText( Line );
            }

            string[] sWriteLines = sReadData.Split( new string[]{ sAcrAlf }, StringSplitOptions.RemoveEmptyEntries );
            foreach( string sWriteLine in sWriteLines )
            {
               MyAotfDevice.PutWriteData( sWriteLine + '\r' );
            }

            e.Handled = true;
         }
      }
   }
}
