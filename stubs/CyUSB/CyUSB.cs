// Stand-in for Cypress's CyUSB library for .NET (CyUSB.dll), which NuGet does not serve and which
// drives a device that this host does not have. Only what CalvaLia calls: the device list holds one
// simulated AOTF controller, whose bulk-out end point comes back on bulk-in, echoed as the
// controller does it (a carriage return is answered with a line feed and the prompt "* "). There is
// no hot-plug here: the list keeps the plug and play callback and never calls it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

namespace CyUSB
{
   public delegate void App_PnP_Callback( IntPtr pnpEvent, IntPtr hRemovedDevice );

   public static class CyConst
   {
      public const byte DEVICES_CYUSB = 0x01;
      public static readonly IntPtr DBT_DEVICEARRIVAL = new IntPtr( 0x8000 );
      public static readonly IntPtr DBT_DEVICEREMOVECOMPLETE = new IntPtr( 0x8004 );
   }

   public class USBDeviceList : IEnumerable<USBDevice>
   {
      private List<USBDevice> Devices = new List<USBDevice>();
      private App_PnP_Callback PnPCallback;

      public USBDeviceList( byte DeviceMask, App_PnP_Callback Callback )
      {
         PnPCallback = Callback;
         Add();
      }

      // Adds the simulated controller when it is not in the list.
      public void Add()
      {
         if ( Devices.Count == 0 )
            Devices.Add( new CyUSBDevice() );
      }

      public void Remove( IntPtr hDevice )
      {
         Devices.RemoveAll( Device => Device.Handle == hDevice );
      }

      public IEnumerator<USBDevice> GetEnumerator()
      {
         return Devices.GetEnumerator();
      }

      IEnumerator IEnumerable.GetEnumerator()
      {
         return GetEnumerator();
      }
   }

   public class USBDevice
   {
      internal IntPtr Handle = new IntPtr( 1 );

      // Cypress's vendor id with a placeholder product id: the controller's real ids are not known
      // here. They are the ids of CalvaLia.AotfProductList.
      public ushort VendorID { get { return 0x04B4; } }
      public ushort ProductID { get { return 0x1004; } }
      public string Path { get { return @"\\?\usb#vid_04b4&pid_1004#0"; } }
      public string FriendlyName { get { return "AOTF Controller (simulated)"; } }
   }

   public class CyUSBDevice : USBDevice
   {
      private Queue<byte> Echo = new Queue<byte>();

      public CyBulkEndPoint BulkInEndPt;
      public CyBulkEndPoint BulkOutEndPt;

      public CyUSBDevice()
      {
         BulkInEndPt = new CyBulkEndPoint( Echo, true );
         BulkOutEndPt = new CyBulkEndPoint( Echo, false );
      }
   }

   public class CyBulkEndPoint
   {
      private Queue<byte> Echo;
      private bool bIn;

      public int TimeOut;

      internal CyBulkEndPoint( Queue<byte> SharedEcho, bool bIsIn )
      {
         Echo = SharedEcho;
         bIn = bIsIn;
      }

      // Bulk-out queues the bytes with the controller's answer; bulk-in waits up to TimeOut ms for
      // them and returns false with length 0 when nothing came.
      public bool XferData( ref byte[] buffer, ref int length )
      {
         lock ( Echo )
         {
            if ( !bIn )
            {
               for ( int i = 0; i < length; i++ )
               {
                  Echo.Enqueue( buffer[i] );
                  if ( buffer[i] == '\r' )
                     foreach ( char c in "\n* " )
                        Echo.Enqueue( (byte) c );
               }
               Monitor.PulseAll( Echo );
               return true;
            }

            if ( Echo.Count == 0 )
               Monitor.Wait( Echo, TimeOut );

            int Count = 0;
            while ( Count < length && Echo.Count > 0 )
               buffer[Count++] = Echo.Dequeue();
            length = Count;
            return Count > 0;
         }
      }
   }
}
