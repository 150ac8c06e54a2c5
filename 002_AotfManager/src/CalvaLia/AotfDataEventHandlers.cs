namespace CalvaLia
{
   // Raised on the UI thread when read data waits in the device; handlers fetch it with GetReadData.
   public delegate void AotfReadDataEventHandler( AotfDevice AotfReadDevice );

   // Carries a string written to a device.
   public delegate void AotfWriteDataEventHandler( string sWriteData );
}
