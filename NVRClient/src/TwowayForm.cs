/*
 * Captures microphone audio at 8 kHz mono 16-bit and streams it to a camera's recorder over the
 * main window's network command object, showing progress in a read-only status box. Connect sends
 * an open command (1217), starts a sender thread and starts capture. Capture callbacks run on the
 * UI thread and write into a ring buffer, and the sender thread reads 1280-byte chunks from it and
 * sends each one as a 1218 packet. SetStatus turns command codes and status values into status
 * text and can re-enable Connect or tear the session down. CloseAll stops the sender thread, then
 * capture, then sends the close command (1219); it runs on Disconnect, on form closing and on
 * camera change.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using NAudio.Wave;
using System.Threading;
using System.Runtime.InteropServices;
using NAudio.CoreAudioApi;

namespace NVRClient
{
    public partial class TwowayForm : Form
    {
        /// <summary>
        /// Bytes per outgoing audio packet: at 8000 samples/s of 16-bit mono (16000 bytes/s) this
        /// is 640 samples, or 80 ms of sound.
        /// </summary>
        const int DATA_SIZE = 1280;

        /// <summary>
        /// Usable ring size, 2 s of audio; it is exactly 25 reader chunks of 1280 bytes, so the
        /// reader ends at 32000 before wrapping.
        /// </summary>
        public int MAX_AUDIO_BUFFER = 32000;

        /// <summary>
        /// Signalled by StopPlayThread to end the worker loop; StartPlayThread replaces both events
        /// with fresh unsignalled ones.
        /// </summary>
        private EventWaitHandle exitThreadEvent = new ManualResetEvent(false);
        /// <summary>
        /// Set by each capture callback after it writes data, and reset by the worker once it has
        /// sent what it could.
        /// </summary>
        private EventWaitHandle inputEvent = new ManualResetEvent(false);

        private Camera camera;
        /// <summary>
        /// Never cleared once set; it also gates the extra no-microphone line at the end of
        /// SetStatus.
        /// </summary>
        private bool bMicDevice;

        public TwowayForm()
        {
            InitializeComponent();
            // we only load the devices when we run in Vista or Win7
            if (Environment.OSVersion.Version.Major >= 6)
            {
                // Capture endpoints are enumerated through WASAPI, which needs Windows 6.x or
                // later; on older systems the buttons keep their designer state, disabled.
                LoadWasapiDevices();
            }
            else
            {
                 tbStatus.Text = string.Format(Program.mainWnd.m_ResourceManager.GetString("TW_MSG8")); //"Two-way audio can only be run in Vista or Win7 !!!";
            }

            // Runs on both paths, so the buffers exist even when no device was found.
            InitBuffer();

            this.Text = Program.mainWnd.m_ResourceManager.GetString("TW_TITLE");
        }

        /// <summary>
        /// Load WASAPI Sound Devices
        /// </summary>
        private void LoadWasapiDevices()
        {
            try
            {

                MMDeviceEnumerator deviceEnum = new MMDeviceEnumerator();
                // Only active capture endpoints are listed, so disabled or unplugged microphones
                // are skipped. With several devices the status box ends up showing the last one's
                // name.
                MMDeviceCollection devColl = deviceEnum.EnumerateAudioEndPoints(DataFlow.Capture, DeviceState.Active);
                devices = new Collection<MMDevice>();
                foreach (MMDevice device in devColl)
                {
                    devices.Add(device);
                    tbStatus.Text = device.FriendlyName;
                    bMicDevice = true;
                    DebugView.Out(" LoadWasapiDevices() FriendlyName {0}" + device.FriendlyName);
                }
                if (devices.Count == 0)
                {
                    tbStatus.Text = string.Format(Program.mainWnd.m_ResourceManager.GetString("TW_MSG7")); //"No microphone device is attached...";
                    btnConnect.Enabled = false;
                    btnDisconnect.Enabled = false;
                }
                else
                {
                    // Both buttons start disabled in the designer, so this is what makes the form
                    // usable.
                    btnConnect.Enabled = true;
                    btnDisconnect.Enabled = true;
                }
                DebugView.Out(" LoadWasapiDevices() {0}" + devices.Count);
            }
            catch (Exception e)
            {
                // An enumeration failure before any device is added leaves both buttons disabled
                // and bMicDevice false, so SetCamera will not open audio.
                DebugView.Out(e.Message + Environment.NewLine + e.StackTrace);
            }

        }

        /// <summary>
        /// Switching to another camera first tears down the session with the old one, then opens
        /// audio with the new one if a microphone exists. Passing the same camera again only
        /// retries the open, which OpenTwowayAudio ignores while bOpenTwoway is set.
        /// </summary>
        public void SetCamera(Camera c)
        {
            if (camera != c)
            {
                if(camera != null)
                {
                    CloseAll();
                }
                camera = c;
            }

            // bMicDevice is true only when at least one capture device was found.
            if (!bMicDevice)
                return;

            if (camera != null)
            {
                OpenTwowayAudio(camera);
            }
        }

        /// <summary>
        /// Same signature as SetStatus, so the call can be re-posted to the UI thread.
        /// </summary>
        delegate void SetStatusSafe(int cmd, int status);

        public void SetStatus(int cmd, int status)
        {
            if (this.InvokeRequired)
            {
                SetStatusSafe d = new SetStatusSafe(SetStatus);
                // The sender thread does not wait for the UI thread, which joins it on close.
                this.BeginInvoke(d, new object[] { cmd, status });
                return;
            }
            System.Resources.ResourceManager _ResourceManager = Program.mainWnd.m_ResourceManager;
            if (camera == null)
                return;

            if (cmd == 1217)  // 오디오 오픈 0: 오픈성공, 1: 오픈에러, 2:이미 열려 있음
            {
                if (status == 0)
                {
                    tbStatus.Text = string.Format(_ResourceManager.GetString("TW_MSG1"), camera.Name); //"Two-way audio opened for " + camera.Name;
                }
                else
                {
                    tbStatus.Text = string.Format(_ResourceManager.GetString("TW_MSG2"), camera.Name);  //"Could not open two-way audio for : " + camera.Name;
                    // 오픈에러면 다시 연결할 때 오픈 명령을 다시 보낸다 (2: 이미 열려 있으면 그대로).
                    if (status == 1)
                        bOpenTwoway = false;
                    // Connect is re-enabled so the user can retry; btnConnect_Click resends 1217
                    // only if bOpenTwoway was cleared above.
                    btnConnect.Enabled = true;
                }
            }
            else if (cmd == 1218)
            {
                // Code 1218 is raised locally by SendTwowayAudio every tenth packet, with the
                // packet count as status.
                tbStatus.Text = string.Format(_ResourceManager.GetString("TW_MSG3"), status.ToString(), camera.Name);

            }
            else if (cmd == 1219)  // 오디오 닫기 0: 닫기성공, 1: 닫기에러, 2:이미 닫혀 있음
            {
                if (status == 0)
                {
                    tbStatus.Text = string.Format(_ResourceManager.GetString("TW_MSG4"), camera.Name);  //"Two-way audio closed for " + camera.Name;
                }
                else if (status == 1)
                {
                    tbStatus.Text = string.Format(_ResourceManager.GetString("TW_MSG6"), camera.Name);  //"Re-open two-way audio for: " + camera.Name;
                    // bOpenTwoway was already cleared when 1219 was sent, so CloseAll here stops
                    // the sender thread and capture without sending a second close. The 100 ms
                    // sleep blocks the UI thread.
                    CloseAll();
                    Thread.Sleep(100);
                    tbStatus.Text = string.Format(_ResourceManager.GetString("TW_MSG5"), camera.Name);  //"Two-way audio opened for: " + camera.Name;
                }
                btnConnect.Enabled = true;
            }
            if (!bMicDevice)
                tbStatus.Text += Environment.NewLine + string.Format(_ResourceManager.GetString("TW_MSG7"), camera.Name);
        }


        #region TwowayAudio

        void OpenTwowayAudio(Camera c)
        {
            // Without a camera or a network command object nothing is sent and bOpenTwoway stays
            // false, so SendTwowayAudio drops all captured audio.
            if (c == null || Program.mainWnd.netCmd == null)
                return;

            if (bOpenTwoway)
                return;

            // Set before the recorder answers, so repeated calls send only one 1217 until
            // CloseTwowayAudio or a refused open clears it.
            bOpenTwoway = true;

            // The code followed by the camera number as two digits; camera No 3 gives "121703".
            string message = "1217" + c.No.ToString("00");
            Program.mainWnd.netCmd.Send_RelayCommand(c.server, message);
            DebugView.Out(message);

            // Restarts the count behind the every-tenth-packet status.
            nSendCount = 0;
        }

        /// <summary>
        /// Reused for every packet: 2560 bytes holds the 10-byte header plus up to 2550 data bytes,
        /// and the worker sends 1280.
        /// </summary>
        private byte[] sendBuffer;
        private bool bOpenTwoway = false;
        private int nSendCount = 0;

        /// <summary>
        /// Runs on the worker thread and builds one binary packet: the six ASCII bytes "1218NN",
        /// the data length as a 4-byte int in the machine's byte order, then the data. For 1280
        /// audio bytes to camera 3 that is "121803", 1280, then the audio: 1290 bytes in all.
        /// </summary>
        void SendTwowayAudio(Camera c, byte[] buffer, int nSize)
        {
            if (bOpenTwoway == false)
                return;

            if (nSize == 0)
            {
                DebugView.Out("DataSize == 0======================>");
                return;
            }

            string message = "1218" + c.No.ToString("00");

            int destIndex = 0;
            byte[] bytesMsg = Encoding.UTF8.GetBytes(message);
            byte[] dataSizes = System.BitConverter.GetBytes(nSize);

            // Copies message.Length bytes, which matches the UTF-8 byte count because the header
            // is all ASCII digits.
            Array.Copy(bytesMsg, 0, sendBuffer, 0, message.Length);
            destIndex += message.Length;
            Array.Copy(dataSizes, 0, sendBuffer, destIndex, sizeof(Int32));
            destIndex += sizeof(Int32);
            Array.Copy(buffer, 0, sendBuffer, destIndex, nSize);
            destIndex += nSize;

            Program.mainWnd.netCmd.SendBinaryCommand(c.server, sendBuffer, destIndex);

            // Post-increment: packets 1, 11, 21 ... report counts 0, 10, 20, which is the value
            // nSendCount - 1 gives here.
            if (nSendCount++ % 10 == 0)
            {
                SetStatus(1218, nSendCount - 1);
            }
        }

        /// <summary>
        /// The flag is cleared before sending, so a second call, or the CloseAll run on a close
        /// reply, sends no repeated 1219.
        /// </summary>
        void CloseTwowayAudio(Camera c)
        {
            if (c == null || Program.mainWnd.netCmd == null)
                return;

            if (bOpenTwoway == false)
                return;
            bOpenTwoway = false;

            string message = "1219" + c.No.ToString("00");
            Program.mainWnd.netCmd.Send_RelayCommand(c.server, message);
            DebugView.Out(message);
            
        }

        /// <summary>
        /// Audio Buffer
        /// </summary>
        public int readOffset;
        /// <summary>
        /// Ring positions in byAudioBuffer: the capture callback advances writeOffset on the UI
        /// thread and the worker advances readOffset; the worker treats equal offsets as nothing to
        /// send.
        /// </summary>
        public int writeOffset;

        public void InitBuffer()
        {
            readOffset = writeOffset = 0;
            // 1000 bytes past MAX_AUDIO_BUFFER; with the wrap checks on both sides, neither offset
            // goes past 32000 for chunks of up to 32000 bytes.
            byAudioBuffer = new byte[MAX_AUDIO_BUFFER + 1000];
            sendBuffer = new byte[2560];
        }

        public byte[] byAudioBuffer;

        Thread thread = null;

        /// <summary>
        /// Fresh events are made on every call, so an earlier exit signal does not end the new
        /// thread at once; a thread that is still running is not started again.
        /// </summary>
        public void StartPlayThread()
        {
            exitThreadEvent = new ManualResetEvent(false);
            inputEvent = new ManualResetEvent(false);

            if (thread == null)
            {
                thread = new Thread(WorkerThread);
                thread.Start();
            }
        }

        public void StopPlayThread()
        {
            exitThreadEvent.Set();
            if( thread != null)
            {
                thread.Join();
                // Join blocks the caller until the worker sees the exit signal at its next 5 ms
                // poll; clearing the field lets StartPlayThread create a new thread.
                thread = null;
            }
        }


        /// <summary>
        /// Polls every 5 ms for exit. When the input event is set, it sends whole 1280-byte chunks
        /// starting at readOffset, wraps the reader to 0 when a chunk would pass 32000, then resets
        /// the event.
        /// </summary>
        public void WorkerThread()
        {
            int nWrite = 0;
            byte[] buffer = new byte[1600];
            try
            {
                // Wait for the thread's exit signal
                while (exitThreadEvent.WaitOne(5) == false)
                {
                    if(inputEvent.WaitOne(0))
                    {
                        nWrite = writeOffset;

                        // Writer ahead: send only when at least a full chunk is unread. With
                        // writeOffset 3200 and readOffset 0 it sends 0–1280 and 1280–2560, then
                        // stops because 3200 is not above 3840, leaving 640 bytes for the next
                        // round.
                        if(nWrite > readOffset)
                        {
                            if (nWrite >= readOffset + DATA_SIZE)
                            {
                                do
                                {
                                    if (readOffset + DATA_SIZE > MAX_AUDIO_BUFFER)
                                    {
                                        readOffset = 0;
                                    }

                                    // The local buffer is 1600 bytes, but only its first 1280 are
                                    // filled and sent.
                                    Array.Copy(byAudioBuffer, readOffset, buffer, 0, DATA_SIZE);
                                    readOffset += DATA_SIZE;

                                    SendTwowayAudio(camera, buffer, DATA_SIZE);

                                } while (writeOffset > readOffset + DATA_SIZE);
                            }
                        }
                        else if (nWrite < readOffset)
                        {
                            // Writer has wrapped behind the reader, so the reader finishes the
                            // tail up to 32000 first. With readOffset 30720 and writeOffset 1600
                            // it sends 30720–32000; the next round wraps to 0 and sends from the
                            // start.
                            do
                            {
                                if (readOffset + DATA_SIZE > MAX_AUDIO_BUFFER)
                                {
                                    readOffset = 0;
                                }

                                Array.Copy(byAudioBuffer, readOffset, buffer, 0, DATA_SIZE);
                                readOffset += DATA_SIZE;

                                SendTwowayAudio(camera, buffer, DATA_SIZE);

                            } while (writeOffset > readOffset + DATA_SIZE);
                        }

                        Console.WriteLine("InputEvent.Reset()");
                        inputEvent.Reset();
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception ends the thread; the thread field stays set until StopPlayThread
                // joins it.
                Console.WriteLine(e.Message + Environment.NewLine + e.StackTrace);
            }
            finally
            {
                Console.WriteLine("WorkerThread exit.");
            }
        }

        #endregion


        private void TwowayForm_Load(object sender, EventArgs e)
        {
        }

        private void TwowayForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The worker thread is joined here, so it does not outlive the form.
            CloseAll();
        }

        private void btnConnect_Click(object sender, EventArgs e)
        {
            if (bOpenTwoway == false)
            {
                // The open command is only sent; capture starts straight away without waiting for
                // the 1217 reply.
                OpenTwowayAudio(camera);
            }

            try
            {
                // The device and its handlers are created once per session.
                // waveIn_RecordingStopped disposes it and sets it to null, so the next click
                // builds a new one and the handlers are never attached twice.
                if (waveIn == null)
                {
                    waveIn = new WaveInEvent();
                    // WaveFormat(8000, 1) is 16-bit PCM, so one second is 16000 bytes, which
                    // matches the buffer sizes above.
                    waveIn.WaveFormat = new WaveFormat(8000, 1);
                    StartPlayThread();

                    waveIn.DataAvailable += waveIn_DataAvailable;
                    waveIn.RecordingStopped += waveIn_RecordingStopped;
                }
                waveIn.StartRecording();

                btnConnect.Enabled = false;
            }
            catch (Exception ex)
            {
                DebugView.Out(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        private void btnDisconnect_Click(object sender, EventArgs e)
        {
            CloseAll();
        }

        private void CloseAll()
        {
            // The worker is joined first, so no 1218 packet is being built while the session
            // closes; capture stops next, and the 1219 close goes last.
            if (thread != null)
            {
                StopPlayThread();
            }
            if (waveIn != null)
            {
                StopRecording();
            }
            CloseTwowayAudio(camera);
        }


        #region Recorder

       
        /// <summary>
        /// Created in btnConnect_Click and released only in waveIn_RecordingStopped.
        /// </summary>
        private IWaveIn waveIn;
        /// <summary>
        /// Filled by LoadWasapiDevices, where its count decides whether the buttons are enabled.
        /// </summary>
        private Collection<MMDevice> devices;


        void waveIn_DataAvailable(object sender, WaveInEventArgs e)
        {
            // copy to the waiting player's buffer
            if(this.InvokeRequired)
            {
                // Runs the copy on the UI thread, so writeOffset is only ever changed there. The
                // capture buffer is reused once this returns, so its data goes as a copy.
                byte[] data = new byte[e.BytesRecorded];
                Array.Copy(e.Buffer, data, e.BytesRecorded);
                this.BeginInvoke(new EventHandler<WaveInEventArgs>(waveIn_DataAvailable), new object[] {sender, new WaveInEventArgs(data, e.BytesRecorded)});
                return;
            }

            // The writer wraps before a chunk would pass MAX_AUDIO_BUFFER, so every write ends
            // at or below it; 1600-byte chunks fill the buffer up to 32000, where the reader wraps.
            if (writeOffset + e.BytesRecorded > MAX_AUDIO_BUFFER)
            {
                writeOffset = 0;
            }

            Array.Copy(e.Buffer, 0, byAudioBuffer, writeOffset, e.BytesRecorded);
            writeOffset += e.BytesRecorded;

            // Wakes the worker, which sends whatever whole chunks are now available.
            inputEvent.Set();

        }

        /// <summary>
        /// Runs after StopRecording or a device error, and is re-posted to the UI thread so waveIn
        /// and the button are only touched there.
        /// </summary>
        void waveIn_RecordingStopped(object sender, StoppedEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new EventHandler<StoppedEventArgs>(waveIn_RecordingStopped), new object[] { sender, e });
                return;
            }
            // A second stop notification after disposal is ignored.
            if (waveIn == null)
                return;

            waveIn.Dispose();
            waveIn = null;

            btnConnect.Enabled = true;

            if (e.Exception != null)
            {
                TopMostMessageBox.Show(String.Format("A problem was encountered during recording {0}", e.Exception.Message));
            }
        }

        private void StopRecording()
        {
            if (waveIn == null)
                return;

            Console.WriteLine("StopRecording");
            // Stopping is asynchronous: the device is disposed later in waveIn_RecordingStopped,
            // not here.
            waveIn.StopRecording();
        }


        #endregion

        #region Transmission

        /// <summary>
        /// Pins the array so its address stays fixed while AUDIO.Play uses it; an empty array
        /// throws at &amp;buffer[0] before the call.
        /// </summary>
        private unsafe void PlayAudio(byte[] buffer, int size)
        {
            fixed (byte* p = &buffer[0])
            {
                AUDIO.Play(p, size);
            }
        }

        #endregion
    }
}
