using System;
using System.Collections.Generic;
using CyUSB;

namespace CalvaLia
 {
 // The Aotf Coordinator keeps track of the attached AOTF devices
 // and reports plug and play changes to its subscribers.

 public class AotfCoordinator
  {
  /// <summary>
  /// The USB device list kept up to date by the CyUSB plug and play callback.
  /// </summary>
  private USBDeviceList UsbDevices;    // Captures hot-plugged devices
  private AotfProductList AotfProducts; // Test for compatible USB products
  private SortedDictionary<String, AotfDevice> AotfDevicesList; // The list of pluggedin AOTF devices

  #region AotfPlugAndPlayEvent boiler plate
  public delegate void AotfPlugAndPlayEventHandler(AotfPlugAndPlayEventArgs PlugAndPlayUpdates);
  public event AotfPlugAndPlayEventHandler AotfPlugAndPlayEvent;

  #endregion

  /// <summary>
  /// Subscribes to plug and play before any enumeration, so changes made after construction are not
  /// missed.
  /// </summary>
  public AotfCoordinator()
   {
   // Create a list of USB devices that are on the system and subscribe to 
   // PnP Device Insert/Remove events
   UsbDevices = new USBDeviceList(CyConst.DEVICES_CYUSB, PnPEventHandler);

   // Instantiate the AotfProduct List.  Just 1 USB Product for now, but future firmware
   // versions are expected to result in 2 products.
   AotfProducts = new AotfProductList();

   // Create the list of Aotf Devices that are initially attached.
   AotfDevicesList = new SortedDictionary<string, AotfDevice>();
   } // end AotfCoordinator

  // Plug and play callback for the Cypress Library
  public void PnPEventHandler(IntPtr pnpEvent, IntPtr hRemovedDevice)
   {
   // Every removal or arrival causes a full re-enumeration, not a change for just that one device.
   if (pnpEvent.Equals(CyConst.DBT_DEVICEREMOVECOMPLETE))
    {
    // Remove potentially unplugged device
    UsbDevices.Remove(hRemovedDevice);

    // Recalculate the list of attached Aotf devices
    EnumerateAotfDevices();
    } // end if device remove

   if (pnpEvent.Equals(CyConst.DBT_DEVICEARRIVAL))
    {
    // Add the newly arrived device
    UsbDevices.Add();

    // Recalculate the list of attached Aotf devices
    EnumerateAotfDevices();
    } // end if device arrival
   } // end PnPEventHandler

  /// <summary>
  /// Does nothing when no subscriber is attached.
  /// </summary>
  public void FireAotfPlugAndPlayEvents( AotfPlugAndPlayEventArgs PlugAndPlayUpdates )
   {
   if (AotfPlugAndPlayEvent != null)
    AotfPlugAndPlayEvent(PlugAndPlayUpdates);
   } // end FireAotfPlugAndPlayEvents

  /// <summary>
  /// Compares current USB devices with known ones by path. Devices that are new become Arrivals and
  /// known ones present again become Returnees; known devices missing from USB become Departures
  /// but remain in AotfDevicesList.
  /// </summary>
  public void EnumerateAotfDevices()
   {
   // Create an AotfPlugAndPlayEventArgs object AND we zero the lists
   // for added, returned, and departed devices
   AotfPlugAndPlayEventArgs PlugAndPlayEvents = new AotfPlugAndPlayEventArgs();

   AotfProduct MyAotfProduct;
   String DevicePath;   // Cypress firmware supplies a VID::PID::Class device description string
   AotfDevice AotfDevice;
   // Step through the UsbDevices
   foreach(CyUSB.USBDevice UsbDevice in UsbDevices)
    {
    // And compare the VID::PID against the list of compatible products
    MyAotfProduct = AotfProducts.FindBestMatch(UsbDevice.VendorID, UsbDevice.ProductID);

    // If there is a usb device match then we have an AOTF device
    if ( MyAotfProduct != null ) // we found a matched product
     {
     // Get the device path to find out if we already know about it (a returnee)
     DevicePath = UsbDevice.Path;

     // if we already know about this device then
     if (AotfDevicesList.ContainsKey(DevicePath))
      {
      // Get the device
      AotfDevice = AotfDevicesList[DevicePath];
      // A returnee keeps its AotfDevice object, and only the USBDevice handle is replaced.
      AotfDevice.UsbDevice = UsbDevice;   // Keep the same firmware resource, just update the UsbDevice
      PlugAndPlayEvents.Returnees.Add(DevicePath, AotfDevice);
      } // end if we already know about the device
     else
      {
      // Create a new AotfDevice
      AotfDevice = new AotfDevice(this, MyAotfProduct.sResource, MyAotfProduct.sZombieResource, UsbDevice);
      // And add it to the list of Known Devices
      AotfDevicesList.Add(DevicePath, AotfDevice);
      // Add this to the Arrivals List as well
      PlugAndPlayEvents.Arrivals.Add(DevicePath, AotfDevice);
      } // end else
     } // end if we found a usb device match
    } // end foreach

   // Second pass: a known device whose path no longer appears among the USB devices is reported as
   // departed.
   String sPath;
   Boolean bFoundDevice;
   // Go through the list of devices that we know about
   foreach (AotfDevice KnownDevice in AotfDevicesList.Values)
    {
    sPath = KnownDevice.Path;
    bFoundDevice = false;
    foreach (CyUSB.USBDevice UsbDevice in UsbDevices)
     {
     if (UsbDevice.Path == KnownDevice.Path)
      {
      bFoundDevice = true;
      break;
      } // end if
     } // end foreach
    if (!bFoundDevice)
     {
     // then add it to the departed list
     PlugAndPlayEvents.Departures.Add(sPath, KnownDevice);
     } // end if not
    } // end foreach

   // Call the Fire plug and play method with PlugAndPlayEvents as its parameter
   FireAotfPlugAndPlayEvents(PlugAndPlayEvents);
   } // end EnumerateAotfDevices
  } // end class AotfCoordinator
 } // end namespace CalvaLia
