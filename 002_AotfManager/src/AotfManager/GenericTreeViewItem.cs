using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace AotfManager
{
   /// <summary>
   /// A tree node whose header shows an embedded GIF and a text; bIsAotf marks the AotfTreeViewItem
   /// nodes.
   /// </summary>
   public class GenericTreeViewItem : TreeViewItem
   {
      public bool bIsAotf = false;

      private TreeViewItemControl MyControl;

      public GenericTreeViewItem( string sResource, string sText, string sToolTip, bool bExpanded, bool bSelected )
      {
         MyControl = new TreeViewItemControl();
         MyControl.TviTextBlock.Text = sText;
         SetImage( sResource );

         Header = MyControl;
         ToolTip = sToolTip;
         IsExpanded = bExpanded;
         IsSelected = bSelected;
      }

      // Shows the embedded GIF of this resource name
      public void SetImage( string sResource )
      {
         Stream IconStream = Application.Current.GetType().Assembly.GetManifestResourceStream( sResource );
         GifBitmapDecoder IconDecoder = new GifBitmapDecoder( IconStream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.Default );
         MyControl.TviImage.Source = IconDecoder.Frames[0];
      }
   }
}
