/*
 * Drives the MicroWizard gate and the communication manager over a real serial link. TimerDevice
 * plays the timer hardware on a socat pseudo-terminal pair, and the tests write timer text into it
 * or read back what the gate sent. GateTests shares one TimerDevice as a class fixture. The gate
 * is a single shared instance whose port comes from the global ComPortName setting, so the fixture
 * points that setting at its pair. Every wait is bounded at about 3 seconds, so a silent port
 * fails a test instead of hanging it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Threading;
using DerbyDay.MicroWiz;
using Xunit;

namespace DerbyDay.Tests
{
    /// <summary>
    /// Plays the timer: socat makes a pseudo-terminal pair, the gate gets one end as its port and
    /// the test reads and writes the other.
    /// </summary>
    public sealed class TimerDevice : IDisposable
    {
        /// <summary>
        /// A unique folder holds the two link names so separate runs do not collide; Dispose
        /// deletes it with its contents.
        /// </summary>
        private readonly string mFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        private readonly Process mSocat;
        public readonly SerialPort Port;
        public readonly string GateEnd;

        public TimerDevice() : this(true)
        {
        }

        /// <param name="forGate">Points the gate's port setting at this pair.</param>
        internal TimerDevice(bool forGate)
        {
            Directory.CreateDirectory(mFolder);
            string gateEnd = Path.Combine(mFolder, "gate"), deviceEnd = Path.Combine(mFolder, "device");
            mSocat = Process.Start("socat", $"pty,raw,echo=0,link={gateEnd} pty,raw,echo=0,link={deviceEnd}");
            // Polls up to 100 times at 50 ms, about 5 seconds, for socat to create both links, so
            // the port is opened only after they exist.
            for (int i = 0; i < 100 && !(File.Exists(gateEnd) && File.Exists(deviceEnd)); i++)
                Thread.Sleep(50);
            // The test's end of the pair is opened at 9600 baud, 8 data bits, no parity and one
            // stop bit.
            Port = new SerialPort(deviceEnd, 9600, Parity.None, 8, StopBits.One);
            Port.Open();
            GateEnd = gateEnd;
            // Points the shared gate at the other end through the global settings; the internal
            // constructor passes false to leave that setting alone.
            if (forGate)
                DerbyDay.Properties.Settings.Default.ComPortName = gateEnd;
        }

        /// <summary>Reads what the gate wrote until it holds the expected text or 3 seconds pass.</summary>
        public string Read(string expected)
        {
            string text = "";
            // Polls 60 times at 50 ms, about 3 seconds, appending whatever has arrived, since a
            // write can come in pieces. It returns what it has even if the expected text never
            // shows up, so a failed assertion shows what came.
            for (int i = 0; i < 60 && !text.Contains(expected); i++)
            {
                Thread.Sleep(50);
                text += Port.ReadExisting();
            }
            return text;
        }

        public void Dispose()
        {
            // Closes the port before killing socat and removing the link folder.
            Port.Close();
            mSocat.Kill();
            Directory.Delete(mFolder, true);
        }
    }

    /// <summary>
    /// xUnit creates one TimerDevice for all tests in this class and disposes it after them.
    /// </summary>
    public class GateTests : IClassFixture<TimerDevice>
    {
        private readonly TimerDevice mDevice;

        public GateTests(TimerDevice device)
        {
            mDevice = device;
        }

        /// <summary>
        /// Writes text as the timer and waits up to 3 seconds for the gate's ResultsReceived,
        /// returning null if no results arrive. The handler is removed afterwards so later sends do
        /// not write into this call's variables.
        /// </summary>
        private List<LaneResult> Send(string text)
        {
            List<LaneResult> received = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                EventHandler<RaceResultsEventArgs> handler = (s, e) => { received = e.Results; done.Set(); };
                MicroWizardGate.Instance.ResultsReceived += handler;
                mDevice.Port.Write(text);
                done.Wait(3000);
                MicroWizardGate.Instance.ResultsReceived -= handler;
            }
            return received;
        }

        [Fact]
        public void ReportsRaiseResultsAndAcknowledgementsDoNot()
        {
            // The assertion expects lane letters A to C to map to lanes 1 to 3, places 1, 2 and 0,
            // and the times parsed as decimals.
            string report = "A=3.0010! B=3.0020\" C=0.0000  \r\n";
            List<LaneResult> results = Send(report);
            Assert.Equal(new[] { (1, 1, 3.001), (2, 2, 3.002), (3, 0, 0.0) },
                results.ConvertAll(r => (r.Lane, r.Place, r.ElapsedTime)));

            // An MG line and a bare asterisk are acknowledgements and raise no results.
            Assert.Null(Send("MG\r\n*\r\n"));
            // The buffer was cleared after each, so the next report holds its own lanes only.
            Assert.Equal(3, Send(report).Count);
        }

        [Fact]
        public void MaskLanesWritesTheLettersOfEmptyLanes()
        {
            MicroWizardGate gate = MicroWizardGate.Instance;
            // Drops leftovers from earlier tests on the shared port, so Read sees only this test's
            // output.
            mDevice.Port.DiscardInBuffer();
            // Mask 0x05 has bits 0 and 2 set; the gate writes MG, then MA and MC, one letter per
            // set bit with bit 0 as A.
            gate.MaskLanes(0x05);
            Assert.Equal("MGMAMC", mDevice.Read("MGMAMC"));

            try
            {
                // With reverse order on, the gate first writes RL3, and bit 0 then names lane C
                // instead of A.
                gate.SetReverseLaneOrder(true);
                gate.MaskLanes(0x01);
                Assert.Equal("RL3MGMC", mDevice.Read("RL3MGMC"));
            }
            finally
            {
                // Restores normal order on the shared gate even when an assertion fails, so other
                // tests see unreversed lanes; turning it off writes RL0.
                gate.SetReverseLaneOrder(false);
            }
            Assert.Equal("RL0", mDevice.Read("RL0"));
        }

        [Fact]
        public void ManagerWithoutSettingsReportsWhatArrives()
        {
            // A second pair that leaves ComPortName untouched, so this manager is configured only
            // through its own properties.
            using (TimerDevice device = new TimerDevice(false))
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                CommunicationManager comm = new CommunicationManager() { BaudRate = "9600", DataBits = "8", PortName = device.GateEnd };
                string data = null;
                comm.DataReceived += (s, e) => { data = e.Data; done.Set(); };
                Assert.True(comm.OpenPort());
                device.Port.Write("A=3.0010!");
                done.Wait(3000);
                comm.ClosePort();
                // DataReceived passes the text on unchanged.
                Assert.Equal("A=3.0010!", data);
            }
        }

        /// <summary>
        /// The test passes as long as WriteData throws nothing for the three-digit hex string.
        /// </summary>
        [Fact]
        public void HexWriteWithAnOddDigitCountSendsNothing()
        {
            // Logged like a non-hex digit; the port is never reached, so it need not be open.
            new CommunicationManager() { CurrentTransmissionType = TransmissionType.Hex }.WriteData("B4C");
        }
    }
}
