using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.ComponentModel;
using System.Windows;

using CyUSB;

namespace CalvaLia
{
   /// <summary>
   /// One attached controller. It keeps a stable instance number, name and Guid per USB path across
   /// unplug and replug, and runs a reader and a writer thread between the bulk endpoints and the
   /// string queues.
   /// </summary>
   public class AotfDevice : INotifyPropertyChanged
   {
      // The next controller instance number
      static private int giInstance = 0;
      /// <summary>
      /// These maps are static and never cleared, so a path seen before gets back its old number
      /// and Guid even after ResetInstances.
      /// </summary>
      static private Dictionary<string,int> InstanceMap = new Dictionary<string,int>();
      static private Dictionary<string,Guid> GuidMap = new Dictionary<string,Guid>();

      private int iMyInstance;
      private string sResource;
      private string sZombieResource;

      private string sMyDescription;

      private ushort usVendorId;
      private ushort usProductId;

      private string sMyDeviceName;

      private string sMyStatus;
      private string sMyPath;

      public object MyObject;
      public USBDevice UsbDevice;

      private Thread tReadThread;
      private Thread tWriteThread;

      private bool bReading;
      private bool bWriting;

      private AutoResetEvent wevWriterBlock;

      private Queue<string> sReadStrings;
      private Queue<string> sWriteStrings;

      private AotfCoordinator MyCoordinator;

      // Events being declared.
      public event PropertyChangedEventHandler PropertyChanged;
      public event AotfReadDataEventHandler AotfReadDataAvailableEvent;
      public event AotfWriteDataEventHandler AotfWriteDataEvent;

      protected void OnPropertyChanged( string sPropertyName )
      {
         // Get the event handler
         PropertyChangedEventHandler handler = PropertyChanged;

         // If someone's listening
         if ( handler != null )
            handler( this, new PropertyChangedEventArgs( sPropertyName ) );
      }

      public delegate void ReadDataEventHandler();

      public void FireReadDataAvailable()
      {
         // Get the event handler
         AotfReadDataEventHandler handler = AotfReadDataAvailableEvent;

         // If someone's listening
         if ( handler != null )
            handler( this );
      }

      public void FireWriteData( string sWriteData )
      {
         // Get the event handler
         AotfWriteDataEventHandler handler = AotfWriteDataEvent;

         // If someone's listening
         if ( handler != null )
            handler( sWriteData );
      }

      public AotfDevice( AotfCoordinator NewCoordinator, string sNewResource, string sNewZombieResource, USBDevice UsbNewDevice )
      {
         UsbDevice = UsbNewDevice;

         sResource = sNewResource;
         sZombieResource = sNewZombieResource;

         usVendorId = UsbDevice.VendorID;
         usProductId = UsbDevice.ProductID;

         sMyDescription = UsbNewDevice.FriendlyName;

         sMyPath = UsbNewDevice.Path;

         // If this path has been seen before
         if ( GuidMap.ContainsKey( sMyPath ) )
         {
            // Keep the ID number and the Guid
            iMyInstance = InstanceMap[sMyPath];
            gMyGuid = GuidMap[sMyPath];
         }
         else
         {
            // Else, get a new ID number and new Guid
            iMyInstance = giInstance++;
            gMyGuid = Guid.NewGuid();

            // Save these in the maps
            GuidMap.Add( sMyPath, gMyGuid );
            InstanceMap.Add( sMyPath, iMyInstance );
         }

         sMyDeviceName = String.Format( "AotfController-{0}", iMyInstance );

         sMyStatus = "Ready";
         // Raised from the constructor, when no handler can yet be attached, so nothing hears it.
         OnPropertyChanged( "Status" );

         sReadStrings = new Queue<string>();
         sWriteStrings = new Queue<string>();

         MyCoordinator = NewCoordinator;
         MyCoordinator.AotfPlugAndPlayEvent += new AotfCoordinator.AotfPlugAndPlayEventHandler( PlugAndPlayEventHandler );

         // Starts signalled, so the writer's first wait returns at once.
         wevWriterBlock = new AutoResetEvent( true );
      }

      /// <summary>
      /// Only later new paths are affected: numbers begin from 0 again and can repeat a name
      /// already in use.
      /// </summary>
      public static void ResetInstances()
      {
         // Number from 0 again
         giInstance = 0;
      }

      public int Instance {
         get
         {
            return iMyInstance;
         }
      }

      public string Resource {
         get
         {
            return sResource;
         }
      }

      public string ZombieResource {
         get
         {
            return sZombieResource;
         }
      }

      public string sVendorId
      {
         get
         {
            // Make a nice string
            return String.Format( "0x{0:X4} ({0:D})", usVendorId );
         }
      }

      public string sProductId
      {
         get
         {
            // Make a nice string
            return String.Format( "0x{0:X4} ({0:D})", usProductId );
         }
      }

      public string Description
      {
         get
         {
            // Return the descriptive string
            return sMyDescription;
         }
      }

      public virtual string DeviceName
      {
         get
         {
            return sMyDeviceName;
         }
      }

      public string Path
      {
         get
         {
            return sMyPath;
         }
      }

      public string Status
      {
         get
         {
         return sMyStatus;
         }
      }

      private Guid gMyGuid;
      public Guid Guid
      {
         get
         {
            return gMyGuid;
         }
      }

      private void Birth()
      {
         // This is a new controller
         sMyStatus = "Ready";
         OnPropertyChanged( "Status" );

         // Start reading from and writing to the device
         BeginTransfers();
      }

      public void Zombie()
      {
         // Stop the reader and writer threads
         EndTransfers();

         // Forget the handle
         UsbDevice = null;

         // The device is gone until a plug and play event brings it back
         sMyStatus = "Zombie";

         // Change the UI to reflect the new status
         OnPropertyChanged( "Status" );
      }

      public void UnZombie( USBDevice UsbReturningDevice )
      {
         // Restore the handle
         UsbDevice = UsbReturningDevice;

         // The driver allows reopening, so this device is back
         sMyStatus = "Ready";

         // Change the UI to reflect the new status
         OnPropertyChanged( "Status" );

         // Start the transfers again
         BeginTransfers();
      }

      public bool IsZombie {
         get
         {
            return ( UsbDevice == null );
         }
      }

      /// <summary>
      /// Runs until EndTransfers clears bReading. Each pass waits up to one second for one 64-byte
      /// bulk packet, and each byte becomes one char with no decoding.
      /// </summary>
      private void AotfReadThreadProc()
      {
         // A 64 byte packet
         byte[] PacketBuffer = new byte[64];
         int PacketCount;

         while( bReading )
         {
            CyUSBDevice MyCyDevice = UsbDevice as CyUSBDevice;
            if ( MyCyDevice != null )
            {
               MyCyDevice.BulkInEndPt.TimeOut = 1000;
               PacketCount = PacketBuffer.Length;
               bool bResult = MyCyDevice.BulkInEndPt.XferData( ref PacketBuffer, ref PacketCount );

               // If the read completed and there's probably data
               if ( bReading && bResult && ( PacketCount > 0 ) )
               {
                  // Convert the buffer to a string
                  string sReadData = String.Empty;
                  for ( int i = 0; i < PacketCount; i++ )
                  {
                     sReadData += (char)PacketBuffer[i];
                  }

                  // Save the string for later pickup
                  int Count = 0;
                  lock( sReadStrings )
                  { 
                     sReadStrings.Enqueue( sReadData );
                     Count = sReadStrings.Count;
                  }

                  // Trigger to start Host fetches
                  if ( bReading && ( Application.Current != null ) )
                  {
                     ReadDataEventHandler FireReadData = new ReadDataEventHandler( FireReadDataAvailable );
                     // Fires on the UI thread at input priority; handlers fetch the data with
                     // GetReadData.
                     Application.Current.Dispatcher.BeginInvoke( System.Windows.Threading.DispatcherPriority.Input, FireReadData ); 
                     Thread.Sleep( 0 );
                  }

                  // Waits longer as the queue grows, one millisecond per waiting string, which
                  // gives the UI time to drain it.
                  Thread.Sleep( Count );
               }
               else
                  // Nothing for us to do, so sigh and wait
                  Thread.Sleep( 100 );
            }
            else
               // Nothing for us to do, so sigh and wait
               Thread.Sleep( 100 );
         }
      }

      /// <summary>
      /// Splits each queued string into 64-byte zero-padded packets; each char is cut to its low
      /// byte. A 130-character string goes as 64, 64 and 2 bytes.
      /// </summary>
      private void AotfWriteThreadProc()
      {
         while( bWriting )
         {
            while( bWriting )
            {
               // Get the next packet
               string sPacket = null;

               lock( sWriteStrings )
               {
                  if ( sWriteStrings.Count > 0 )
                     sPacket = sWriteStrings.Dequeue();
               }

               // A packet to send?
               if ( bWriting && ( sPacket != null ) )
               {
                  // Make multiple transfers
                  int Remaining = sPacket.Length;
                  while ( bWriting && ( Remaining > 0 ) )
                  {
                     // Pad it out to 64 bytes
                     byte[] PacketBuffer = new byte[64];

                     // Get a chunk of packets out
                     int Transferring = Remaining;
                     if ( Transferring > PacketBuffer.Length )
                        Transferring = PacketBuffer.Length;

                     for ( int i = 0; i < Transferring; i++ )
                     {
                        PacketBuffer[i] = (byte) sPacket[i];
                     }

                     // Prepare for the next transfer
                     sPacket = sPacket.Remove( 0, Transferring );
                     Remaining -= Transferring;

                     // Perform the operation
                     CyUSBDevice MyCyDevice = UsbDevice as CyUSBDevice;
                     if ( bWriting && ( MyCyDevice != null ) )
                     {
                        MyCyDevice.BulkOutEndPt.TimeOut = 1000;
                        // Only the filled bytes are sent; the result is not checked, so a failed
                        // or timed-out packet is lost.
                        MyCyDevice.BulkOutEndPt.XferData( ref PacketBuffer, ref Transferring );
                     }

                     Thread.Sleep( 0 );
                  }
               }
               else
                  // Nothing for us to do, so sigh and wait
                  wevWriterBlock.WaitOne( 1000, false ); // no trigger
            }
         }
      }

      /// <summary>
      /// Each thread starts only if none is running, so a repeated call does not start another one.
      /// The flags are set here, before the threads start, so an EndTransfers right after still stops them.
      /// </summary>
      private void BeginTransfers()
      {
         // Start running
         if ( tReadThread == null )
         {
            bReading = true;
            tReadThread = new Thread( AotfReadThreadProc );
            tReadThread.IsBackground = true;
            tReadThread.Priority = ThreadPriority.Lowest;
            tReadThread.Name = String.Format( "AotfReadThread({0})", DeviceName );
            tReadThread.Start();
         }

         if ( tWriteThread == null )
         {
            bWriting = true;
            tWriteThread = new Thread( AotfWriteThreadProc );
            tWriteThread.IsBackground = true;
            tWriteThread.Priority = ThreadPriority.Lowest;
            tWriteThread.Name = String.Format( "AotfWriteThread({0})", DeviceName );
            tWriteThread.Start();
         }
      }

      /// <summary>
      /// The flags are cleared and the writer woken before the joins; each join can still wait up
      /// to the one-second USB timeout.
      /// </summary>
      private void EndTransfers()
      {
         // Just stop the main loop from continuing
         bReading = false;

         // Stop the write thread
         bWriting = false;

         // Release the write thread sleep
         wevWriterBlock.Set();

         if ( tWriteThread != null )
         {
            // Wait for end
            tWriteThread.Join();
            tWriteThread = null;
         }

         if ( tReadThread != null )
         {
            // Wait for end
            tReadThread.Join();
            tReadThread = null;
         }
      }

      public string GetReadData()
      {
         string sReadData = null;
         int Count;
         lock( sReadStrings )
         {
            if ( sReadStrings.Count > 0 )
               sReadData = sReadStrings.Dequeue();

            Count = sReadStrings.Count;
         }

         Console.WriteLine( "Read Dequeue {0}", Count );

         return sReadData;
      }

      /// <summary>
      /// Echoes to history listeners before queuing, so the echo comes before the device gets the
      /// data.
      /// </summary>
      public void PutWriteData( string sWriteData )
      {
         // Echo the written data to the history listeners
         FireWriteData( sWriteData );

         // Save the data for background device class write transfers
         int Position;

         lock( sWriteStrings )
         {
            sWriteStrings.Enqueue( sWriteData );
            Position = sWriteStrings.Count;

            // Set inside the lock so the writer cannot miss the new string between its empty check
            // and its wait.
            wevWriterBlock.Set();
         }

         Console.WriteLine( "Write Enqueue {0}", Position );
      }

      /// <summary>
      /// One update can hold several lists, and they are handled in order: arrival, return, then
      /// departure.
      /// </summary>
      private void PlugAndPlayEventHandler( AotfPlugAndPlayEventArgs PlugAndPlayUpdates )
      {
         if ( PlugAndPlayUpdates.Arrivals.ContainsKey( sMyPath ) )
         {
            // Reborn
            Birth();
         }

         // If our path is in the Returnees list
         if ( PlugAndPlayUpdates.Returnees.ContainsKey( sMyPath ) )
         {
            AotfDevice Candidate = PlugAndPlayUpdates.Returnees[sMyPath];

            // Back, with its new USB device
            UnZombie( Candidate.UsbDevice );
         }

         // If our path is in the Departures list
         if ( PlugAndPlayUpdates.Departures.ContainsKey( sMyPath ) )
         {
            // Give up the handle and shut the thread down
            Zombie();
         }
      }

      /// <summary>
      /// Threads are joined before unsubscribing, so a plug-and-play event during shutdown can
      /// still reach this object.
      /// </summary>
      public void Close()
      {
         // Shut down background threads
         EndTransfers();

         // Remove final event notifications
         MyCoordinator.AotfPlugAndPlayEvent -= new AotfCoordinator.AotfPlugAndPlayEventHandler( PlugAndPlayEventHandler );
      }
   }
}
