/*
 * The xUnit tests write values through pac9028W and read them back through ref parameters,
 * checking that a status of 0 means success. They cover AO channels, power-on and safe values, the
 * watchdog and FRAM. Other checks confirm that failing calls give a nonzero status and leave ref
 * variables unchanged.
 */
using System;
using System.Globalization;
using System.Text;
using System.Threading;
using Xunit;

namespace pac9028WNet.Tests
{
    /// <summary>
    /// The public calls of pac9028W on the driver stand-in. The stand-in's state is process-wide, so
    /// the tests stay in this one class and each uses its own slot.
    /// </summary>
    public class pac9028WTests
    {
        #region Common
        [Fact]
        public void Arr2Str_DecodesUtf16Buffer()
        {
            // Arr2Str must turn the UTF-16 bytes back into the same text, so a round trip with
            // Encoding.Unicode is the check.
            Assert.Equal("AO ch 1", pac9028W.Arr2Str(Encoding.Unicode.GetBytes("AO ch 1")));
        }

        [Fact]
        public void Versions_AndBuildDate()
        {
            Int16 firmware = 0;
            Assert.True(pac9028W.LibVersion() > 0);
            Assert.Equal(0, pac9028W.FirmwareVersion(0, ref firmware));
            Assert.True(firmware > 0);
            // ParseExact throws if the trimmed date is not exactly yyyy-MM-dd, which fails the
            // test without an explicit assert.
            DateTime.ParseExact(pac9028W.LibDate().TrimEnd('\0'), "yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        [Fact]
        public void Init_GivesStatusForSlot()
        {
            Assert.Equal(0, pac9028W.Init(1));
            // Slot 99 is expected to be rejected with a nonzero status.
            Assert.NotEqual(0, pac9028W.Init(99));
        }
        #endregion

        #region AO
        [Fact]
        public void AO_FloatAndHexValues_ReadBack()
        {
            Int32 slot = 2;
            Int16 gain = -1, hex = 0;
            Single aoData = 0;
            Assert.Equal(0, pac9028W.WriteAO(slot, 0, 0, 1.25f));
            Assert.Equal(0, pac9028W.WriteAO(slot, 1, 2, -3.5f));
            pac9028W.ReadAO(slot, 0, ref gain, ref aoData);
            // Comparing tuples checks gain and value together; channel 0 and channel 1 each keep
            // their own pair.
            Assert.Equal((0, 1.25f), (gain, aoData));
            pac9028W.ReadAO(slot, 1, ref gain, ref aoData);
            Assert.Equal((2, -3.5f), (gain, aoData));

            Assert.Equal(0, pac9028W.WriteAOHex(slot, 0, 1, 0x1234));
            // 0xABCD (43981) is above Int16.MaxValue, so the unchecked cast stores -21555; the
            // read-back must return that same bit pattern.
            Assert.Equal(0, pac9028W.WriteAOHex(slot, 1, 3, unchecked((Int16)0xABCD)));
            pac9028W.ReadAOHex(slot, 0, ref gain, ref hex);
            Assert.Equal((1, 0x1234), (gain, hex));
            pac9028W.ReadAOHex(slot, 1, ref gain, ref hex);
            Assert.Equal((3, unchecked((Int16)0xABCD)), (gain, hex));

            UInt16 gVal = 0;
            Int16 oVal = -1;
            // The gain and offset read for channel 1 at gain 3 are expected to be a nonzero gain
            // value and a zero offset.
            pac9028W.ReadGainOffset(slot, 1, 3, ref gVal, ref oVal);
            Assert.NotEqual(0, gVal);
            Assert.Equal(0, oVal);
        }

        [Fact]
        public void OutOfRangeChannel_FailsWriteAndLeavesReadValues()
        {
            Int32 slot = 3;
            Int16 status = pac9028W.WriteAO(slot, 99, 0, 1.0f);
            Assert.NotEqual(0, status);
            // LastOutputStatus returns the status of the most recent write on the slot; the
            // successful hex write below resets it to 0.
            Assert.Equal(status, pac9028W.LastOutputStatus(slot));
            Assert.Equal(0, pac9028W.WriteAOHex(slot, 0, 0, 0x100));
            Assert.Equal(0, pac9028W.LastOutputStatus(slot));

            Int16 gain = 7;
            Single aoData = 9.5f;
            // The ref variables are seeded with 7 and 9.5 so the test can detect that a read on an
            // invalid channel writes nothing back.
            pac9028W.ReadAO(slot, 99, ref gain, ref aoData);
            Assert.Equal((7, 9.5f), (gain, aoData));
        }
        #endregion

        #region PowerOn and Safe Value
        [Fact]
        public void PowerOnAndSafeValues_ReadBack()
        {
            Int32 slot = 4;
            Int16 powerType = 0, gain = 0, hex = 0;
            Single aoData = 0;
            Assert.Equal(0, pac9028W.SetPowerOnEnableStatus(slot, 3));
            Assert.Equal(0, pac9028W.GetPowerOnEnableStatus(slot, ref powerType));
            Assert.Equal(3, powerType);

            Assert.Equal(0, pac9028W.WritePowerOn_AO(slot, 0, 1, 2.5f));
            Assert.Equal(0, pac9028W.WritePowerOnHex_AO(slot, 2, 2, 0x2000));
            Assert.Equal(0, pac9028W.WriteSafe_AO(slot, 1, 3, -1.5f));
            Assert.Equal(0, pac9028W.WriteSafeHex_AO(slot, 3, 4, 0x0400));
            pac9028W.ReadPowerOn_AO(slot, 0, ref gain, ref aoData);
            Assert.Equal((1, 2.5f), (gain, aoData));
            pac9028W.ReadPowerOnHex_AO(slot, 2, ref gain, ref hex);
            Assert.Equal((2, 0x2000), (gain, hex));
            pac9028W.ReadSafe_AO(slot, 1, ref gain, ref aoData);
            Assert.Equal((3, -1.5f), (gain, aoData));
            pac9028W.ReadSafeHex_AO(slot, 3, ref gain, ref hex);
            Assert.Equal((4, 0x0400), (gain, hex));

            // Power-on values were written to channels 0 and 2, and the expected mask 0b101 (5)
            // has exactly bits 0 and 2 set.
            Assert.Equal(0b101, pac9028W.GetPowerOnBlock(slot));
        }
        #endregion

        #region WatchDog
        [Fact]
        public void WatchDog_ExpiresPastTimeoutUntilReset()
        {
            Int32 slot = 5, overwrite = 0;
            Int16 enStatus = 0;
            UInt32 timeout = 0;
            Assert.Equal(0, pac9028W.SetModuleWDTConfig(slot, 1, 50, 1));
            Assert.Equal(0, pac9028W.GetModuleWDTConfig(slot, ref enStatus, ref timeout, ref overwrite));
            Assert.Equal((1, 50u, 1), (enStatus, timeout, overwrite));

            // 500 ms is well past the 50 ms timeout, so the refresh comes too late and the timeout
            // flag stays set.
            Thread.Sleep(500);
            pac9028W.RefreshWDT(slot);
            Assert.Equal(1, pac9028W.IsWDTTimeout(slot));

            // A new, much longer timeout does not clear an expired flag; only ResetWDT does.
            Assert.Equal(0, pac9028W.SetModuleWDTConfig(slot, 1, 60000, 1));
            Assert.Equal(1, pac9028W.IsWDTTimeout(slot));
            pac9028W.ResetWDT(slot);
            Assert.Equal(0, pac9028W.IsWDTTimeout(slot));
        }
        #endregion

        #region Fram
        [Fact]
        public void FRAM_BytesInTwoBlocks_ReadBack()
        {
            Int32 slot = 6;
            Byte data = 0;
            // Address 10 is written in both blocks with different bytes, so each read also shows
            // the blocks do not overlap.
            Assert.Equal(0, pac9028W.FRAM_WriteByte(slot, 0, 10, 0xA5));
            Assert.Equal(0, pac9028W.FRAM_WriteByte(slot, 1, 10, 0x3C));
            Assert.Equal(0, pac9028W.FRAM_ReadByte(slot, 0, 10, ref data));
            Assert.Equal(0xA5, data);
            Assert.Equal(0, pac9028W.FRAM_ReadByte(slot, 1, 10, ref data));
            Assert.Equal(0x3C, data);
        }
        #endregion
    }
}
