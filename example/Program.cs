/*
 * Runs a short console walk through the pac9028W calls on slot 1: initialise, then print the
 * library version, build date and firmware version. It then writes an AO value to channel 0 and
 * one byte to FRAM block 0, address 16, and reads each back. Each write's status is printed next
 * to the value that is read back.
 */
using System;
using pac9028WNet;

namespace pac9028WNet.Example
{
    /// <summary>
    /// Short example: initialises a slot, prints the library's versions and date, writes an AO
    /// value and one FRAM byte, and reads both back.
    /// </summary>
    class Program
    {
        static void Main()
        {
            Int32 slot = 1, ch = 0, block = 0, address = 16;
            Console.WriteLine("Init: status {0}", pac9028W.Init(slot));
            Console.WriteLine("LibVersion: 0x{0:X}", pac9028W.LibVersion());
            // The date comes back padded with NUL characters, so they are trimmed before printing.
            Console.WriteLine("LibDate: {0}", pac9028W.LibDate().TrimEnd('\0'));
            Int16 firmware = 0;
            Int16 status = pac9028W.FirmwareVersion(slot, ref firmware);
            Console.WriteLine("FirmwareVersion: status {0}, 0x{1:X}", status, firmware);

            Int16 gain = 0;
            Single aoData = 0;
            Console.WriteLine("WriteAO ch {0}, gain 1, 2.5: status {1}", ch, pac9028W.WriteAO(slot, ch, 1, 2.5f));
            // ReadAO's return value is not kept; only the gain and value in the ref variables are
            // printed.
            pac9028W.ReadAO(slot, ch, ref gain, ref aoData);
            Console.WriteLine("ReadAO ch {0}: gain {1}, {2}", ch, gain, aoData);

            Byte data = 0;
            Console.WriteLine("FRAM_WriteByte block {0}, address {1}, 0x5A: status {2}", block, address, pac9028W.FRAM_WriteByte(slot, block, address, 0x5A));
            status = pac9028W.FRAM_ReadByte(slot, block, address, ref data);
            Console.WriteLine("FRAM_ReadByte block {0}, address {1}: status {2}, 0x{3:X2}", block, address, status, data);
        }
    }
}
