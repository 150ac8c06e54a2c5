/*
 * Turns a RichTextBox into a terminal that never edits its own text from the keyboard. Typed text,
 * the Space, Enter and Backspace keys, pasted clipboard lines and the lines of a dropped file all
 * go through HostText to OnAotfWriteData, which raises AotfWriteDataAvailableEvent for whoever
 * forwards the data. Text appears in the box only through DeviceText, which appends at the
 * document end and acts on backspace characters. Static class command bindings disable formatting
 * and replace copy, cut and paste for every instance.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.IO;
using System.Collections.Generic;

using CalvaLia;

namespace AotfManager
{
   public class AotfRichEditBox : RichTextBox
   {
      /// <summary>
      /// Raised with each piece of host input; the box itself never changes its document in
      /// response.
      /// </summary>
      public event AotfWriteDataEventHandler AotfWriteDataAvailableEvent;

      /// <summary>
      /// Keys forwarded by AotfPreviewKeyDown as these strings: Enter as a carriage return, Back as
      /// the backspace character.
      /// </summary>
      private static Dictionary<Key,string> SpecialKeys = null;

      /// <summary>
      /// Each of these is bound to OnCanExecuteFalse, so none can run on this type.
      /// </summary>
      private static readonly RoutedUICommand[] FormattingCommands =
      {
         EditingCommands.ToggleBold, EditingCommands.ToggleItalic, EditingCommands.ToggleUnderline,
         EditingCommands.ToggleSubscript, EditingCommands.ToggleSuperscript,
         EditingCommands.IncreaseFontSize, EditingCommands.DecreaseFontSize
      };

      /// <summary>
      /// Runs once for the type, so the bindings and the key table are shared by all instances.
      /// </summary>
      static AotfRichEditBox()
      {
         RegisterCommandHandlers();
         SpecialKeys = new Dictionary<Key,string>();
         SpecialKeys.Add( Key.Space, " " );
         SpecialKeys.Add( Key.Enter, "\r" );
         SpecialKeys.Add( Key.Back, "\x8" );
      }

      public AotfRichEditBox()
      {
         // Preview handlers see input before the RichTextBox does, so marking it handled keeps it
         // out of the document.
         this.PreviewDragOver += new DragEventHandler( AotfPreviewDragOver );
         this.PreviewDrop += new DragEventHandler( AotfPreviewDrop );
         this.PreviewTextInput += new TextCompositionEventHandler( AotfPreviewTextInput );
         this.PreviewKeyDown += new KeyEventHandler( AotfPreviewKeyDown );

         this.SpellCheck.IsEnabled = false;
      }

      /// <summary>
      /// A class command binding takes effect for every instance of the type, ahead of the
      /// RichTextBox's own handling.
      /// </summary>
      private static void RegisterCommandHandlers()
      {
         // Override existing class event handler - don't allow any RichTextBox formatting 
         foreach ( RoutedUICommand Command in FormattingCommands )
            CommandManager.RegisterClassCommandBinding( typeof( AotfRichEditBox ),
               new CommandBinding( Command, null, OnCanExecuteFalse ) );

         // Override existing class event handler - support single line copy/paste
         CommandManager.RegisterClassCommandBinding( typeof( AotfRichEditBox ),
            new CommandBinding( ApplicationCommands.Copy, OnCopy, OnCanExecuteCopy ) );

         CommandManager.RegisterClassCommandBinding( typeof( AotfRichEditBox ),
            new CommandBinding( ApplicationCommands.Paste, OnPaste, OnCanExecutePaste ) );

         CommandManager.RegisterClassCommandBinding( typeof( AotfRichEditBox ),
            new CommandBinding( ApplicationCommands.Cut, OnCut, OnCanExecuteCut ) );
      }

      /// <summary>
      /// Copies only the selection's plain text; any formatting is dropped.
      /// </summary>
      static void OnCopy( object sender, ExecutedRoutedEventArgs e )
      {
         // Get the edit field
         AotfRichEditBox myAotfRichEditBox = (AotfRichEditBox) sender;

         // Get the selected text
         string Clip = myAotfRichEditBox.Selection.Text;

         // Put it on the clipboard
         Clipboard.SetText( Clip );
         e.Handled = true;
      }

      /// <summary>
      /// Handled the same way as OnCopy.
      /// </summary>
      static void OnCut( object sender, ExecutedRoutedEventArgs e )
      {
         // Get the edit field
         AotfRichEditBox myAotfRichEditBox = (AotfRichEditBox) sender;

         // Get the selected text
         string Clip = myAotfRichEditBox.Selection.Text;

         // Put it on the clipboard
         Clipboard.SetText( Clip );
         e.Handled = true;
      }

      /// <summary>
      /// Sends the clipboard text line by line, each line followed by a carriage return.
      /// </summary>
      static void OnPaste( object sender, ExecutedRoutedEventArgs e )
      {
         // Get the edit field
         AotfRichEditBox myAotfRichEditBox = (AotfRichEditBox) sender;

         if ( Clipboard.ContainsText() )
         {
            string sWriteData = Clipboard.GetText();

            // StringSplitOptions.None keeps empty lines: "A\r\nB" sends "A\r" and "B\r", while
            // "A\r\n" sends "A\r" and then "\r".
            string[] sWriteLines = sWriteData.Split( new string[]{ "\r\n" }, StringSplitOptions.None );
            foreach( string sWriteLine in sWriteLines )
            {
               myAotfRichEditBox.HostText( sWriteLine + '\r' );
            }
         }
         e.Handled = true;
      }

      /// <summary>
      /// ContinueRouting is false, so no binding further up the tree can re-enable these commands.
      /// </summary>
      static void OnCanExecuteFalse( object target, CanExecuteRoutedEventArgs args )
      {
         args.ContinueRouting = false;
         args.CanExecute = false;
         args.Handled = true;
      }

      /// <summary>
      /// Copying changes nothing, so a read-only box still allows it.
      /// </summary>
      static void OnCanExecuteCopy( object target, CanExecuteRoutedEventArgs args )
      {
         AotfRichEditBox myAotfRichEditBox = (AotfRichEditBox) target;
         args.ContinueRouting = false;
         args.CanExecute = myAotfRichEditBox.IsEnabled &&
                           !myAotfRichEditBox.Selection.IsEmpty;
         args.Handled = true;
      }

      static void OnCanExecuteCut( object target, CanExecuteRoutedEventArgs args )
      {
         AotfRichEditBox myAotfRichEditBox = (AotfRichEditBox) target;
         args.ContinueRouting = false;
         args.CanExecute = myAotfRichEditBox.IsEnabled &&
                           !myAotfRichEditBox.IsReadOnly &&
                           !myAotfRichEditBox.Selection.IsEmpty;
         args.Handled = true;
      }

      /// <summary>
      /// Paste needs an enabled, writable box and text on the clipboard.
      /// </summary>
      static void OnCanExecutePaste( object target, CanExecuteRoutedEventArgs args )
      {
         AotfRichEditBox myAotfRichEditBox = (AotfRichEditBox) target;
         args.ContinueRouting = false;
         args.CanExecute = myAotfRichEditBox.IsEnabled &&
                           !myAotfRichEditBox.IsReadOnly &&
                           Clipboard.ContainsText();
         args.Handled = true;
      }

      /// <summary>
      /// Reads the event into a local once so the null check and the call use the same handler
      /// list; with no listener the data is dropped.
      /// </summary>
      public void OnAotfWriteData( string sWriteData )
      {
         // Get the event handler
         AotfWriteDataEventHandler MyAotfWriteDataAvailableEvent = AotfWriteDataAvailableEvent;

         // If someone's listening
         if ( MyAotfWriteDataAvailableEvent != null )
            // Announce the data to write
            MyAotfWriteDataAvailableEvent( sWriteData );
      }

      /// <summary>
      /// Only a single existing file gets the Copy effect; any other drag is left unhandled.
      /// </summary>
      public void AotfPreviewDragOver( object sender, DragEventArgs args )
      {
         if ( IsSingleFile(args) != null )
         {
            args.Effects = DragDropEffects.Copy;
            args.Handled = true;
         }
      }

       // Drop data into document
       public void AotfPreviewDrop(object sender, DragEventArgs args)
       {
           string fileOrDirectoryPath = IsSingleFile(args);
           if (fileOrDirectoryPath != null)
           {
               // ReadLine strips line endings, so each line is sent and then a separate "\r"; a
               // file "A\r\nB" sends "A", "\r", "B", "\r". The using declaration disposes the
               // reader when the try block ends.
               try
               {
                  using StreamReader reader = new StreamReader(fileOrDirectoryPath);
                  string LineText;
                  while( ( LineText = reader.ReadLine() ) != null )
                  {
                     HostText( LineText );
                     HostText( "\r" );
                  }
               }
               catch (Exception e)
               {
                  // A read error is shown in a message box, and the drop is still marked handled.
                  MessageBox.Show( e.Message );
               }

               args.Handled = true;
           }
       }

      private string IsSingleFile( DragEventArgs DragArgs )
      {
         // If the incoming data contains a file, we are good to go
         if ( DragArgs.Data.GetDataPresent( DataFormats.FileDrop, true ) )
         {
            string[] dragFilePathAndNames = DragArgs.Data.GetData( DataFormats.FileDrop, true ) as string[];
            // File.Exists is false for directories, so a dropped folder returns null.
            if ( ( dragFilePathAndNames.Length == 1 ) && File.Exists( dragFilePathAndNames[0] ) )
            {
               return dragFilePathAndNames[0];
            }
         }

         return null;
      }

      /// <summary>
      /// Handling the event keeps the typed text out of the document.
      /// </summary>
      public void AotfPreviewTextInput( object sender, TextCompositionEventArgs e )
      {
         // Tell the Main Window to send this data to the device
         HostText( e.Text );

         // Keep it out of the edit window - Main Window will drop it here
         e.Handled = true;
      }

      public void AotfPreviewKeyDown( object sender, KeyEventArgs e )
      {
         e.Handled = false;

         if ( e.Key == Key.Return )
         {
            TextPointer Start = CaretPosition.GetInsertionPosition(LogicalDirection.Forward);
            TextPointer End   = Document.ContentEnd.GetInsertionPosition(LogicalDirection.Forward);

            //"ContentEnd" has a TextPointerContext of "EmbeddedElement" hence Start < End
            int Diff = Start.CompareTo( End );
            // Start precedes End only when the caret is before the document's last insertion
            // position; at the very end Enter falls through to SpecialKeys and sends only "\r".
            if ( Diff < 0 )
            {
               // The caret's whole current line is resent, not just the text before the caret.
               TextPointer CurrentLineStart = CaretPosition.GetLineStartPosition(0);
               // The last line has no next line start, so its range runs to the document end.
               TextPointer NextLineStart    = CaretPosition.GetLineStartPosition(1) ?? Document.ContentEnd;
               TextRange Range = new TextRange(CurrentLineStart, NextLineStart);
               string Data = Range.Text;

               // Suppress the added record data
               string BulletPoint = "* ";
               // A leading "* " is removed before sending; only '\n' characters are removed after
               // it, so any '\r' in the range text stays.
               if ( Data.StartsWith( BulletPoint ) )
                  Data = Data.Remove( 0, BulletPoint.Length );

               // Get rid of the line break
               Data = Data.Replace( "\n", "" );

               HostText( Data );
               e.Handled = true;
            }
         }

         // Skipped when Enter already resent a line, so that key is never forwarded twice.
         if ( !e.Handled && SpecialKeys.ContainsKey(e.Key) )
         {
            string sKeyData = SpecialKeys[e.Key];

            HostText( sKeyData );
            e.Handled = true;
         }
      }

      public void HostText( string sHostData )
      {
         // Send this data to the device
         OnAotfWriteData( sHostData );
      }

      /// <summary>
      /// A null string shows nothing; otherwise output always goes to the end of the document,
      /// wherever the caret was.
      /// </summary>
      public void DeviceText( string sDeviceData )
      {
         // There may be nothing to show
         if ( sDeviceData != null )
         {
            // Move to the end of the document
            Selection.Select( Document.ContentEnd, Document.ContentEnd );
            TextPointer Position = Selection.End;

            // Text before the first backspace goes through a recursive call, which has no
            // backspace left to handle, then one character before Position is deleted and the rest
            // is processed: "ab\x8c" outputs "ab", deletes one character, then inserts "c". A
            // leading backspace outputs nothing and deletes text shown by an earlier call.
            while( sDeviceData.Contains( "\x8" ) )
            {
               // Smart backspacing
               int Index = sDeviceData.IndexOf( '\x8' );

               string sStart = sDeviceData.Substring( 0, Index );
               DeviceText( sStart );

               Position.DeleteTextInRun( -1 );

               sDeviceData = sDeviceData.Remove( 0, Index + 1 );
            }

            // Output the finished string
            Position.InsertTextInRun( sDeviceData );

            // Position the cursor at the end of the line
            CaretPosition = Position;

            // Keeps the newest device output in view.
            ScrollToEnd();
         }
      }
   }
}
