using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ES3002E.Tests
{
    /// <summary>
    /// The rules that the live view and the download rest on: batches are handed to
    /// Serial_Process as port_DataReceived hands them on.
    /// </summary>
    public class SerialProcessTests : IDisposable
    {
        readonly FromShow form;

        public SerialProcessTests()
        {
            typeof(Serial).TypeInitializer.Invoke(null, null);
            form = new FromShow();
        }

        public void Dispose()
        {
            form.Dispose();
        }

        static byte[] Frame(params byte[] payload)
        {
            return new byte[] { 0xFF, 0xAA, (byte)(payload.Length + 2) }.Concat(payload).Concat(new byte[] { 0x00, 0x15 }).ToArray();
        }

        /// <summary>A handshake reply with the values 1234, 567 and 700.</summary>
        static byte[] Reading(byte unit1, byte unit2, byte unit3, byte mode, byte save)
        {
            return Frame(0x80, 0x00, 0x04, 0xD2, 0x02, 0x37, 0x02, 0xBC, unit1, unit2, unit3, mode, save, 0);
        }

        /// <summary>A record reply with the values 1234, 567 and 700.</summary>
        static byte[] Record(int number, byte kind, byte unit1, byte unit2, byte unit3)
        {
            return Frame(0x81, 0x01, (byte)(number >> 8), (byte)number, kind, unit1, unit2, unit3, 0, 0x04, 0xD2, 0x02, 0x37, 0x02, 0xBC);
        }

        static void Receive(byte[] batch)
        {
            batch.CopyTo(Serial.RxData, 0);
            Serial.RxSaveNumber = batch.Length;
            Serial.Serial_Flag = 1;
            Serial.Serial_Process();
        }

        string[] Shown()
        {
            return new[] { form.textBox2.Text, form.textBox3.Text, form.textBox4.Text, form.label10.Text };
        }

        string[] Row(int index)
        {
            return form.dataGridView.Rows[index].Cells.Cast<DataGridViewCell>().Select(c => (string)c.Value).ToArray();
        }

        [Fact]
        public void LiveReading_ShowsOverloadAsOLAndAbsentValuesAsDashes()
        {
            Receive(Reading(0xA1, 0x11, 0x21, 1, 2));
            Assert.Equal(new[] { "0L", "0L", "0L", "Test is finished" }, Shown());
            Receive(Reading(0xA1, 0xB1, 0xB1, 1, 2));
            Assert.Equal(new[] { "0L", "---", "---", "Test is finished" }, Shown());
            Receive(Reading(0x01, 0xA1, 0x21, 1, 2));
            Assert.Equal(new[] { "123.4Ω", "0L", "70.0KΩ", "Test is finished" }, Shown());
            Receive(Reading(0x03, 0xB1, 0xB1, 1, 2));
            Assert.Equal(new[] { "1.234Ω", "---", "---", "Test is finished" }, Shown());
        }

        [Fact]
        public void LiveReading_StateFollowsSaveAndModeAndAMismatchLeavesTheValues()
        {
            Receive(Reading(0x01, 0x11, 0x21, 1, 1));
            Assert.Equal(new[] { "", "", "", "under test..." }, Shown());
            Receive(Reading(0x01, 0x11, 0x21, 1, 0));
            Assert.Equal(new[] { "", "", "", "" }, Shown());
            Serial.LCDmode = 6;
            Receive(Reading(0x01, 0x11, 0x21, 6, 2));
            Assert.Equal(new[] { "123.4Ω", "56.7Ω", "70.0KΩ", "" }, Shown());
            Receive(Reading(0x02, 0x11, 0x21, 3, 2));
            Assert.Equal(new[] { "123.4Ω", "56.7Ω", "70.0KΩ", "The interface does not match, please select" }, Shown());
        }

        [Fact]
        public void Frame_WithABadTrailerIsDropped()
        {
            var reply = Reading(0x01, 0x11, 0x21, 1, 2);
            reply[reply.Length - 1] = 0x16;
            Receive(reply);
            Assert.Equal(new[] { "", "", "", "" }, Shown());
            Assert.Equal(0, Serial.Connect_Flag);
        }

        [Fact]
        public void Frame_AfterAStrayByteIsRead()
        {
            Receive(new byte[] { 0x00 }.Concat(Reading(0x01, 0x11, 0x21, 1, 2)).ToArray());
            Assert.Equal(new[] { "123.4Ω", "56.7Ω", "70.0KΩ", "Test is finished" }, Shown());
        }

        [Fact]
        public void Download_ShowsRecordsByKindAndOverload()
        {
            Serial.Upload_Flag = 1;
            Receive(Record(1, 2, 0xA1, 0x11, 0x21));
            Receive(Record(2, 5, 0x31, 0xA1, 0x21));
            Receive(Record(3, 3, 0xA2, 0xB1, 0xB1));
            Receive(Record(4, 6, 0x72, 0xB1, 0xB1));
            Receive(Record(5, 9, 0x01, 0x11, 0x21));
            Assert.Equal(new[] { "1", "Three/four line selection method", "0L", "0L", "0L" }, Row(0));
            Assert.Equal(new[] { "2", "Earth resistivity", "123.4Ωm", "0L", "70.0KΩ" }, Row(1));
            Assert.Equal(new[] { "3", "Ac ground resistance", "0L", "---", "---" }, Row(2));
            Assert.Equal(new[] { "4", "Alternating current", "12.34mA", "---", "---" }, Row(3));
            Assert.Equal(new string[] { "5", null, null, null, null }, Row(4));
        }

        [Fact]
        public void Download_AddsRecordsPastTheFiveHundredth()
        {
            Serial.Upload_Flag = 1;
            for (int number = 1; number <= 501; number++)
                Receive(Record(number, 1, 0x51, 0xB0, 0xB0));
            Assert.Equal(new[] { "501", "Alternating voltage", "123.4V", "---", "---" }, Row(500));
        }

        [Fact]
        public void Download_TakesOnlyTheRequestedRecordWhileItRuns()
        {
            Receive(Record(1, 1, 0x51, 0xB0, 0xB0));
            Assert.Equal(0, form.dataGridView.Rows.Count);
            Serial.Upload_Flag = 1;
            Receive(Record(1, 1, 0x51, 0xB0, 0xB0));
            Receive(Record(1, 1, 0x51, 0xB0, 0xB0));
            Receive(Record(3, 1, 0x51, 0xB0, 0xB0));
            Assert.Equal(1, form.dataGridView.Rows.Count);
            Assert.Equal(new byte[] { 0x81, 0x00, 0x02 }, Serial.CMD_Upload);
        }
    }
}
