using System;
using System.Windows.Forms;

namespace ES3002E
{
    /// <summary>
    /// Main window. Serial reaches its controls through m_FromShow; the timers here drive Serial's
    /// steps.
    /// </summary>
    public partial class FromShow : Form
    {
        public static FromShow m_FromShow;

        public FromShow()
        {
            InitializeComponent();
            m_FromShow = this;
            modeBox.SelectedIndex = 0;
            languageBox.SelectedIndex = 0;
        }

        // Mono never raises SerialPort.DataReceived, so the port is polled.
        private void receiveTimer_Tick(object sender, EventArgs e)
        {
            Serial.port_DataReceived();
            Serial.Serial_Process();
        }

        private void connectTimer_Tick(object sender, EventArgs e)
        {
            Serial.Serial_Connect();
        }

        private void uploadTimer_Tick(object sender, EventArgs e)
        {
            Serial.Serial_Upload();
        }

        // Serial_Process's 0x81 branch requests the following records and ends the download.
        private void downloadButton_Click(object sender, EventArgs e)
        {
            dataGridView.Rows.Clear();
            Serial.readindex = 1;
            Serial.Upload_Flag = 1;
            Serial.Send_data(Serial.CMD_Upload, 3);
        }

        // Item i is the screen of record kind i + 1.
        private void modeBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            Serial.LCDmode = modeBox.SelectedIndex + 1;
        }

        // 0 English, 1 Chinese.
        private void languageBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            Serial.Language = (byte)languageBox.SelectedIndex;
        }

        // A test still running (save state 1) cannot be saved; Serial_Process then says so.
        private void saveButton_Click(object sender, EventArgs e)
        {
            if (Serial.save == 1)
            {
                Serial.SaveFailed_Flag = 1;
            }
            else
            {
                dataGridView.Rows.Add((dataGridView.Rows.Count + 1).ToString(), modeBox.Text, textBox2.Text, textBox3.Text, textBox4.Text);
            }
        }
    }
}
