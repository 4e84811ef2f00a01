using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ES3002E.Tests
{
    /// <summary>
    /// The jobs, run through the window as Program.Main starts it, with Serial as fresh as at
    /// start and the meter stand-in answering from the files that METER_LIVE and METER_RECORDS
    /// name.
    /// </summary>
    public class FromShowTests : IDisposable
    {
        const string Connected = "Successfu lconnection！";
        const string FinishedVoltage = "2305 0 0 0x51 0xB0 0xB0 1 2 0";
        readonly FromShow form;

        public FromShowTests()
        {
            typeof(Serial).TypeInitializer.Invoke(null, null);
            Live(FinishedVoltage);
            Records("");
            form = new FromShow();
            form.Show();
        }

        public void Dispose()
        {
            form.Dispose();
        }

        static void Live(string line)
        {
            File.WriteAllText(Environment.GetEnvironmentVariable("METER_LIVE"), line);
        }

        static void Records(params string[] lines)
        {
            File.WriteAllLines(Environment.GetEnvironmentVariable("METER_RECORDS"), lines);
        }

        static void Pump(Func<bool> done)
        {
            var end = DateTime.Now.AddSeconds(20);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(5);
            }
            Assert.True(done(), "timed out");
        }

        void Connect()
        {
            Pump(() => form.serial_state.Text == Connected);
        }

        /// <summary>
        /// Clicks Download, closes the message box that ends it and returns the box's text.
        /// </summary>
        string Download()
        {
            string message = null;
            using (var closer = new System.Windows.Forms.Timer { Interval = 50, Enabled = true })
            {
                closer.Tick += (s, e) =>
                {
                    foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f != form).ToList())
                    {
                        message = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
                        box.Close();
                    }
                };
                form.downloadButton.PerformClick();
                Pump(() => message != null);
            }
            return message;
        }

        string[][] Rows()
        {
            return form.dataGridView.Rows.Cast<DataGridViewRow>()
                .Select(r => r.Cells.Cast<DataGridViewCell>().Select(c => (string)c.Value).ToArray()).ToArray();
        }

        [Fact]
        public void Start_OpensTheWindowThatSerialReaches()
        {
            Assert.True(form.Visible);
            Assert.Same(form, FromShow.m_FromShow);
        }

        [Fact]
        public void FindPorts_ListsAndSelectsTheMeter()
        {
            Pump(() => form.SerialBox.Items.Count > 0);
            Assert.Contains("/dev/ttyUSB0", form.SerialBox.Items.Cast<string>());
            Assert.Equal("/dev/ttyUSB0", form.SerialBox.Text);
        }

        [Fact]
        public void Connect_DropsAfterElevenUnansweredHandshakesAndFindsTheMeterAgain()
        {
            Connect();
            Live("");
            for (int i = 0; i < 11; i++)
                Serial.Serial_Connect();
            Assert.Equal(Connected, form.serial_state.Text);
            Serial.Serial_Connect();
            Assert.Equal("connecting...", form.serial_state.Text);
            Assert.False(form.serialPort.IsOpen);
            Live(FinishedVoltage);
            Connect();
            Assert.True(form.serialPort.IsOpen);
        }

        [Fact]
        public void LiveReading_ShowsValuesWithUnitsAndDecimals()
        {
            Live("1234 567 0x2BC 0x02 0x11 0x21 1 2 0");
            Pump(() => form.textBox2.Text != "");
            Assert.Equal(new[] { "12.34Ω", "56.7Ω", "70.0KΩ", "Test is finished" },
                new[] { form.textBox2.Text, form.textBox3.Text, form.textBox4.Text, form.label10.Text });
        }

        [Fact]
        public void Download_FillsOneRowARecordAndStartsAgainAtRecordOne()
        {
            Records("3 0x02 0x01 0x21 0 1234 567 89", "1 0x51 0xB0 0xB0 0 2205 0 0");
            Connect();
            for (int run = 0; run < 2; run++)
            {
                Assert.Equal("Data fetching done!", Download());
                Assert.Equal(new[]
                {
                    new[] { "1", "Ac ground resistance", "12.34Ω", "56.7Ω", "8.9KΩ" },
                    new[] { "2", "Alternating voltage", "220.5V", "---", "---" },
                }, Rows());
            }
        }

        [Fact]
        public void Download_FromAnEmptyMeterSaysSoAndAddsNoRow()
        {
            Connect();
            Assert.Equal("No data stored on the device!", Download());
            Assert.Empty(Rows());
        }

        [Fact]
        public void ScreenMode_ShowsTheValuesOnceTheMetersModeIsSelected()
        {
            Live("987 45 1200 0x01 0x11 0x22 3 2 0");
            Pump(() => form.label10.Text == "The interface does not match, please select");
            Assert.Equal("", form.textBox2.Text);
            form.modeBox.SelectedItem = "Ac ground resistance";
            Pump(() => form.textBox2.Text != "");
            Assert.Equal(new[] { "98.7Ω", "4.5Ω", "12.00KΩ", "Test is finished" },
                new[] { form.textBox2.Text, form.textBox3.Text, form.textBox4.Text, form.label10.Text });
        }

        [Fact]
        public void Language_ChineseShowsTheStateAndTheDownloadInChinese()
        {
            Records("3 0x02 0x01 0x21 0 1234 567 89");
            form.languageBox.SelectedItem = "中文";
            Pump(() => form.serial_state.Text == "连接成功！");
            Assert.Equal("获取数据完毕！", Download());
            Assert.Equal(new[] { new[] { "1", "交流接地电阻", "12.34Ω", "56.7Ω", "8.9KΩ" } }, Rows());
        }

        [Fact]
        public void Save_FailsDuringATestAndAddsTheFinishedReading()
        {
            Live("2305 0 0 0x51 0xB0 0xB0 1 1 0");
            Pump(() => form.label10.Text == "under test...");
            form.saveButton.PerformClick();
            Pump(() => form.label10.Text == "Failed to save during testing");
            Assert.Empty(Rows());
            Live(FinishedVoltage);
            Pump(() => form.label10.Text == "Test is finished");
            form.saveButton.PerformClick();
            form.saveButton.PerformClick();
            Assert.Equal(new[]
            {
                new[] { "1", "Alternating voltage", "230.5V", "---", "---" },
                new[] { "2", "Alternating voltage", "230.5V", "---", "---" },
            }, Rows());
        }
    }
}
