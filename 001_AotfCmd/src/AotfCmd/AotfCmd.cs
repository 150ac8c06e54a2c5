/*
 * Sends text commands to an AOTF controller through AotfLibraryWrapperClass and echoes its replies
 * on the console. Main walks the arguments left to right, so -d, -t and -i affect only the
 * commands that come after them. Each plain argument, each line of a -f file and each "*" goes
 * through ExecuteCommand. ExecuteCommand opens the chosen device instance, writes the command,
 * lets WaitForOutput print the replies (forwarding keystrokes in interactive mode) and closes the
 * device again. The open wrapper sits in the static gAotf so the console control handler can close
 * it, and the first non-success status stops processing and becomes the exit code.
 */
using System;
using System.Diagnostics;
using System.IO;
using AotfLibraryWrapper;


namespace AotfCmd
{
    class AotfCmd
    {
        /// <summary>
        /// Exit codes: Main returns Success or the first other value reached, cast to int.
        /// </summary>
        enum AotfCmdStatus
        {
            Success         = 0,
            Usage           = 1,
            BadInstance     = 2,
            BadTimeout      = 3,
            BadFileName     = 4,
            OpenFailed      = 5,
            WriteFailed     = 6,
            UnexpectedError = 7,
        }

        internal const UInt32 SC_CLOSE   =        0xF060;
        internal const UInt32 MF_ENABLED =        0x00000000;
        internal const UInt32 MF_GRAYED  =        0x00000001;
        internal const UInt32 MF_DISABLED =       0x00000002;
        internal const UInt32 MF_BYCOMMAND =      0x00000000;
        
        /// <summary>
        /// Event codes Windows passes to the SetConsoleCtrlHandler callback; the values match the
        /// Win32 CTRL_* constants.
        /// </summary>
        enum CtrlType 
        {
          CTRL_C_EVENT = 0,
          CTRL_BREAK_EVENT = 1,
          CTRL_CLOSE_EVENT = 2,
          CTRL_LOGOFF_EVENT = 5,
          CTRL_SHUTDOWN_EVENT = 6
        }
        delegate bool EventHandler(CtrlType sig);
        /// <summary>
        /// Kept in a static field so the delegate handed to native code stays reachable; if it were
        /// collected, a later control event would call into a freed thunk.
        /// </summary>
        static EventHandler _handler;

        [System.Runtime.InteropServices.DllImport("Kernel32")]
        static extern bool SetConsoleCtrlHandler(EventHandler handler, bool add);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        static extern bool EnableMenuItem(System.IntPtr hMenu, uint uIDEnableItem, uint uEnable);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        static extern bool RemoveMenu(System.IntPtr hMenu, uint uPosition, uint uFlags);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        static extern System.IntPtr GetSystemMenu(System.IntPtr hWnd, bool bRevert);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        static extern System.IntPtr FindWindow(string lpClassName, string lpWindowName);


        /// <summary>
        /// Device for the command now running; ExecuteCommand sets and clears it, and Handler reads
        /// it so a control event can close the device before the process ends.
        /// </summary>
        static AotfLibraryWrapperClass
            gAotf = null;


        /// <summary>
        /// Parses options and commands in one pass; tStatus starts as Success and the loop stops at
        /// the first failure, so later arguments are ignored. Any exception not handled locally is
        /// printed and reported as UnexpectedError.
        /// </summary>
        static int Main(string[] sArgs)
        {
            AotfCmdStatus
                tStatus;

            try
            {
                tStatus = AotfCmdStatus.Success;


                {
                    Process P = System.Diagnostics.Process.GetCurrentProcess();
                    System.IntPtr SystemMenuHandle = FindWindow(null, P.MainWindowTitle);


                    if(SystemMenuHandle != System.IntPtr.Zero) 
                    {
                        System.IntPtr MenuHandle = GetSystemMenu(SystemMenuHandle, false);
                        if(MenuHandle != System.IntPtr.Zero)
                        {
                        }
                    }
                }


                // Hands Handler to Windows for console control events; see _handler for why the
                // delegate is stored.
                _handler = new EventHandler(Handler);
                SetConsoleCtrlHandler(_handler, true);

                // Ctrl-C also raises CancelKeyPress, which ends the process with exit code 0
                // whatever tStatus holds.
                Console.CancelKeyPress += new ConsoleCancelEventHandler(delegate {Environment.Exit(0); });

                // With no arguments at all, usage is printed and Main returns Usage (1).
                if(sArgs.Length < 1)
                {
                    Console.WriteLine("Usage: AotfCmd [-d DeviceInstance][-t Timeout][-i][-f File] [Cmd...|*]");
                    Console.WriteLine("       [-d DeviceInstance] sets the AOTF Controller device to communicate with (default 0).");
                    Console.WriteLine("       [-t Timeout] sets the number of milliseconds to wait for command output (default 1000).");
                    Console.WriteLine("       [-i] sets interactive mode.");
                    Console.WriteLine("       [-f File] specifies a file of AOTF commands.");
                    Console.WriteLine("       [Cmd...] is one or more commands to send (enclose each command in double quotes (\"\").");
                    Console.WriteLine("       [*] read commands from the console until SHIFT-ENTER");
                    tStatus = AotfCmdStatus.Usage;
                }
                else
                {
                    // Settings apply only to commands after them: "-t 500 A -t 2000 B" sends A
                    // with a 500 ms wait and B with a 2000 ms wait. Each branch advances iCmdIndex
                    // itself, because an option may take one argument or two.
                    int
                        iInstance = 0, 
                        iTimeout  = 1000,
                        iMaxArgs  = sArgs.Length,
                        iCmdIndex = 0;
                    bool
                        bInteractive = false;


                    // The status test ends the loop at the first error, even when arguments
                    // remain.
                    while(tStatus == AotfCmdStatus.Success && iCmdIndex < iMaxArgs)
                    { 
                        string
                            sCmd = sArgs[iCmdIndex];

                        if(sCmd.Length > 0)
                        {
                            // An argument starting with '-' is an option; anything else is a
                            // command to send.
                            if(sCmd[0] == '-')
                            {
                                // remove '-'.
                                sCmd = sCmd.Substring(1);
                                char
                                    cOptionChar = '\0';

                                // handle specification syntax -D,   -D XX
                                if(sCmd.Length > 0)
                                {
                                    // For "-d2", cOptionChar becomes 'd' and sCmd becomes "2"; for
                                    // "-d" alone, sCmd becomes "" and the value comes from the
                                    // next argument. A bare "-" leaves cOptionChar as '\0', which
                                    // reaches the default case.
                                    cOptionChar = sCmd[0];
                                    sCmd = sCmd.Substring(1);
                                }

                                // Option letters are case-insensitive, so -D and -d are the same.
                                switch(Char.ToLower(cOptionChar))
                                {
                                    case 'd':
                                    {
                                        // A missing value at the end of the arguments is a Usage
                                        // error; iCmdIndex is then past the end, so the loop
                                        // exits.
                                        if(sCmd.Length == 0)
                                        {
                                            // Get next Command line argument for this option.
                                            iCmdIndex++;
                                             if(iCmdIndex < iMaxArgs)
                                                sCmd = sArgs[iCmdIndex];
                                            else
                                            {
                                                Console.WriteLine("Invalid Syntax -{0}", cOptionChar);
                                                tStatus = AotfCmdStatus.Usage;
                                            }
                                        }

                                        if(tStatus == AotfCmdStatus.Success)
                                        {
                                            try
                                            {
                                                // Non-numeric, overflowing and negative values all
                                                // end in BadInstance; for example "-d -1" takes "-1"
                                                // as the value, parses it to -1 and fails here
                                                // rather than treating it as a new option.
                                                iInstance = Int32.Parse(sCmd);
                                                if(iInstance < 0) throw new Exception();
                                            }
                                            catch(Exception)
                                            {
                                                Console.WriteLine("Invalid DeviceInstance argument: \"{0}\"", sCmd);
                                                tStatus = AotfCmdStatus.BadInstance;
                                            }
                                            // Moves past the value (or past the glued option) so
                                            // the loop resumes at the next argument.
                                            iCmdIndex++;
                                        }
                                        break;
                                    }

                                    case 't':
                                    {
                                        if(sCmd.Length == 0)
                                        {
                                            // Get next Command line argument for this option.
                                            iCmdIndex++;
                                            if(iCmdIndex < iMaxArgs)
                                                sCmd = sArgs[iCmdIndex];
                                            else
                                            {
                                                Console.WriteLine("Invalid Syntax -{0}", cOptionChar);
                                                tStatus = AotfCmdStatus.Usage;
                                            }
                                        }

                                        if(tStatus == AotfCmdStatus.Success)
                                        {
                                            try
                                            {
                                                // Same parsing rules as -d; the value is how many
                                                // milliseconds WaitForOutput waits for more output,
                                                // and 0 means a minimal wait.
                                                iTimeout = Int32.Parse(sCmd);
                                                if(iTimeout < 0) throw new Exception();
                                            }
                                            catch(Exception)
                                            {
                                                Console.WriteLine("Invalid Timeout argument: \"{0}\"", sCmd);
                                                tStatus = AotfCmdStatus.BadTimeout;
                                            }
                                            iCmdIndex++;
                                        }
                                        break;
                                    }

                                    case 'i':
                                    {
                                        // Interactive mode holds for every command after -i; no
                                        // option switches it off again.
                                        bInteractive = true;
                                        iCmdIndex++;
                                        break;
                                    }

                                    case 'f':
                                    {
                                        if(sCmd.Length == 0)
                                        {
                                            // Get next Command line argument for this option.
                                            iCmdIndex++;
                                            if(iCmdIndex < iMaxArgs)
                                                sCmd = sArgs[iCmdIndex];
                                            else
                                            {
                                                Console.WriteLine("Invalid Syntax -{0}", cOptionChar);
                                                tStatus = AotfCmdStatus.Usage;
                                            }
                                        }

                                        if(tStatus == AotfCmdStatus.Success)
                                        {
                                            // Each line of the file is sent as its own command
                                            // with the current settings, and reading stops at the
                                            // first failing command. The reader is closed in
                                            // finally on every path once it has been opened.
                                            StreamReader tFileStream = null;
                                            try
                                            {
                                               tFileStream = new StreamReader(sCmd);
                                               string sFileLine;

                                               while( (tStatus == AotfCmdStatus.Success) && ((sFileLine = tFileStream.ReadLine()) != null) )
                                               {
                                                  // An empty line goes through as an empty command,
                                                  // which only waits for output.
                                                  tStatus = ExecuteCommand(iInstance, iTimeout, bInteractive, sFileLine);
                                               }
                                           }
                                           // Only a file that cannot be opened is a bad file name;
                                           // a later exception goes on to the unexpected one below.
                                           catch(Exception) when (tFileStream == null)
                                           {
                                               Console.WriteLine("Invalid File Name argument: \"{0}\"", sCmd);
                                               tStatus = AotfCmdStatus.BadFileName;
                                           }
                                           finally
                                           {
                                               if(tFileStream != null)
                                                   tFileStream.Close();
                                           }
                                           iCmdIndex++;
                                        }
                                        break;
                                    }

                                    default:
                                        // The whole original argument is shown, not just the
                                        // option letter.
                                        Console.WriteLine("Invalid command line argument \"{0}\"", sArgs[iCmdIndex]);
                                        tStatus = AotfCmdStatus.Usage;
                                        break;
                                }
                            }
                            else
                            {
                                // Sends the argument as a command with the settings gathered so
                                // far.
                                tStatus = ExecuteCommand(iInstance, iTimeout, bInteractive, sCmd);
                                iCmdIndex++;
                            }
                        }
                        else
                        {
                            // An empty argument is sent as an empty command, so ExecuteCommand
                            // writes nothing and only waits for output.
                            tStatus = ExecuteCommand(iInstance, iTimeout, bInteractive, sCmd);
                            iCmdIndex++;
                        }
                    }

                }

            }
            catch(Exception E)
            {
                Console.WriteLine("Exception '{0}'", E);
                tStatus = AotfCmdStatus.UnexpectedError;
            }

            return (int)tStatus;
        }


        /// <summary>
        /// Opens a fresh wrapper on iInstance for this one command and closes it before returning,
        /// so no device handle stays open between arguments. "*" runs an interactive session, an
        /// empty command only waits for output, and any other text is written with a trailing
        /// carriage return before waiting.
        /// </summary>
        static AotfCmdStatus ExecuteCommand
        (
            int    iInstance,
            int    iTimeout,
            bool   bInteractive,
            string sCmd
        )
        {
            AotfCmdStatus 
                tStatus = AotfCmdStatus.Success;
            bool 
                bRetSuccess;

           
            // Stored in gAotf, not in a local, so Handler can close it during a control event.
            gAotf = new AotfLibraryWrapperClass();
            bRetSuccess = gAotf.Open(iInstance);
            if(bRetSuccess)
            {
                if(sCmd.Length > 0)
                {
                    if(sCmd == "*")
                    {
                        // "*" writes nothing and ignores iTimeout and bInteractive; with timeout
                        // 0, after SHIFT-ENTER the wait ends as soon as no data is pending.
                        WaitForOutput(0, true, gAotf);
                    }
                    else
                    {
                        // Commands end with "\r"; for example "ABC" is sent as the four bytes A,
                        // B, C, CR.
                        bRetSuccess = gAotf.Write(sCmd + "\r");
                        if(bRetSuccess)
                            WaitForOutput(iTimeout, bInteractive, gAotf);
                        else
                        {
                            // The status becomes WriteFailed, which stops Main's loop, and the
                            // device is still closed below.
                            Console.WriteLine("Failed to write the command \"{0}\" to AotfController Instance {1:D}", sCmd, iInstance);
                            tStatus = AotfCmdStatus.WriteFailed;
                        }
                    }
                }
                else
                    WaitForOutput(iTimeout, bInteractive, gAotf);
            }            
            else
            {
                // OpenFailed stops Main's loop; the remaining arguments are not processed.
                Console.WriteLine("Failed to open AotfController Instance {0:D}", iInstance);
                tStatus = AotfCmdStatus.OpenFailed;
            }

            // Also runs after a failed open; the wrapper then has no handle, so Close only resets
            // its state.
            gAotf.Close();
            gAotf = null;

            return tStatus;
        }

        /// <summary>
        /// Prints controller output until iTimeout ms pass with nothing new to read; each chunk
        /// read restarts the wait, so a steady stream keeps it going. In interactive mode it also
        /// forwards each keypress and keeps looping until SHIFT-ENTER clears bInteractive, after
        /// which the normal timeout applies.
        /// </summary>
        static void WaitForOutput(int iTimeout, bool bInteractive, AotfLibraryWrapperClass Aotf)
        {
            // A negative timeout counts as its magnitude, and 0 becomes 10 ticks (1 microsecond),
            // so a zero timeout returns almost at once unless data is pending.
            iTimeout = System.Math.Abs(iTimeout);
            TimeSpan timeout = TimeSpan.FromMilliseconds(iTimeout);
            if(iTimeout == 0)
                timeout = TimeSpan.FromTicks(10);

            // startTime holds the deadline, now plus timeout, and is pushed forward on each read
            // and on each interactive pass.
            DateTime startTime = DateTime.Now + timeout;

            // The loop keeps going past the deadline while data is pending, so output already
            // queued is drained before returning.
            while(DateTime.Now < startTime || bInteractive || Aotf.IsReadDataAvailable())
            {
                // if data is available, extend the time out.
                
                if(Aotf.IsReadDataAvailable())
                {
                    // Data was available, reset the wait time.
                    startTime = DateTime.Now + timeout;
                    
                    // The chunk is written as it comes, with no line breaks added.
                    string s = Aotf.Read();
                    Console.Write(s);
                }

                if(bInteractive)
                {
                    try
                    {
                        // Keys are read without echo, so a typed character appears on screen only
                        // if the controller's output contains it.
                        if(System.Console.KeyAvailable)
                        {
                            ConsoleKeyInfo  readKey = Console.ReadKey(true);

                            // SHIFT-ENTER ends interactive mode; any other key, including plain
                            // Enter as '\r', is sent as one character.
                            if(readKey.Key == ConsoleKey.Enter && (readKey.Modifiers & ConsoleModifiers.Shift) != 0)
                                bInteractive = false;
                            else
                            {
                                string s = new string(readKey.KeyChar, 1);
                                Aotf.Write(s);
                            }
                        }
                        // The deadline is reset on every interactive pass, so the timeout only
                        // starts counting after SHIFT-ENTER.
                        startTime = DateTime.Now + timeout;
                    }
                    catch(IOException)
                    {
                         // An I/O error on the console ends the process at once with exit code 0,
                         // without returning to ExecuteCommand.
                         Environment.Exit(0);
                    }

                }
            }

        }

        /// <summary>
        /// Runs on a system thread when a console control event arrives. For Ctrl-C, close, logoff
        /// and shutdown it closes any open device and then kills the process; CTRL_BREAK_EVENT is
        /// not matched, so it returns false and the event passes to the next handler in the chain.
        /// </summary>
        static bool Handler(CtrlType sig)
        {
            bool
                ret = false;


            switch(sig)
            {
                case CtrlType.CTRL_C_EVENT:
                case CtrlType.CTRL_CLOSE_EVENT:
                case CtrlType.CTRL_LOGOFF_EVENT:
                case CtrlType.CTRL_SHUTDOWN_EVENT:
                {
                    ret = false;
                    if(gAotf != null)
                    {
                        gAotf.Close();
                        gAotf = null;
                    }

                    // Kill ends the process at once, after the device has been closed above.
                    System.Diagnostics.Process.GetCurrentProcess().Kill();
                    System.Environment.Exit(0);
                    break;
                }
            }

            return ret;
        }


    }
}
