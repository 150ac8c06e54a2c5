/*
 * Runs the App on an STA thread, as WPF requires, with a new AotfManagerWindow.
 */
using System;

namespace AotfManager
{
   public static class AotfManagerMain
   {
      [STAThread]
      public static void Main()
      {
         new App().Run( new AotfManagerWindow() );
      }
   }
}
