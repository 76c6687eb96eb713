using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;

namespace pac9028WNet
{
    public class pac9028W
    {
        /// <summary>
        /// This name is resolved by the loader at the first call into the library, so the DLL must
        /// be on the search path of the process. A missing DLL surfaces only then, as
        /// DllNotFoundException.
        /// </summary>
        private const String lib = "pac_i9028W.dll";//PAC_I9028W Function Library

        #region Definition

        
        #endregion

        #region Functions

        #region Common
        /// <summary>
        /// This function gets the version number of the pac_i9028W.dll.
        /// Examples:The return value 0x131 indicates that the version is v1.31.
        /// </summary>
        /// <returns>Version number</returns>       
        public static Int16 LibVersion()
        {
            // The version is packed in hex digits: 0x131 reads as v1.31.
            return (NativeMethods.pac_i9028W_GetLibVersion());
        }
        /// <summary>
        /// This function gets the firmware version number of the I-9028W.
        /// Examples: The ‘firmware’ of 0x132 indicates that the firmware version is v1.32.
        /// </summary>
        /// <param name="slot">I-9028W slot position</param>
        /// <param name="firmware">Get version number</param>
        /// <returns>NoError</returns>
        static public Int16 FirmwareVersion(Int32 slot, ref Int16 firmware)
        {
            // The firmware version is written into the ref argument. The return value is the
            // driver status code.
            return (NativeMethods.pac_i9028W_GetFirmwareVersion(slot, ref firmware));
        }
        /// <summary>
        /// This function gets the build date of the pac_i9028W.dll
        /// </summary>
        /// <returns>The date format was set as “YYYY-MM-DD”.Example: 2008-11-20.</returns>
        public static String LibDate()
        {
            // The native call writes into this buffer with no length argument, so the buffer must
            // be at least as large as the date string the library writes, terminator included. 32
            // bytes leaves room for "YYYY-MM-DD" and its NUL.
            byte[] libDate = new byte[32];
            NativeMethods.pac_i9028W_GetLibDate(libDate);
            // The returned string is not cut at the first NUL, so callers comparing it to a date
            // literal must trim trailing '\0' characters.
            return AscArr2Str(libDate);
        }
        /// <summary>
        /// This function initialize the I-9028W.
        /// </summary>
        /// <param name="slot">I-9028W slot position</param>
        /// <returns></returns>
        static public Int16 Init(Int32 slot)
        {
            return (NativeMethods.pac_i9028W_Init(slot));
        }
        /// <summary>
        /// This function gets the last output status of the module.
        /// </summary>
        /// <param name="slot">I-9028W slot position</param>
        /// <returns>Last output status</returns>
        static public Int16 LastOutputStatus(Int32 slot)
        {
            return (NativeMethods.pac_i9028W_GetModuleLastOutputStatus(slot));
        }
        #endregion
        #region PowerOn and Safe Value Functions
        /// <summary>
        /// This function gets all channel’s Power-on value.
        /// </summary>
        /// <param name="slot">I-9028W slot position</param>
        /// <returns>All the power-on value</returns>
        static public Int16 GetPowerOnBlock(Int32 slot)
        {
            return (NativeMethods.pac_i9028W_GetPowerOnBlock(slot));
        }
        /// <summary>
        /// This function sets the Power-on value and Safe-value enable status.
        /// </summary>
        /// <param name="slot">I-9028W slot position</param>
        /// <param name="powerType">Power-on value and Safe-value enable status</param> 
        /// <returns></returns>
        static public Int16 SetPowerOnEnableStatus(Int32 slot, Int16 powerType)
        {
            return (NativeMethods.pac_i9028W_SetPowerOnEnStatus(slot, powerType));
        }
        /// <summary>
        /// This function gets the Power-on value and Safe-value enable status.
        /// </summary>
        /// <param name="slot">I-9028W slot position</param>
        /// <param name="powerType">Power-on value and Safe-value enable status</param>
        /// <returns></returns>
        static public Int16 GetPowerOnEnableStatus(Int32 slot, ref Int16 powerType)
        {
            return (NativeMethods.pac_i9028W_GetPowerOnEnStatus(slot, ref powerType));
        }
        /// <summary>
        /// This function writes the Power-on AO value of a channel.
        /// </summary>
        /// <param name="slot">I-9028W slot position</param>
        /// <param name="ch">Channel</param>
        /// <param name="gain">Gain code</param>
        /// <param name="aoData">AO value</param>
        /// <returns></returns>
        static public Int16 WritePowerOn_AO(Int32 slot, Int32 ch, Int16 gain, Single aoData)
        {
            return (NativeMethods.pac_i9028W_WritePowerOn_AO(slot, ch, gain, aoData));
        }
        /// <summary>
        /// This function reads the Power-on AO value of a channel.
        /// </summary>
        /// <param name="slot">I-9028W slot position</param>
        /// <param name="ch">Channel</param>
        /// <param name="gain">Gain code</param>
        /// <param name="aoData">AO value</param>
        static public void ReadPowerOn_AO(Int32 slot, Int32 ch, ref Int16 gain, ref Single aoData)
        {
            // This read and the other void reads give no status. On a failed call, gain and aoData
            // keep whatever values the caller passed in, so callers should initialise them before
            // the call.
            NativeMethods.pac_i9028W_ReadPowerOn_AO(slot, ch, ref gain, ref aoData);
        }
        /// <summary>
        /// This function writes the Safe AO value of a channel.
        /// </summary>
        /// <param name="slot">I-9028W slot position</param>
        /// <param name="ch">Channel</param>
        /// <param name="gain">Gain code</param>
        /// <param name="aoData">AO value</param>
        /// <returns></returns>
        static public Int16 WriteSafe_AO(Int32 slot, Int32 ch, Int16 gain, Single aoData)
        {
            return (NativeMethods.pac_i9028W_WriteSafe_AO(slot, ch, gain, aoData));
        }
        /// <summary>
        /// This function reads the Safe AO value of a channel.
        /// </summary>
        /// <param name="slot">I-9028W slot position</param>
        /// <param name="ch">Channel</param>
        /// <param name="gain">Gain code</param>
        /// <param name="aoData">AO value</param>
        static public void ReadSafe_AO(Int32 slot, Int32 ch, ref Int16 gain, ref Single aoData)
        {
            NativeMethods.pac_i9028W_ReadSafe_AO(slot, ch, ref gain, ref aoData);
        }
        /// <summary>
        /// This function writes the Power-on AO value of a channel in hex format.
        /// </summary>
        /// <param name="slot">I-9028W slot position</param>
        /// <param name="ch">Channel</param>
        /// <param name="gain">Gain code</param>
        /// <param name="hVal">AO hex value</param>
        /// <returns></returns>
        static public Int16 WritePowerOnHex_AO(Int32 slot, Int32 ch, Int16 gain, Int16 hVal)
        {
            return (NativeMethods.pac_i9028W_WritePowerOnHex_AO(slot, ch, gain, hVal));
        }
        /// <summary>
        /// This function reads the Power-on AO value of a channel in hex format.
        /// </summary>
        /// <param name="slot">I-9028W slot position</param>
        /// <param name="ch">Channel</param>
        /// <param name="gain">Gain code</param>
        /// <param name="hVal">AO hex value</param>
        static public void ReadPowerOnHex_AO(Int32 slot, Int32 ch, ref Int16 gain, ref Int16 hVal)
        {
            NativeMethods.pac_i9028W_ReadPowerOnHex_AO(slot, ch, ref gain, ref hVal);
        }
        /// <summary>
        /// This function writes the Safe AO value of a channel in hex format.
        /// </summary>
        /// <param name="slot">I-9028W slot position</param>
        /// <param name="ch">Channel</param>
        /// <param name="gain">Gain code</param>
        /// <param name="fVal">AO hex value</param>
        /// <returns></returns>
        static public Int16 WriteSafeHex_AO(Int32 slot, Int32 ch, Int16 gain, Int16 fVal)
        {
            return (NativeMethods.pac_i9028W_WriteSafeHex_AO(slot, ch, gain, fVal));
        }
        /// <summary>
        /// This function reads the Safe AO value of a channel in hex format.
        /// </summary>
        /// <param name="slot">I-9028W slot position</param>
        /// <param name="ch">Channel</param>
        /// <param name="gain">Gain code</param>
        /// <param name="fVal">AO hex value</param>
        static public void ReadSafeHex_AO(Int32 slot, Int32 ch, ref Int16 gain, ref Int16 fVal)
        {
            // Safe values are the outputs enabled through SetPowerOnEnableStatus. This call
            // returns them as raw hex codes rather than as scaled floats.
            NativeMethods.pac_i9028W_ReadSafeHex_AO(slot, ch, ref gain, ref fVal);
        }
        #endregion

        #region WatchDog Functions
        /// <summary>
        /// This function sets the setting values of Module watchdog timer.
        /// </summary>
        /// <param name="slot">I-9028W slot position</param>
        /// <param name="enStatus">0: disable WDT    1: enable WDT</param>
        /// <param name="wdtTimeout">Watchdog timeout</param>
        /// <param name="ifWDT_Overwrite">0: Doesn't Auto change Power-Onvalue after WDT_Timeout</param>
        /// <returns></returns>
        static public Int16 SetModuleWDTConfig(Int32 slot, Int16 enStatus, UInt32 wdtTimeout, Int32 ifWDT_Overwrite)
        {
            // The meaning of ifWDT_Overwrite is documented here only for 0, where a watchdog
            // timeout does not automatically change the power-on value. The units of wdtTimeout
            // are set by the driver.
            return (NativeMethods.pac_i9028W_SetModuleWDTConfig(slot, enStatus, wdtTimeout, ifWDT_Overwrite));
        }
        /// <summary>
        /// This function gets the setting values of Module watchdog timer.
        /// </summary>
        /// <param name="slot">I-9028W slot position</param>
        /// <param name="enStatus">0: disable WDT    1: enable WDT</param>
        /// <param name="wdtTimeout">Watchdog timeout</param>
        /// <param name="ifWDT_Overwrite">0: Doesn't Auto change Power-Onvalue after WDT_Timeout</param>
        /// <returns></returns>
        static public Int16 GetModuleWDTConfig(Int32 slot, ref Int16 enStatus, ref UInt32 wdtTimeout, ref Int32 ifWDT_Overwrite)
        {
            return (NativeMethods.pac_i9028W_GetModuleWDTConfig(slot, ref enStatus, ref wdtTimeout, ref ifWDT_Overwrite));
        }
        /// <summary>
        /// This function gets the Module watchdog timer status.
        /// </summary>
        /// <param name="slot">I-9028W slot position</param>
        /// <returns>0: WDT not expired     1: WDT expired</returns>
        static public Int16 IsWDTTimeout(Int32 slot)
        {
            // The raw module watchdog status is returned unchanged: 1 means the watchdog expired
            // and 0 means it did not.
            return (NativeMethods.pac_i9028W_GetModuleWDTStatus(slot));
        }

        /// <summary>
        /// While the watchdog is enabled, this must be called within the configured timeout to keep
        /// it from expiring.
        /// </summary>
        static public void RefreshWDT(Int32 slot)
        {
            NativeMethods.pac_i9028W_RefreshModuleWDT(slot);
        }
        /// <summary>
        /// This is a separate driver call from RefreshWDT. Its effect on an expired watchdog status
        /// is defined by the driver.
        /// </summary>
        static public void ResetWDT(Int32 slot)
        {
            NativeMethods.pac_i9028W_ResetModuleWDT(slot);
        }
        #endregion

        #region AO Functions
        /// <summary>
        /// This function writes the AO value of a channel.
        /// </summary>
        /// <param name="slot">I-9028W slot position</param>
        /// <param name="ch">Channel</param>
        /// <param name="gain">Gain code</param>
        /// <param name="aoData">AO value</param>
        /// <returns></returns>
        static public Int16 WriteAO(Int32 slot, Int32 ch, Int16 gain, Single aoData)
        {
            return (NativeMethods.pac_i9028W_WriteAO(slot, ch, gain, aoData));
        }
        /// <summary>
        /// This function reads the AO value of a channel.
        /// </summary>
        /// <param name="slot">I-9028W slot position</param>
        /// <param name="ch">Channel</param>
        /// <param name="gain">Gain code</param>
        /// <param name="aoData">AO value</param>
        static public void ReadAO(Int32 slot, Int32 ch, ref Int16 gain, ref Single aoData)
        {
            NativeMethods.pac_i9028W_ReadAO(slot, ch, ref gain, ref aoData);
        }
        /// <summary>
        /// This function writes the AO value of a channel in hex format.
        /// </summary>
        /// <param name="slot">I-9028W slot position</param>
        /// <param name="ch">Channel</param>
        /// <param name="gain">Gain code</param>
        /// <param name="aoHex">AO hex value</param>
        /// <returns></returns>
        static public Int16 WriteAOHex(Int32 slot, Int32 ch, Int16 gain, Int16 aoHex)
        {
            // aoHex is passed as the raw code for the given gain, with no scaling on this side.
            // Values above 0x7FFF need an unchecked cast to Int16.
            return (NativeMethods.pac_i9028W_WriteAOHex(slot, ch, gain, aoHex));
        }
        /// <summary>
        /// This function reads the AO value of a channel in hex format.
        /// </summary>
        /// <param name="slot">I-9028W slot position</param>
        /// <param name="ch">Channel</param>
        /// <param name="gain">Gain code</param>
        /// <param name="aoHex">AO hex value</param>
        static public void ReadAOHex(Int32 slot, Int32 ch, ref Int16 gain, ref Int16 aoHex)
        {
            NativeMethods.pac_i9028W_ReadAOHex(slot, ch, ref gain, ref aoHex);
        }
        /// <summary>
        /// This function reads the gain and offset values of a channel.
        /// </summary>
        /// <param name="slot">I-9028W slot position</param>
        /// <param name="ch">Channel</param>
        /// <param name="gain">Gain code</param>
        /// <param name="gVal">Gain value</param>
        /// <param name="oVal">Offset value</param>
        static public void ReadGainOffset(Int32 slot, Int32 ch, Int16 gain, ref UInt16 gVal, ref Int16 oVal)
        {
            // gain is passed by value here and selects which range's calibration is read. gVal is
            // unsigned while oVal is signed, matching the native signature.
            NativeMethods.pac_i9028W_ReadAO_GainOffset(slot, ch, gain, ref gVal, ref oVal);
        }
        #endregion

        #region Fram Control Functions
        /// <summary>
        ///  This function writes one byte to the FRAM.
        /// </summary>
        /// <param name="slot">I-9028W slot position</param>
        /// <param name="block">FRAM block</param>
        /// <param name="address">Set the address of the memory you’d like to write into</param>
        /// <param name="data">The data you’d like to write into.</param>
        static public Int16 FRAM_WriteByte(Int32 slot, Int32 block, Int32 address, Byte data)
        {
            // block and address are passed through unchecked. Their valid ranges are set by the
            // driver and the module's FRAM size.
            return (NativeMethods.pac_i9028W_FRAM_WriteByte(slot, block, address, data));
        }
        /// <summary>
        /// This function reads one byte from the FRAM.
        /// </summary>
        /// <param name="slot">I-9028W slot position</param>
        /// <param name="block">FRAM block</param>
        /// <param name="address">Set the address of the memory you’d like to read from</param>
        /// <param name="data">The data read.</param>
        static public Int16 FRAM_ReadByte(Int32 slot, Int32 block, Int32 address, ref Byte data)
        {
            return (NativeMethods.pac_i9028W_FRAM_ReadByte(slot, block, address, ref data));
        }
        #endregion
        #endregion

        #region Support Functions

        #region AscArr2Str
        private static string AscArr2Str(byte[] b)
        {
            Encoding srcEncoding = Encoding.ASCII;
            Encoding dstEncoding = Encoding.Unicode;
            // Encoding.Convert turns every ASCII byte into two UTF-16 bytes, so tempResult is
            // twice as long as b. Bytes above 0x7F become the ASCII replacement character '?'.
            byte[] tempResult = Encoding.Convert(srcEncoding, dstEncoding, b);
            // The length passed is b.Length, not tempResult.Length, so only the first b.Length
            // bytes of the UTF-16 output are decoded. That is half as many characters as the
            // source had; for the 32-byte date buffer only 16 characters come back. Any bytes
            // after the terminating NUL are kept as NUL characters rather than trimmed.
            return Encoding.Unicode.GetString(tempResult, 0, b.Length);
        }
        public static string Arr2Str(byte[] buffer)
        {
            // The buffer is read as UTF-16, two bytes per character. An odd-length buffer loses
            // its last byte to a replacement character, and a null buffer throws
            // ArgumentNullException.
            return Encoding.Unicode.GetString(buffer, 0, buffer.Length);
        }
        #endregion

        #endregion

        #region DLL Define
        /// <summary>
        /// These are the raw entry points of the native driver. Each wrapper above forwards its
        /// arguments unchanged. Parameter types and order must match the native signatures exactly,
        /// because a mismatch corrupts the stack or the values read back rather than raising an
        /// error.
        /// </summary>
        private class NativeMethods
        {
            /// <summary>
            /// No CallingConvention or CharSet is given, so the platform default of the runtime is
            /// used for every import in this class.
            /// </summary>
            [DllImport(lib)]
            public static extern Int16 pac_i9028W_GetLibVersion();
            [DllImport(lib)]
            public static extern void pac_i9028W_GetLibDate(Byte[] libDate);
            [DllImport(lib)]
            public static extern Int16 pac_i9028W_GetFirmwareVersion(Int32 slot, ref Int16 ver);
            [DllImport(lib)]
            public static extern Int16 pac_i9028W_Init(Int32 slot);
            [DllImport(lib)]
            public static extern Int16 pac_i9028W_GetModuleLastOutputStatus(Int32 slot);
            [DllImport(lib)]
            public static extern Int16 pac_i9028W_SetPowerOnEnStatus(Int32 slot, Int16 status);
            [DllImport(lib)]
            public static extern Int16 pac_i9028W_GetPowerOnEnStatus(Int32 slot, ref Int16 status);
            [DllImport(lib)]
            public static extern Int16 pac_i9028W_GetPowerOnBlock(Int32 slot);
            [DllImport(lib)]
            public static extern Int16 pac_i9028W_WriteAO(Int32 slot, Int32 ch, Int16 gain, Single aoData);
            [DllImport(lib)]
            public static extern void pac_i9028W_ReadAO(Int32 slot, Int32 ch, ref Int16 gain, ref Single aoData);
            [DllImport(lib)]
            public static extern Int16 pac_i9028W_WritePowerOn_AO(Int32 slot, Int32 ch, Int16 gain, Single aoData);
            [DllImport(lib)]
            public static extern void pac_i9028W_ReadPowerOn_AO(Int32 slot, Int32 ch, ref Int16 gain, ref Single aoData);
            [DllImport(lib)]
            public static extern Int16 pac_i9028W_WriteSafe_AO(Int32 slot, Int32 ch, Int16 gain, Single aoData);
            [DllImport(lib)]
            public static extern void pac_i9028W_ReadSafe_AO(Int32 slot, Int32 ch, ref Int16 gain, ref Single aoData);
            [DllImport(lib)]
            public static extern Int16 pac_i9028W_WriteAOHex(Int32 slot, Int32 ch, Int16 gain, Int16 aoHex);
            [DllImport(lib)]
            public static extern void pac_i9028W_ReadAOHex(Int32 slot, Int32 ch, ref Int16 gain, ref Int16 aoHex);
            [DllImport(lib)]
            public static extern Int16 pac_i9028W_WritePowerOnHex_AO(Int32 slot, Int32 ch, Int16 gain, Int16 aoHex);
            [DllImport(lib)]
            public static extern void pac_i9028W_ReadPowerOnHex_AO(Int32 slot, Int32 ch, ref Int16 gain, ref Int16 aoHex);
            [DllImport(lib)]
            public static extern Int16 pac_i9028W_WriteSafeHex_AO(Int32 slot, Int32 ch, Int16 gain, Int16 aoHex);
            [DllImport(lib)]
            public static extern void pac_i9028W_ReadSafeHex_AO(Int32 slot, Int32 ch, ref Int16 gain, ref Int16 aoHex);
            [DllImport(lib)]
            public static extern Int16 pac_i9028W_FRAM_WriteByte(Int32 slot, Int32 block, Int32 address, Byte data);
            [DllImport(lib)]
            public static extern Int16 pac_i9028W_FRAM_ReadByte(Int32 slot, Int32 block, Int32 address, ref Byte data);
            [DllImport(lib)]
            public static extern Int16 pac_i9028W_GetModuleWDTStatus(Int32 slot);
            [DllImport(lib)]
            public static extern Int16 pac_i9028W_GetModuleWDTConfig(Int32 slot, ref Int16 enStatus, ref UInt32 wdtTimeout, ref Int32 ifWDT_Overwrite);
            [DllImport(lib)]
            public static extern Int16 pac_i9028W_SetModuleWDTConfig(Int32 slot, Int16 enStatus, UInt32 wdtTimeout, Int32 ifWDT_Overwrite);
            [DllImport(lib)]
            public static extern void pac_i9028W_ResetModuleWDT(Int32 slot);
            [DllImport(lib)]
            public static extern void pac_i9028W_RefreshModuleWDT(Int32 slot);
            [DllImport(lib)]
            public static extern void pac_i9028W_ReadAO_GainOffset(Int32 slot, Int32 ch, Int16 gain, ref UInt16 gVal, ref Int16 oVal);
        }
        #endregion
    }
}
