/*
 * Wraps the native AotfLibrary.dll functions and holds at most one controller handle per object.
 * Open closes any current handle before opening the requested instance. Write and Read convert
 * between .NET strings and single-byte buffers that are pinned for the native call. Write, Read
 * and IsReadDataAvailable return false or an empty string when no handle is open. Close, which the
 * finalizer also runs, releases the handle and resets the instance to INVALID_AOTF_INSTANCE, so it
 * can be called repeatedly.
 */
namespace AotfLibraryWrapper
{
    class AotfLibraryWrapperClass
    {
        public const int INVALID_AOTF_INSTANCE = -1;

        [System.Runtime.InteropServices.DllImport("AotfLibrary.dll")]
        static extern System.IntPtr AotfOpen(int iInstance);

        [System.Runtime.InteropServices.DllImport("AotfLibrary.dll")]
        static extern int AotfGetInstance(System.IntPtr hAotfController);

        [System.Runtime.InteropServices.DllImport("AotfLibrary.dll")]
        static extern bool AotfClose(System.IntPtr hAotfController);

        [System.Runtime.InteropServices.DllImport("AotfLibrary.dll")]
        static extern System.Boolean AotfWrite(System.IntPtr hAotfController, uint uiLength, System.IntPtr pData);

        [System.Runtime.InteropServices.DllImport("AotfLibrary.dll")]
        static extern System.Boolean AotfRead(System.IntPtr hAotfController, uint uiLength, System.IntPtr pData, System.IntPtr puiBytesRead);

        [System.Runtime.InteropServices.DllImport("AotfLibrary.dll")]  
        static extern System.Boolean AotfIsReadDataAvailable(System.IntPtr hAotfController);

        /// <summary>
        /// Zero means no controller is open; Close, Write, Read and IsReadDataAvailable test this
        /// before calling native code.
        /// </summary>
        System.IntPtr hAotfController = System.IntPtr.Zero;
        int iInstance = INVALID_AOTF_INSTANCE;

        /// <summary>
        /// Releases the native handle if the object is collected without an explicit Close.
        /// </summary>
        ~AotfLibraryWrapperClass()
        {
            this.Close();
        }

        public bool Open(int iOpenInstance)
        {
            bool
                bOpenSuccess = false;

            // Close existing open AOTF controller.
            this.Close();

            // A zero handle from AotfOpen means failure; iInstance then stays INVALID_AOTF_INSTANCE
            // because Close has just reset it.
            this.hAotfController = AotfOpen(iOpenInstance);
            if(this.hAotfController != System.IntPtr.Zero)
            {
                this.iInstance = iOpenInstance;
                bOpenSuccess = true;
            }

            return bOpenSuccess;
        }

        public int GetInstance()
        {
            return this.iInstance;
        }

        public bool Close()
        {
            bool
                bCloseSuccess = false;

            // Returns false when nothing was open; both fields are reset even if AotfClose fails,
            // so a stale handle is not reused.
            if(this.hAotfController != System.IntPtr.Zero)
                bCloseSuccess = AotfClose(this.hAotfController);

            this.hAotfController = System.IntPtr.Zero;
            this.iInstance = INVALID_AOTF_INSTANCE;

            return bCloseSuccess;
        }

        public bool Write(string sWriteData)
        {
            bool
                bWriteSuccess = false;
            int 
                iStringLen = sWriteData.Length;
            byte[]
                bAsciiCommand = new byte[iStringLen];

            if(this.hAotfController != System.IntPtr.Zero)
            {
                // convert the string data to an ASCII byte array.
                for (int iStringIndex = 0; iStringIndex < iStringLen; iStringIndex++)
                { 
                    // Only the low 8 bits of each UTF-16 char are kept; for example 'A' (0x41) is
                    // sent as byte 0x41.
                    System.Char tChar = sWriteData[iStringIndex]; 
                    bAsciiCommand[iStringIndex] = (byte)tChar;
                }
    
                // perform the AotfWrite operation using the non-managed, byte array object.
                unsafe
                {
                    // fixed pins the array so the garbage collector cannot move it while AotfWrite
                    // uses the pointer.
                    fixed(byte* pAsciiCommand = bAsciiCommand)
                    {
                        bWriteSuccess = AotfWrite(this.hAotfController, (uint)iStringLen, (System.IntPtr)pAsciiCommand);
                    }
                }
            }

            return bWriteSuccess;
        }

        public string Read()
        {
            string
                sReturnData = "";


            if(this.hAotfController != System.IntPtr.Zero)
            {
                uint ui32BytesRead;
                bool bReadSucceeded = false;

                const int READ_BYTES = 100;
                byte[] bDataRead = new byte[(READ_BYTES + 1)];


                unsafe
                {
                    fixed(byte* pDataRead = bDataRead)
                    {
                       // The full 101-byte buffer length is passed, and the library writes the
                       // count of bytes it delivered through the address of ui32BytesRead.
                       bReadSucceeded = AotfRead(this.hAotfController, (uint)bDataRead.Length, (System.IntPtr)pDataRead, (System.IntPtr)(&ui32BytesRead));
                    }
                }

                if(bReadSucceeded)
                {
                    if(ui32BytesRead != 0)
                    {
                        // Each byte becomes the char with the same code (0 to 255), the reverse of
                        // Write's conversion; a failed or empty read returns "".
                        for(uint ui32Index = 0; ui32Index < ui32BytesRead; ui32Index++)
                            sReturnData  += (char)bDataRead[ui32Index];
                    }
                }
            }

            return sReturnData;
        }

        public bool IsReadDataAvailable()
        {
            bool
                bRetVal = false;

            // With no controller open this returns false without a native call, so WaitForOutput
            // sees no pending data.
            if(this.hAotfController != System.IntPtr.Zero)
                bRetVal = AotfIsReadDataAvailable(this.hAotfController);

            return bRetVal;
        }
    }
}
