using System;
using System.Runtime.InteropServices;

namespace SystemMenu
 {
 /// <summary>
 /// Thrown when no system menu handle can be obtained for the window.
 /// </summary>
 public class NoSystemMenuException: Exception
  {}
 /// <summary>
 /// Win32 menu item flags.
 /// </summary>
 public enum ItemFlags
  {
  mfUnchecked  = 0x0,
  mfByPosition = 0x400,
  mfSeparator  = 0x800
  }
 /// <summary>
 /// Wraps the Win32 system menu calls for a single window.
 /// </summary>
 public class SystemMenuClass
  {
  // Win32 System API call to get the specified windows system menu
  // so as to allow the calling application to modify it.
  [DllImport("USER32", EntryPoint = "GetSystemMenu", CharSet = CharSet.Unicode, ExactSpelling = true, 
   SetLastError = true, CallingConvention = CallingConvention.StdCall)]
  private static extern IntPtr apiGetSystemMenu(IntPtr WindowHandle, int bReset);

  // Win32 System API call to add a menu item to the end of the specified system menu
  [DllImport("USER32", EntryPoint = "AppendMenuW", CharSet = CharSet.Unicode, ExactSpelling = true, 
   SetLastError = true, CallingConvention = CallingConvention.StdCall)]
  private static extern int apiAppendMenu (IntPtr MenuHandle, int Flags, int NewID, String Item);

  // Win32 System API call to add a menu item to the specified system menu 
  // at the specified zero-based position.
  [DllImport("USER32", EntryPoint = "InsertMenuW", CharSet = CharSet.Unicode, ExactSpelling = true, 
   SetLastError = true, CallingConvention = CallingConvention.StdCall)]
  private static extern int apiInsertMenu (IntPtr hMenu, int Position, int Flags, int NewId,
   String Item);

  /// <summary>
  /// System menu handle, obtained once in the constructor; it is never zero after construction.
  /// </summary>
  private IntPtr  smSysMenu = IntPtr.Zero;
  private IntPtr  hHandle   = IntPtr.Zero;

  public SystemMenuClass (IntPtr Handle)
   {
   hHandle   = Handle;
   // bReset 0 returns the menu copy that can be changed rather than resetting it.
   smSysMenu = apiGetSystemMenu (hHandle, 0);
   if (smSysMenu == IntPtr.Zero)
    throw new NoSystemMenuException();
   } // end SystemMenuClass

  public Boolean InsertSeparator (Int32 Pos)
   {
   // mfByPosition makes Pos a zero-based index, not a command ID.
   return InsertMenu(Pos, ItemFlags.mfSeparator|ItemFlags.mfByPosition, 0,"");
   } // end InsertSeparator

  public Boolean InsertMenu (Int32 Pos, Int32 ID, String Item)
   {
   return InsertMenu (Pos, ItemFlags.mfByPosition, ID, Item);
   } // end InsertMenu

  public Boolean InsertMenu(Int32 Pos, ItemFlags Flags, Int32 ID, String Item)
   {
   // Form up the appropriate Windows System call parameters
   int res = apiInsertMenu (smSysMenu, Pos, (int)Flags, ID, Item);
   // Win32 returns nonzero on success.
   return res != 0;
   } // end InsertMenu

  public Boolean AppendSeparator ()
   {
   return AppendMenu(0, "", ItemFlags.mfSeparator);
   } // end AppendSeparator
  
  // Adds a menu item to the end of the Specified menu
  public Boolean AppendMenu(Int32 ID, String Item)
   {
   return AppendMenu(ID, Item, ItemFlags.mfUnchecked);
   } // end AppendMenu

  // Adds a menu item with the specified flags to the end of the specified menu
  public Boolean AppendMenu(Int32 ID, String Item, ItemFlags Flags)
   {
   // Form up the appropriate Windows System call parameters
   int res = apiAppendMenu (smSysMenu, (int)Flags, ID, Item);
   // Win32 returns nonzero on success.
   return res != 0;
   } // end AppendMenu

  // Reset's the Windows System Menu to its original form.
  public void ResetSystemMenu()
   {
   // bReset 1 brings back the default system menu and drops every item added here.
   apiGetSystemMenu(hHandle,1);
   } // end ResetSystemMenu
 
  // A boolean test of a menu identifier to determine if it is valid.
  // Windows System Menuitem ID assignments must be between 1 and 0xF000

  public static Boolean VerifyItemID (Int32 ID)
   {
   // Bounds are exclusive: 0 and 0xF000 are both rejected.
   return (ID < 0xF000 && ID > 0);
   } // end VerifyItemID
  } // end class SystemMenuClass
 } // end namespace SystemMenu
