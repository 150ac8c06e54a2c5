/*
 * Holds a vendor ID, product ID and two resource name strings for one product, set once by the
 * constructor as public fields.
 */
namespace CalvaLia
{
   public class AotfProduct
   {
      public ushort    uiVendorId;
      public ushort    uiProductId;
      public string    sResource;

      public string    sZombieResource;

      // Constructor
      public AotfProduct( ushort Vid, ushort Pid, string Resource, string ZombieResource )
      {
         uiVendorId   = Vid;
         uiProductId  = Pid;
         sResource    = Resource;
         sZombieResource = ZombieResource;
      }
   }
}
