using System.Collections.Generic;

namespace CalvaLia
{
   /// <summary>
   /// The controller models that the manager knows, by USB vendor and product ID.
   /// </summary>
   public class AotfProductList
   {
      private List<AotfProduct> Products = new List<AotfProduct>();

      public AotfProductList()
      {
         // Cypress's vendor ID with a placeholder product ID: the controller's real IDs are not
         // known here.
         Products.Add( new AotfProduct( 0x04B4, 0x1004,
                                        "AotfManager.Resources.AotfController.gif",
                                        "AotfManager.Resources.AotfControllerZombie.gif" ) );
      }

      // The product with these IDs, or null when none matches
      public AotfProduct FindBestMatch( ushort VendorId, ushort ProductId )
      {
         return Products.Find( Product => Product.uiVendorId == VendorId && Product.uiProductId == ProductId );
      }
   }
}
