/*
 * Talks to a measuring device over a serial port using a framed protocol, and shows its replies on
 * the form reached through FromShow.m_FromShow. port_DataReceived copies waiting bytes into the
 * shared RxData buffer and sets Serial_Flag. Serial_Process then scans that buffer for frames that
 * start with FF AA, acts on the command byte (0x80 for a live handshake reply, 0x81 for a stored
 * record), updates text boxes, labels and the grid, and finally empties the buffer and clears the
 * flag. Serial_Connect moves through handshake retries and port switching on each call, and
 * Serial_Upload resends the current record request. Each accepted record also sends the request
 * for the next one, so a download runs on by itself until the device reports no more records.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace ES3002E
{
    /// <summary>
    /// Has only static members, so all protocol state is shared by every caller; the serial port
    /// and all controls belong to the single form instance FromShow.m_FromShow.
    /// </summary>
    class Serial
    {
        /// <summary>
        /// Downloaded records, one row per record at row readindex - 1; every 16-bit record number fits.
        /// Columns 0 to 4 keep the raw kind and unit bytes; columns 5 to 7 keep the three 16-bit
        /// values.
        /// </summary>
        public static int[,] readdata = new int[65536, 14];
        /// <summary>
        /// Only row 0 is used here: Serial_Process stores the last handshake reply in it, with
        /// columns 0 to 2 holding the three 16-bit readings, 3 to 5 the point/unit bytes, 6 the
        /// mode and 7 the save status.
        /// </summary>
        public static int[,] data = new int[500, 14];
        /// <summary>
        /// One-based number of the record being requested; its data goes to row readindex - 1 of
        /// readdata and into grid column 0. After each accepted record it is incremented and copied
        /// big-endian into CMD_Upload bytes 1 and 2, and a value of 1 at the end of a download
        /// selects the "no data" message.
        /// </summary>
        public static int readindex = 1;
        /// <summary>
        /// Hand-off between receiving and processing: 0 lets port_DataReceived fill RxData, 1 means
        /// the buffer waits for Serial_Process, which sets it back to 0. While it is 1, new bytes
        /// stay in the port's own buffer.
        /// </summary>
        public static byte Serial_Flag = 0;
        /// <summary>
        /// Receive buffer; port_DataReceived writes at most indices 0 to 254, and Serial_Process
        /// clears all 256 bytes after each pass.
        /// </summary>
        public static byte[] RxData = new byte[256];
        /// <summary>
        /// Counts handshake requests sent since the last reply; once it goes past 10,
        /// Serial_Connect stops waiting.
        /// </summary>
        public static byte WS_NumFlag = 0;
        /// <summary>
        /// 1 while stored records are downloaded. It suspends the handshake logic in Serial_Connect
        /// and enables 0x81 replies in Serial_Process, which sets it back to 0 when the device
        /// answers with a status other than 0x01.
        /// </summary>
        public static byte Upload_Flag = 0;
        /// <summary>
        /// 2 means a handshake reply arrived since the last Serial_Connect call, 1 means a reply is
        /// awaited, and 0 means the retries ran out.
        /// </summary>
        public static byte HandShake_Flag = 0;
        /// <summary>
        /// Set to 1 by a handshake reply. While it is 0, every Serial_Connect call closes the port
        /// and tries the next listed port.
        /// </summary>
        public static byte Connect_Flag = 0;
        /// <summary>
        /// Index into SerialBox.Items of the next port to try; it goes back to 0 and the list is
        /// rebuilt after the last entry.
        /// </summary>
        public static byte Connect_num = 0;
        /// <summary>
        /// Number of valid bytes in RxData, and the next write position.
        /// </summary>
        public static int RxSaveNumber = 0;
        /// <summary>
        /// Mode this program displays; handshake replies carrying another mode show an interface
        /// mismatch message instead of readings.
        /// </summary>
        public static int LCDmode = 1;
        /// <summary>
        /// Save/test status from the last handshake: 2 shows the finished readings, 1 shows a
        /// testing message, and any other value clears the status label.
        /// </summary>
        public static int save = 0;
        public static int mode = 0;
        /// <summary>
        /// When 1 while save is 1, the label reports that saving failed during testing; save values
        /// other than 1 reset it to 0.
        /// </summary>
        public static int SaveFailed_Flag = 0;
        /// <summary>
        /// 3 means no device type learned yet. The first handshake reply after a reset to 3 stores
        /// frame byte i+16 here, and later replies leave it alone until Serial_Connect resets it.
        /// </summary>
        public static byte type = 3;

        /// <summary>
        /// 1 selects the Chinese texts; any other value selects English.
        /// </summary>
        public static byte Language = 0;
        /// <summary>
        /// Handshake payload: command 0x80 followed by 0xF0; Send_data wraps it into a 7-byte frame
        /// FF AA 04 80 F0 00 15.
        /// </summary>
        public static byte[] CMD_HandShake = { 0x80, 0xF0 };
        /// <summary>
        /// Upload payload: command 0x81 followed by the requested record number, high byte then low
        /// byte, starting at record 1.
        /// </summary>
        public static byte[] CMD_Upload = { 0x81, 0x00, 0x01 };
        /// <summary>
        /// Indexed by the high nibble of a point/unit byte. Unit codes 10 (shown as "0L") and 11
        /// (shown as "---" when both secondary values carry it) are handled before this table is
        /// used.
        /// </summary>
        public static string[] Show_Unit = {"Ω","Ω","KΩ","Ωm","KΩm","V","m","mA","A" };
        /// <summary>
        /// Point gives the power of ten to divide by and Pointstr the matching format, both indexed
        /// by the low nibble. For example, raw 12345 with byte 0x22 gives 12345 / 100 = 123.45,
        /// formatted "F2" and followed by Show_Unit[2], so it reads "123.45KΩ".
        /// </summary>
        public static byte[] Point = { 0, 1, 2,3 };
        public static string[] Pointstr =  {"F0", "F1", "F2" ,"F3"};
        /// <summary>
        /// Copies the bytes the port reports as waiting into RxData, but only while the previous
        /// batch has been processed. If reading throws, the flag stays 0, and the bytes already
        /// copied are kept and added to on the next call.
        /// </summary>
        public static void port_DataReceived()
        {
            if (Serial_Flag == 0)
            {
                try
                {
                    // Snapshot of the waiting count; bytes that arrive during the loop wait for
                    // the next call.
                    int n = FromShow.m_FromShow.serialPort.BytesToRead;
                    while (n-- != 0)
                    {
                        // Stops storing at 255 bytes; the remaining counted bytes are not read and
                        // stay in the port.
                        if (RxSaveNumber < 255)
                        {
                            RxData[RxSaveNumber++] = (byte)(FromShow.m_FromShow.serialPort.ReadByte());
                        }
                    }
                    // Set even when no byte was read, so Serial_Process then simply resets the
                    // empty buffer.
                    Serial_Flag = 1;
                }
                catch (Exception ex) { }
            }
        }
        /// <summary>
        /// Builds the port list by trying to open and close every port name the system reports, and
        /// adds only those that open to SerialBox.Items. It does not clear the list itself;
        /// Serial_Connect clears it before calling.
        /// </summary>
        public static void CheckPort()
        {
            bool IsComOpen = false;
            string[] ports = System.IO.Ports.SerialPort.GetPortNames();         //获取所有端口
            if (ports == null)
                IsComOpen = false;
            else
            {
                foreach (var p in ports)                                  //列出计算机中所有可用的串口
                {
                    bool state;
                    try
                    {
                        // A port that is in use elsewhere, or missing, throws on Open and is left
                        // out.
                        System.IO.Ports.SerialPort sp = new System.IO.Ports.SerialPort(p);
                        sp.Open();                           //逐个尝试打开，如果能够正常打开，则此串口可以正常使用。否则跳过
                        sp.Close();
                        state = true;
                    }
                    catch (Exception e)
                    {
                        state = false;
                    }
                    if (state == true)
                    {
                        FromShow.m_FromShow.SerialBox.Items.Add(p);        //正常打开后列出（去掉了不能正常使用的端口）			
                        IsComOpen = true;
                    }
                }
            }
            // Selecting index 0 is only done when at least one port was added, because setting
            // SelectedIndex 0 on an empty ComboBox throws.
            if (IsComOpen)
            {
                FromShow.m_FromShow.SerialBox.SelectedIndex = 0;       //默认显示一个端口
            }
            
        }
        /// <summary>
        /// Parses every frame in the buffered bytes. A frame is FF AA, a length byte L that counts
        /// the bytes after the command start up to and including the 2-byte trailer, then the
        /// command, its data and the trailer, so L + 3 bytes in all. The handshake request FF AA 04
        /// 80 F0 00 15, for example, has L = 4 and is 7 bytes long.
        /// </summary>
        public static void Serial_Process()
        {
            if (Serial_Flag == 1)
            { 
                int i = 0;
                int point1 = 0;
                int point2 = 0;

                int unit1 = 0;
                int unit2 = 0;
                int point3 = 0;
                int unit3 = 0;
                // Nothing is parsed unless more than 5 bytes were buffered; smaller batches are
                // dropped by the reset after the loop.
                while (i < RxSaveNumber&& RxSaveNumber > 5)
                {
                    // Scans byte by byte for the FF AA start marker; bytes before a frame are
                    // skipped one at a time.
                    if ((RxData[i] == 0xFF) && (RxData[i+1] == 0xAA))
                    {
                        int trailer = 21;
                        // The frame is accepted only if its last two bytes, found through its
                        // length byte, read 21, high byte first. Send_data appends the same fixed
                        // trailer.
                        if( trailer == (RxData[i + 3 + RxData[i+2] -2] << 8 | RxData[i + 3 + RxData[i + 2] - 1 ]) ) 
                        {
                            // Handshake reply layout: i+5 to i+10 hold three big-endian 16-bit
                            // readings, i+11 to i+13 their point/unit bytes, i+14 the mode, i+15
                            // the save status and i+16 the device type; byte i+4 is not read.
                            if( RxData[i+3] == 0x80 )
                            {
                                // The 2 tells the next Serial_Connect call to reset the retry
                                // count, and Connect_Flag 1 stops it from switching ports.
                                HandShake_Flag = 2;
                                Connect_Flag = 1;
                                if(Language == 1) FromShow.m_FromShow.serial_state.Text = "连接成功！";
                                else FromShow.m_FromShow.serial_state.Text = "Successfu lconnection！";
                                // Big-endian join, e.g. bytes 0x30 0x39 give 12345.
                                data[0, 0] = RxData[i + 5] << 8;
                                data[0, 0] += RxData[i + 6];
                                data[0, 1] = RxData[i + 7] << 8;
                                data[0, 1] += RxData[i + 8];
                                data[0, 2] = RxData[i + 9] << 8;
                                data[0, 2] += RxData[i + 10];
                                data[0, 3] = RxData[i + 11];
                                // Each point/unit byte is split into a low nibble for the decimal
                                // places and a high nibble for the unit code.
                                point1 = data[0, 3] & 0xf;
                                unit1 = (data[0, 3] & 0xf0) >> 4;
                                data[0, 4] = RxData[i + 12];
                                point2 = data[0, 4] & 0xf;
                                unit2 = (data[0, 4] & 0xf0) >> 4;
                                data[0, 5] = RxData[i + 13];
                                point3 = data[0, 5] & 0xf;
                                unit3 = (data[0, 5] & 0xf0) >> 4;
                                data[0, 6] = RxData[i + 14];
                                mode = data[0, 6];
                                data[0, 7] = RxData[i + 15];
                                save = data[0, 7];
                                // Stores the type only while it is still the unset value 3, so it
                                // is taken from the first reply after each connect attempt.
                                if(type >= 3)
                                type = RxData[i + 16];
                                // Readings and status are shown only when the device is in the
                                // mode this program displays.
                                if (mode == LCDmode)
                                {
                                // Save status 2 means a finished result, so the three readings are
                                // formatted into textBox2 to textBox4.
                                if (save == 2)
                                    {
                                        SaveFailed_Flag = 0;
                                        // Unit code 10 on the main reading marks it over range: it
                                        // shows "0L", and the secondary values then show "0L" too
                                        // unless both carry code 11.
                                        if (unit1 != 10)
                                        {
                                            FromShow.m_FromShow.textBox2.Text = ((float)data[0, 0] / Math.Pow(10, Point[point1])).ToString(Pointstr[point1]) + Show_Unit[unit1];

                                            // Unit code 11 on both secondary readings means the
                                            // measurement has none, so dashes are shown instead of
                                            // numbers.
                                            if (unit2 == 11 && unit3 == 11)
                                            {
                                                FromShow.m_FromShow.textBox3.Text = "---";
                                                FromShow.m_FromShow.textBox4.Text = "---";
                                            }
                                            else
                                            {
                                                if (unit2 == 10)
                                                    FromShow.m_FromShow.textBox3.Text = "0L";
                                                else
                                                    FromShow.m_FromShow.textBox3.Text = ((float)data[0, 1] / Math.Pow(10, Point[point2])).ToString(Pointstr[point2]) + Show_Unit[unit2];
                                                if (unit3 == 10)
                                                    FromShow.m_FromShow.textBox4.Text = "0L";
                                                else
                                                    FromShow.m_FromShow.textBox4.Text = ((float)data[0, 2] / Math.Pow(10, Point[point3])).ToString(Pointstr[point3]) + Show_Unit[unit3];
                                            }
                                        }
                                        else
                                        {
                                            FromShow.m_FromShow.textBox2.Text = "0L";
                                            if (unit2 == 11 && unit3 == 11)
                                            {
                                                FromShow.m_FromShow.textBox3.Text = "---";
                                                FromShow.m_FromShow.textBox4.Text = "---";
                                            }
                                            else
                                            {
                                                FromShow.m_FromShow.textBox3.Text = "0L";
                                                FromShow.m_FromShow.textBox4.Text = "0L";
                                            }
                                        }
                                        // The finished message is shown only for modes below 6;
                                        // higher modes clear the label.
                                        if (mode <6)
                                        {
                                            if (Language == 1)
                                            FromShow.m_FromShow.label10.Text = "测试完成";
                                        else
                                            FromShow.m_FromShow.label10.Text = "Test is finished";
                                        }
                                        else
                                        FromShow.m_FromShow.label10.Text = "";
                                }
                                else if (save == 1)
                                {
                                    // Save status 1 means a test is running; SaveFailed_Flag
                                    // chooses between the failed-save and the under-test message.
                                    if (SaveFailed_Flag == 1)
                                    {
                                        if (Language == 1)
                                        FromShow.m_FromShow.label10.Text = "测试中,无法保存";
                                    else
                                        FromShow.m_FromShow.label10.Text = "Failed to save during testing";
                                    }
                                    else
                                    {
                                        if (Language == 1)
                                        FromShow.m_FromShow.label10.Text = "正在测试。。。";
                                    else
                                        FromShow.m_FromShow.label10.Text = "under test...";
                                    }
                                }
                                else
                                {
                                    // Any other save status clears the message and the failed-save
                                    // state.
                                    FromShow.m_FromShow.label10.Text = "";
                                    SaveFailed_Flag = 0;
                                }
                                }
                                else if (mode != LCDmode && mode >= 0)
                                {
                                    // Because mode is copied from a byte it is never negative, so
                                    // every reply in another mode reaches this message.
                                    if (Language == 1)
                                    FromShow.m_FromShow.label10.Text = "界面不匹配，请选择";
                                else
                                    FromShow.m_FromShow.label10.Text = "The interface does not match, please select";
                                }

                            }
                            else if( RxData[i+3] == 0x81 && Upload_Flag == 1)
                            {
                                // Status 0x01 means the requested record exists; any other status
                                // ends the download in the else branch below.
                                if(RxData[i+4] == 0x01)
                                {
                                                      
                                    // Only a reply for the record number last requested is stored.
                                    // Any other reply is skipped without sending a new request, so
                                    // the download continues only when Serial_Upload resends
                                    // CMD_Upload.
                                    if((CMD_Upload[1] == RxData[i+5]) &&(CMD_Upload[2] == RxData[i+6]))
                                    {
                                        // Record layout: i+7 is the measurement kind, i+8 to i+10
                                        // are the point/unit bytes, i+11 is another raw byte, and
                                        // i+12 to i+17 hold three big-endian 16-bit values.
                                        readdata[readindex - 1, 0] = RxData[i+7];
                                        readdata[readindex - 1, 1] = RxData[i+8];
                                        readdata[readindex - 1, 2] = RxData[i+9];
                                        readdata[readindex - 1, 3] = RxData[i+10];
                                        readdata[readindex - 1, 4] = RxData[i+11];
                                        readdata[readindex - 1, 5] = RxData[i + 12] << 8;
                                        readdata[readindex - 1, 5] += RxData[i + 13];
                                        readdata[readindex - 1, 6] = RxData[i + 14] << 8;
                                        readdata[readindex - 1, 6] += RxData[i + 15];
                                        readdata[readindex - 1, 7] = RxData[i + 16] << 8;
                                        readdata[readindex - 1, 7] += RxData[i + 17];
                                        // Each record gets a new grid row: column 0 holds the
                                        // record number, 1 the kind name, and 2 to 4 the formatted
                                        // values.
                                        int rowIndex= FromShow.m_FromShow.dataGridView.Rows.Add();
                                        FromShow.m_FromShow.dataGridView.Rows[rowIndex].Cells[0].Value = readindex.ToString();
                                        // Kinds 1, 4, 6, 7 and 8 carry one value and dash columns
                                        // 3 and 4. Kinds 2, 3 and 5 carry three values, and kind 3
                                        // also uses the dash rule for unit code 11. A kind outside
                                        // 1 to 8 leaves columns 1 to 4 empty.
                                        if(readdata[readindex - 1, 0] == 1)
                                        {
                                            point1 = RxData[i+8] & 0xf;
                                            unit1 = (RxData[i+8] &0xf0) >> 4;
                                            if (Language == 1)
                                            FromShow.m_FromShow.dataGridView.Rows[rowIndex].Cells[1].Value = "交流电压";
                                        else
                                            FromShow.m_FromShow.dataGridView.Rows[rowIndex].Cells[1].Value = "Alternating voltage";
                                        // Writes the decoded point and unit nibbles of kind-1
                                        // records to the console output.
                                        Console.WriteLine(point1);
                                            Console.WriteLine(unit1);
                                            if (unit1 != 10)
                                            {
                                                FromShow.m_FromShow.dataGridView.Rows[rowIndex].Cells[2].Value = ((float)readdata[readindex - 1, 5] / Math.Pow(10, Point[point1])).ToString(Pointstr[point1]) + Show_Unit[unit1];

                                            }
                                            else
                                                FromShow.m_FromShow.dataGridView.Rows[rowIndex].Cells[2].Value = "0L";
                                        FromShow.m_FromShow.dataGridView.Rows[rowIndex].Cells[3].Value = "---";
                                        FromShow.m_FromShow.dataGridView.Rows[rowIndex].Cells[4].Value = "---";

                                    }
                                    else if(readdata[readindex - 1, 0] == 2)
                                    {
                                            // For kind 2, an over-range main value (unit code 10)
                                            // also turns both secondary columns into "0L".
                                            point1 = RxData[i + 8] & 0xf;
                                            unit1 = (RxData[i + 8] & 0xf0) >> 4;
                                            point2 = RxData[i + 9] & 0xf;
                                            unit2 = (RxData[i + 9] & 0xf0) >> 4;
                                            point3 = RxData[i + 10] & 0xf;
                                            unit3 = (RxData[i + 10] & 0xf0) >> 4;
                                            if (Language == 1)
                                            FromShow.m_FromShow.dataGridView.Rows[rowIndex].Cells[1].Value = "三/四线选择法";
                                        else
                                            FromShow.m_FromShow.dataGridView.Rows[rowIndex].Cells[1].Value = "Three/four line selection method";

                                        if (unit1 != 10)
                                            {
                                                FromShow.m_FromShow.dataGridView.Rows[rowIndex].Cells[2].Value = ((float)readdata[readindex - 1, 5] / Math.Pow(10, Point[point1])).ToString(Pointstr[point1]) + Show_Unit[unit1];

                                                if (unit2 == 10)
                                                    FromShow.m_FromShow.dataGridView.Rows[rowIndex].Cells[3].Value = "0L";
                                                else
                                                    FromShow.m_FromShow.dataGridView.Rows[rowIndex].Cells[3].Value = ((float)readdata[readindex - 1, 6]/ Math.Pow(10, Point[point2])).ToString(Pointstr[point2]) + Show_Unit[unit2];
                                                if (unit3 == 10)
                                                    FromShow.m_FromShow.dataGridView.Rows[rowIndex].Cells[4].Value = "0L";
                                                else
                                                    FromShow.m_FromShow.dataGridView.Rows[rowIndex].Cells[4].Value = ((float)readdata[readindex - 1, 7] / Math.Pow(10, Point[point3])).ToString(Pointstr[point3]) + Show_Unit[unit3];
                                            }
                                            else
                                            {
                                                FromShow.m_FromShow.dataGridView.Rows[rowIndex].Cells[2].Value = "0L";
                                                FromShow.m_FromShow.dataGridView.Rows[rowIndex].Cells[3].Value = "0L";
                                                FromShow.m_FromShow.dataGridView.Rows[rowIndex].Cells[4].Value = "0L";
                                            }

                                    }
                                    else if (readdata[readindex - 1, 0] == 3)
                                    {
                                            point1 = RxData[i + 8] & 0xf;
                                            unit1 = (RxData[i + 8] & 0xf0) >> 4;
                                            point2 = RxData[i + 9] & 0xf;
                                            unit2 = (RxData[i + 9] & 0xf0) >> 4;
                                            point3 = RxData[i + 10] & 0xf;
                                            unit3 = (RxData[i + 10] & 0xf0) >> 4;
                                            if (Language == 1)
                                            FromShow.m_FromShow.dataGridView.Rows[rowIndex].Cells[1].Value = "交流接地电阻";
                                        else
                                            FromShow.m_FromShow.dataGridView.Rows[rowIndex].Cells[1].Value = "Ac ground resistance";
                                        if (unit1 != 10)
                                        {
                                            FromShow.m_FromShow.dataGridView.Rows[rowIndex].Cells[2].Value = ((float)readdata[readindex - 1, 5] / Math.Pow(10, Point[point1])).ToString(Pointstr[point1]) + Show_Unit[unit1];
                                            // Kind 3 follows the same display rules as the live
                                            // handshake readings, including dashes when both
                                            // secondary unit codes are 11.
                                            if (unit2 == 11 && unit3 == 11)
                                            {
                                                FromShow.m_FromShow.dataGridView.Rows[rowIndex].Cells[3].Value = "---";
                                                FromShow.m_FromShow.dataGridView.Rows[rowIndex].Cells[4].Value = "---";
                                            }
                                            else
                                            {
                                                if (unit2 == 10)
                                                    FromShow.m_FromShow.dataGridView.Rows[rowIndex].Cells[3].Value = "0L";
                                                else
                                                    FromShow.m_FromShow.dataGridView.Rows[rowIndex].Cells[3].Value = ((float)readdata[readindex - 1, 6] / Math.Pow(10, Point[point2])).ToString(Pointstr[point2]) + Show_Unit[unit2];
                                                if (unit3 == 10)
                                                    FromShow.m_FromShow.dataGridView.Rows[rowIndex].Cells[4].Value = "0L";
                                                else
                                                    FromShow.m_FromShow.dataGridView.Rows[rowIndex].Cells[4].Value = ((float)readdata[readindex - 1, 7] / Math.Pow(10, Point[point3])).ToString(Pointstr[point3]) + Show_Unit[unit3];
                                            }

                                        }
                                        else
                                        {
                                            FromShow.m_FromShow.dataGridView.Rows[rowIndex].Cells[2].Value = "0L";
                                            if (unit2 == 11 && unit3 == 11)
                                            {
                                                FromShow.m_FromShow.dataGridView.Rows[rowIndex].Cells[3].Value = "---";
                                                FromShow.m_FromShow.dataGridView.Rows[rowIndex].Cells[4].Value = "---";
                                            }
                                            else
                                            {
                                                FromShow.m_FromShow.dataGridView.Rows[rowIndex].Cells[3].Value = "0L";
                                                FromShow.m_FromShow.dataGridView.Rows[rowIndex].Cells[4].Value = "0L";
                                            }
                                        }
                                    }
                                    else if (readdata[readindex - 1, 0] == 4)
                                    {
                                            point1 = RxData[i + 8] & 0xf;
                                            unit1 = (RxData[i + 8] & 0xf0) >> 4;
                                            point2 = RxData[i + 9] & 0xf;
                                            unit2 = (RxData[i + 9] & 0xf0) >> 4;
                                            point3 = RxData[i + 10] & 0xf;
                                            unit3 = (RxData[i + 10] & 0xf0) >> 4;
                                            if (Language == 1)
                                            FromShow.m_FromShow.dataGridView.Rows[rowIndex].Cells[1].Value = "直流电阻";
                                        else
                                            FromShow.m_FromShow.dataGridView.Rows[rowIndex].Cells[1].Value = "Direct current resistance";
                                        // Kind 4 reads three point/unit bytes but shows only the
                                        // first value.
                                        if (unit1 != 10)
                                            {
                                                FromShow.m_FromShow.dataGridView.Rows[rowIndex].Cells[2].Value = ((float)readdata[readindex - 1, 5] / Math.Pow(10, Point[point1])).ToString(Pointstr[point1]) + Show_Unit[unit1];
                                                 
                                            }
                                            else
                                            {
                                                FromShow.m_FromShow.dataGridView.Rows[rowIndex].Cells[2].Value = "0L";

                                            }
                                        FromShow.m_FromShow.dataGridView.Rows[rowIndex].Cells[3].Value = "---";
                                        FromShow.m_FromShow.dataGridView.Rows[rowIndex].Cells[4].Value = "---";
                                    }
                                    else if (readdata[readindex - 1, 0] == 5)
                                    {
                                            point1 = RxData[i + 8] & 0xf;
                                            unit1 = (RxData[i + 8] & 0xf0) >> 4;
                                            point2 = RxData[i + 9] & 0xf;
                                            unit2 = (RxData[i + 9] & 0xf0) >> 4;
                                            point3 = RxData[i + 10] & 0xf;
                                            unit3 = (RxData[i + 10] & 0xf0) >> 4;
                                            if (Language == 1)
                                            FromShow.m_FromShow.dataGridView.Rows[rowIndex].Cells[1].Value = "土壤电阻率";
                                        else
                                            FromShow.m_FromShow.dataGridView.Rows[rowIndex].Cells[1].Value = "Earth resistivity";
                                        // Kind 5 has the same three-value rules as kind 2.
                                        if (unit1 != 10)
                                            {
                                                FromShow.m_FromShow.dataGridView.Rows[rowIndex].Cells[2].Value = ((float)readdata[readindex - 1, 5] / Math.Pow(10, Point[point1])).ToString(Pointstr[point1]) + Show_Unit[unit1];
                                                if (unit2 == 10)
                                                    FromShow.m_FromShow.dataGridView.Rows[rowIndex].Cells[3].Value = "0L";
                                                else
                                                    FromShow.m_FromShow.dataGridView.Rows[rowIndex].Cells[3].Value = ((float)readdata[readindex - 1, 6] / Math.Pow(10, Point[point2])).ToString(Pointstr[point2]) + Show_Unit[unit2];
                                                if (unit3 == 10)
                                                    FromShow.m_FromShow.dataGridView.Rows[rowIndex].Cells[4].Value = "0L";
                                                else
                                                    FromShow.m_FromShow.dataGridView.Rows[rowIndex].Cells[4].Value = ((float)readdata[readindex - 1, 7] / Math.Pow(10, Point[point3])).ToString(Pointstr[point3]) + Show_Unit[unit3];
                                            }
                                            else
                                            {
                                                FromShow.m_FromShow.dataGridView.Rows[rowIndex].Cells[2].Value = "0L";
                                                FromShow.m_FromShow.dataGridView.Rows[rowIndex].Cells[3].Value = "0L";
                                                FromShow.m_FromShow.dataGridView.Rows[rowIndex].Cells[4].Value = "0L";
                                            }
                                        }
                                    else if (readdata[readindex - 1, 0] == 6)
                                    {
                                            point1 = RxData[i + 8] & 0xf;
                                            unit1 = (RxData[i + 8] & 0xf0) >> 4;
                                            if (Language == 1)
                                            FromShow.m_FromShow.dataGridView.Rows[rowIndex].Cells[1].Value = "交流电流";
                                        else
                                            FromShow.m_FromShow.dataGridView.Rows[rowIndex].Cells[1].Value = "Alternating current";
                                        if (unit1 != 10)
                                            {
                                                FromShow.m_FromShow.dataGridView.Rows[rowIndex].Cells[2].Value = ((float)readdata[readindex - 1, 5] / Math.Pow(10, Point[point1])).ToString(Pointstr[point1]) + Show_Unit[unit1];

                                            }
                                            else
                                                FromShow.m_FromShow.dataGridView.Rows[rowIndex].Cells[2].Value = "0L";
                                        FromShow.m_FromShow.dataGridView.Rows[rowIndex].Cells[3].Value = "---";
                                        FromShow.m_FromShow.dataGridView.Rows[rowIndex].Cells[4].Value = "---";
                                    }
                                    else if (readdata[readindex - 1, 0] == 7)
                                    {
                                            point1 = RxData[i + 8] & 0xf;
                                            unit1 = (RxData[i + 8] & 0xf0) >> 4;
                                            if (Language == 1)
                                            FromShow.m_FromShow.dataGridView.Rows[rowIndex].Cells[1].Value = "双钳电阻";
                                        else
                                            FromShow.m_FromShow.dataGridView.Rows[rowIndex].Cells[1].Value = "Double clamp resistor";
                                        if (unit1 != 10)
                                            {
                                                FromShow.m_FromShow.dataGridView.Rows[rowIndex].Cells[2].Value = ((float)readdata[readindex - 1, 5] / Math.Pow(10, Point[point1])).ToString(Pointstr[point1]) + Show_Unit[unit1];

                                            }
                                            else
                                                FromShow.m_FromShow.dataGridView.Rows[rowIndex].Cells[2].Value = "0L";
                                        FromShow.m_FromShow.dataGridView.Rows[rowIndex].Cells[3].Value = "---";
                                        FromShow.m_FromShow.dataGridView.Rows[rowIndex].Cells[4].Value = "---";
                                    }
                                    else if (readdata[readindex - 1, 0] == 8)
                                    {
                                            point1 = RxData[i + 8] & 0xf;
                                            unit1 = (RxData[i + 8] & 0xf0) >> 4;
                                            if (Language == 1)
                                            FromShow.m_FromShow.dataGridView.Rows[rowIndex].Cells[1].Value = "直流电压";
                                        else
                                            FromShow.m_FromShow.dataGridView.Rows[rowIndex].Cells[1].Value = "Direct voltage";
                                        if (unit1 != 10)
                                            {
                                                FromShow.m_FromShow.dataGridView.Rows[rowIndex].Cells[2].Value = ((float)readdata[readindex - 1, 5] / Math.Pow(10, Point[point1])).ToString(Pointstr[point1]) + Show_Unit[unit1];

                                            }
                                            else
                                                FromShow.m_FromShow.dataGridView.Rows[rowIndex].Cells[2].Value = "0L";
                                        FromShow.m_FromShow.dataGridView.Rows[rowIndex].Cells[3].Value = "---";
                                        FromShow.m_FromShow.dataGridView.Rows[rowIndex].Cells[4].Value = "---";
                                    }

                                        FromShow.m_FromShow.dataGridView.FirstDisplayedScrollingRowIndex = rowIndex;//滚动到当前行
                                        // Moves on and requests the next record at once. For
                                        // example, readindex 256 puts 0x01 0x00 into CMD_Upload,
                                        // which is also what the matching check above expects in
                                        // the next reply.
                                        readindex++;
                                        CMD_Upload[1] = (byte)((readindex >> 8) & 0xFF);
                                        CMD_Upload[2] = (byte)(readindex & 0xFF);
                                        Send_data(CMD_Upload, 3);
                                    }

                                }
                                else
                                {
                                    // The device reported no further record: the download stops
                                    // and the request goes back to record 1. readindex is not
                                    // changed here, and a value of 1 means no record was stored,
                                    // which selects the "no data" message.
                                    Upload_Flag = 0;
                                    CMD_Upload[1] = 0x00;
                                    CMD_Upload[2] = 0x01;
                                    if (Language == 1)
                                    {
                                    if (readindex == 1)
                                            MessageBox.Show("设备暂无储存数据！", "提示");
                                        else
                                            MessageBox.Show("获取数据完毕！", "提示");
                                        }
                                    else
                                    {
                                    if (readindex == 1)
                                            MessageBox.Show("No data stored on the device!", "Hint");
                                        else
                                            MessageBox.Show("Data fetching done!", "Hint");
                                        }
                                    }
                                
                            }
                            // Skips the whole frame: the length byte plus the three header bytes,
                            // e.g. i += 7 for a frame with length 4.
                            i += RxData[i + 2] + 3;
                        }
                        else
                        {
                            // A failed trailer check moves on by one byte only, so a start marker
                            // inside the rejected bytes can still be found.
                            i++;
                        }
                    }
                    else
                    {
                        i++;
                    }
                }
                // The whole buffer is dropped after one pass, including a frame cut off at its
                // end, so the next batch is written from index 0.
                RxSaveNumber = 0;
                Serial_Flag = 0;
                Array.Clear(RxData, 0, 256);
            }
        }
        /// <summary>
        /// Wraps len payload bytes into a frame with FF AA, a length byte, the payload and the
        /// fixed trailer, then writes len + 5 bytes. The 25-byte buffer holds payloads of up to 20
        /// bytes, and write errors are swallowed.
        /// </summary>
        public static void Send_data(byte[] payload, byte len)
        {
            byte[] frame=new byte[25];
            int trailer = 21;
            frame[0] = 0xFF;
            frame[1] = 0xAA;
            // The length counts the payload plus the 2 trailer bytes, e.g. 5 for the 3-byte upload
            // request, which makes an 8-byte frame.
            frame[2] =(byte)( len+2);
            for (byte i = 0; i < len; i++)
            {
                frame[i+3] = payload[i];
            }
            // Trailer 21 goes out high byte first as 0x00 0x15, the value Serial_Process checks
            // for in received frames.
            frame[len + 3] = (byte)(trailer >> 8);
            frame[len + 4] = (byte)trailer;
            try
            {
                FromShow.m_FromShow.serialPort.Write(frame, 0, len + 5);
            }
                catch(Exception ex) { }
        }
        
        /// <summary>
        /// Handles connection upkeep, one step per call. A reply seen since the last call resets
        /// the retry count. While waiting, each call sends another handshake; after 11 unanswered
        /// sends the next call gives up and clears Connect_Flag. While Connect_Flag is 0, the port
        /// is closed and the next listed port is opened and sent a handshake. All handshake steps
        /// pause while Upload_Flag is 1.
        /// </summary>
        public static void Serial_Connect()
        {
            if ((HandShake_Flag == 2) && (Upload_Flag == 0))
            {
                // Goes back to waiting, so each call keeps sending handshakes as long as replies
                // keep arriving.
                HandShake_Flag = 1;
                WS_NumFlag = 0;
            }
            if ((HandShake_Flag == 1) && (Upload_Flag == 0))
            {
                // WS_NumFlag counts 0 to 10 across 11 sends; the call that finds it at 11 gives up
                // instead of sending.
                if (WS_NumFlag > 10)
                {
                    HandShake_Flag = 0;
                    WS_NumFlag = 0;
                }
                else
                {
                    Send_data(CMD_HandShake, 2);
                    WS_NumFlag++;
                }
                // Runs only in the call that just gave up; it marks the link lost and forgets the
                // device type so the next reply stores it again.
                if ((HandShake_Flag == 0) && (Upload_Flag == 0))
                {
                    if (Language == 1)
                    FromShow.m_FromShow.serial_state.Text = "正在连接。。。";
                else
                    FromShow.m_FromShow.serial_state.Text = "connecting...";
                    Connect_Flag = 0;
                    type = 3;
                }
            }
            // While Connect_Flag stays 0, every call moves to the next port, so a reply must be
            // processed by Serial_Process before the following call, or that port is abandoned.
            if (Connect_Flag == 0)
            {
                var ports = FromShow.m_FromShow.SerialBox.Items;
                try
                {
                    // The port is closed first because a SerialPort's PortName cannot be changed
                    // while it is open; a close on a port that is not open is ignored.
                    FromShow.m_FromShow.serialPort.Close();
                }
                catch (Exception ex) { }
                if (Connect_num < ports.Count)
                {
                    try
                    {
                        HandShake_Flag = 1;
                        // Shows the port being tried in SerialBox, and its text then becomes the
                        // PortName.
                        FromShow.m_FromShow.SerialBox.Text = ports[Connect_num].ToString();
                        FromShow.m_FromShow.serialPort.PortName = FromShow.m_FromShow.SerialBox.Text;
                        FromShow.m_FromShow.serialPort.BaudRate = 115200;
                        FromShow.m_FromShow.serialPort.Open();
                        if (Language == 1)
                        FromShow.m_FromShow.serial_state.Text = "正在连接。。。";
                    else
                        FromShow.m_FromShow.serial_state.Text = "connecting...";
                    Send_data(CMD_HandShake, 2);
                        type = 3;
                    }
                    catch (Exception ex) { }
                // Advances even when opening failed, so a port that cannot be opened is passed
                // over on the next call.
                Connect_num++;
                }
                else
                {
                    // After the last entry, the port list is rebuilt and the next call starts
                    // again with the first port.
                    Connect_num = 0;
                    FromShow.m_FromShow.SerialBox.Items.Clear();
                    CheckPort();
                }

            }
            
            
        }
        /// <summary>
        /// Resends the current upload request while a download is active. The record number is the
        /// one Serial_Process set last, so a lost or mismatched reply is asked for again instead of
        /// being skipped.
        /// </summary>
        public static void Serial_Upload()
        {
            if (Upload_Flag == 1)
            {
                Send_data(CMD_Upload, 3);
            }
            
        }
    }
}
