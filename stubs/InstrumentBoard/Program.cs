// Stands in for: the instrument's controller board on the serial line (the Arduino that bridges the
// serial line to the MSP430 stepper and ADC boards), as 015_TalnoVex (ThreadRS232, SpiApi) talks to it.
// It opens one end of a pseudo-terminal pair (socat) and answers from its own state: the "t" probe with
// "Ready", each "CMD cc ch ..." line with "MSP cc ch [bytes]@time", GPIO writes ("CMD 7B out fan"), and
// sends an "RE:" input line every 100 ms and after each GPIO write (binary inputs, vials, bottles, temperature).
// The detector reads the measuring cell of the liquid path (LiquidPath.cs) that the pipetting syringe (channel 0C) fills.
// Standard input takes operator actions: "vials 0100000000000000", "bottles 11000000", "temp 251", and
// "sensors 00030000": the operator-set input bits (8 hex digits, masked to 0x370000): 0x10000 waste bottle present,
// 0x20000 rinse bottle present, 0x40000 rinse/waste handle up, 0x100000 rinse bottle empty, 0x200000 waste bottle
// full (default 00030000: both bottles in place, handle down).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace InstrumentBoard
{
    internal class Motor
    {
        internal const long TRAVEL = 2000000, OVERTRAVEL = 25600; // microsteps from the home sensor
        internal long? Pos;
        internal long Other = TRAVEL; // where the other sensor answers, microsteps from home (Z: the cannula sensor)
        internal int Ref, Config;
        internal bool HomeDirection;
        internal byte[] Fetch = new byte[0];
        internal byte Recent;

        int Sign(bool direction) => (direction ^ ((Config & 0x20) != 0)) ? 1 : -1; // bit 5: PositionInverted
        internal long Away => ((Pos ?? Ref) - Ref) * -Sign(HomeDirection); // distance from the home sensor, away from home
        internal bool AtHome => Away <= 0;
        internal bool AtOther => Away >= Other;
        internal int Encoder => (int)Math.Round((Pos ?? Ref) / 38.4);

        /// <summary>Moves, stopping at the mechanical ends.</summary>
        internal void Move(long microsteps, bool direction)
        {
            long before = Away;
            // Bit 7 (HomeSensorIgnoredWhenMoveRelative, the reagent holder): the home flag sits within the travel and is passed both ways.
            long away = Math.Max((Config & 0x80) != 0 ? -TRAVEL : -OVERTRAVEL, Math.Min(TRAVEL, before - microsteps * Sign(direction) * Sign(HomeDirection)));
            Pos = Ref - away * Sign(HomeDirection);
        }

        internal void GoHome(long maxMicrosteps, bool direction)
        {
            if (Sign(direction) == Sign(HomeDirection) && Away <= maxMicrosteps)
                Pos = Ref; // the home sensor is reached and sets the position counter
            else if (Sign(direction) != Sign(HomeDirection) && Away < Other && Other - Away <= maxMicrosteps)
                Move(Other - Away, direction); // away from home it stops where the other sensor answers
            else
                Move(maxMicrosteps, direction);
        }
    }

    internal class Board
    {
        const int GPIO_WRITE = 0x7B, FETCH_DATA = 0x79, GET_MASTER_VERSION = 0x77;
        readonly Dictionary<int, Motor> motors = new Dictionary<int, Motor>();
        readonly TextWriter port;
        readonly DateTime start = DateTime.Now;
        long lastStamp;
        bool ready;
        byte gpioOut;
        int adcSource;
        uint acqStart;
        byte[] adcFetch = new byte[0];
        long washBin; // liquid in the wash bin, in microsteps of the wash pump
        internal string Vials = "0000000000000000", Bottles = "11111111";
        internal int Temp = 250; // tenths of a degree
        internal uint Sensors = 0x30000;
        readonly LiquidPath path = new LiquidPath();

        internal Board(TextWriter port)
        {
            this.port = port;
            // Direction in which each motor reaches its home sensor (X, Z, Door, Reagent, Syr, Wash).
            foreach (var m in new[] { (8, false), (9, false), (10, true), (11, false), (12, true), (13, true) })
                motors[m.Item1] = new Motor { HomeDirection = m.Item2 };
            motors[9].Other = 100000; // the cannula sensor, below the Z top; Z goes on past it into a vial or bottle
        }

        uint Ms => (uint)(DateTime.Now - start).TotalMilliseconds;

        void Send(string line)
        {
            lock (port) { port.Write(line + "\r\n"); port.Flush(); }
            Console.WriteLine("> " + line);
        }

        static byte Crc8(IEnumerable<byte> data)
        {
            byte crc = 0;
            foreach (byte b in data)
            {
                crc ^= b;
                for (int i = 0; i < 8; i++)
                    crc = (byte)((crc & 0x80) != 0 ? (crc << 1) ^ 0x07 : crc << 1);
            }
            return crc;
        }

        static byte[] WithCrc(params byte[] data) => data.Concat(new[] { Crc8(data) }).ToArray();
        static byte[] BigEndian(int v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };
        static int LittleEndian(byte[] d, int i, int n) { int v = 0; for (int k = n - 1; k >= 0; k--) v = (v << 8) | d[i + k]; return v; }
        // ADC code of an input voltage: offset binary around 2^23, full scale 1.024 * 2.5 V.
        static int AdcCode(double volts) => (int)(8388608 + volts / (1.024 * 2.5) * 8388608);

        double AdcVolts(int source, long time)
        {
            switch (source)
            {
                case 0x88: case 0x8D: return Temp / 1000.0; // detector and chassis temperature, 10 mV per degree
                case 0x89: return 1.25;                     // reference
                case 0x8A: return 5.0 / 2;                  // 5 V rail through a 1:2 divider
                case 0x8B: return 24.0 / 10;                // 24 V rail through a 1:10 divider
                case 0x8C: return 0.0;                      // 0 V
                default: return 1.9 + 0.2 * (gpioOut & 0x03) * Math.Pow(10, -path.Absorbance(time) / 1000); // detector: above the 1.9 V dark level, the light the cell lets through
            }
        }

        internal void Line(string line)
        {
            Console.WriteLine("< " + line);
            string[] t = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (t.Length == 0)
                return;
            if (t[0] == "t")
            {
                lock (this) ready = true;
                Send("Ready TalnoVex board stand-in");
                return;
            }
            if (t[0] != "CMD" || t.Length < 3)
                return;
            byte[] f = t.Skip(1).Select(s => Convert.ToByte(s, 16)).ToArray();
            int cc = f[0], ch = f[1];
            string reply = "MSP " + t[1] + " " + t[2];
            lock (this)
            {
                // "CMD 7B out fan": out is pump 0x40, valve 0x80, wavelength; the board answers with its inputs (a pump switched on runs at once)
                if (cc == GPIO_WRITE) { gpioOut = (byte)ch; path.Wavelength = ch & 0x03; SendInputs(); return; }
                motors.TryGetValue(ch, out Motor m);
                byte[] data = f.Length > 3 ? f.Skip(3).Take(f[2]).ToArray() : new byte[0];
                if ((cc & 0xE0) == 0xA0 && data.Length > 0) // CRC framed: length | 0xC0, data as nibbles (low first), CRC as nibbles
                {
                    int n = data[0] & 0x1F;
                    byte[] d = Enumerable.Range(0, n + 1).Select(i => (byte)((data[1 + 2 * i] & 0x0F) | (data[2 + 2 * i] << 4))).ToArray();
                    if (Crc8(new[] { (byte)cc, data[0] }.Concat(d.Take(n))) != d[n])
                    {
                        Send("MSP EE " + t[2] + "@" + Stamp());
                        return;
                    }
                    data = d.Take(n).ToArray();
                }
                if (m != null && cc != 0x92)
                    m.Recent = (byte)cc;
                long away = m?.Away ?? 0;
                switch (cc)
                {
                    case FETCH_DATA:
                        byte[] buf = (m != null ? m.Fetch : adcFetch).Concat(new byte[f[2]]).Take(f[2]).ToArray();
                        reply += " " + string.Join(" ", buf.Select(b => b.ToString("X2")));
                        break;
                    case GET_MASTER_VERSION: reply += " 03 04 00 01"; break; // controller 3.4, patch 0, build 1
                    case 0x90: reply += " " + (0x04 | (m != null && m.AtHome ? 0x40 : 0) | (m != null && m.AtOther ? 0x80 : 0)).ToString("X2"); break; // MSP status
                    case 0x91: reply += " 02"; break;                                                // SPI status: idle, no error
                    case 0x92: reply += " " + (m?.Recent ?? (byte)0).ToString("X2"); break;          // recent command
                    case 0xA1: if (m != null) m.Config = LittleEndian(data, 0, 2); break;             // CONFIG
                    case 0xA2: m.Ref = LittleEndian(data, 0, 4); if (m.Pos == null) m.Pos = m.Ref; break; // INIT: home reference; parked at home
                    case 0xA3: case 0xA4:
                        if (cc == 0xA3) m.GoHome((long)(uint)LittleEndian(data, 0, 4) * 256, data[12] == 1);
                        else m.Move((long)(uint)LittleEndian(data, 0, 4) * 256, data[12] == 1);
                        if (ch == 0x0D && m.Away < away)
                        {
                            if (cc == 0xA4) washBin += away - m.Away; // the wash pump dispenses into the wash bin
                            if ((gpioOut & 0x80) == 0) path.Flush(); // a rinse through the cannula (the valve not to the rinse container)
                        }
                        if (ch == 0x0C && m.Away != away) // the pipetting syringe draws in (away from home) or pushes out
                            path.Pump(Ms, m.Away - away, LittleEndian(data, 4, 4), Liquid.At(motors[8].Pos ?? 0, motors[11].Pos ?? 0, motors[9].AtOther, v => Vials[v - 1] == '1'));
                        break;
                    case 0x9A: m.Fetch = WithCrc(BigEndian(m.Encoder)); break;   // READ_ABS_ENCODER
                    case 0x9B: if (m != null) m.Fetch = WithCrc(3, 4); else adcFetch = WithCrc(3, 4); break; // GET_VERSION 3.4
                    case 0x9D: reply += " " + string.Join(" ", WithCrc(BigEndian(m.Encoder).Concat(BigEndian((int)(m.Pos ?? m.Ref))).ToArray()).Select(b => b.ToString("X2"))); break;
                    case 0x8E: acqStart = 0; break;                              // ADC_ABORT
                    case 0x88: case 0x89: case 0x8A: case 0x8B: case 0x8C: case 0x8D: adcSource = cc; break;
                    case 0x98: adcFetch = WithCrc(new byte[] { 0x80 }.Concat(BigEndian(AdcCode(AdcVolts(adcSource, Ms)))).Concat(BigEndian((int)Ms)).ToArray()); break;
                    case 0xA5: acqStart = Ms; break;                             // ADC_GET_DETECT_SIG: samples every 125 ms
                    case 0xB0:                                                   // ADC_FETCH_SEQUENCE first, count
                        int first = LittleEndian(data, 0, 2), count = LittleEndian(data, 2, 2);
                        adcFetch = WithCrc(Enumerable.Range(first, count).SelectMany(i => BigEndian(AdcCode(AdcVolts(0, acqStart + (i + 1) * 125))).Concat(BigEndian((int)acqStart + (i + 1) * 125))).ToArray());
                        break;
                }
            }
            Send(reply + "@" + Stamp());
        }

        long Stamp() { lastStamp = Math.Max(lastStamp + 1, Ms); return lastStamp; }

        /// <summary>The input line: binary inputs (the Parameters masks), vials, bottles, temperature.</summary>
        internal void SendInputs()
        {
            string line;
            lock (this)
            {
                if (!ready)
                    return;
                if ((gpioOut & 0x40) != 0)
                    washBin = Math.Max(0, washBin - 100000); // the waste pump empties the wash bin
                uint bits = 0;
                void Set(bool on, uint mask) { if (on) bits |= mask; }
                Set(motors[8].AtHome, 0x2); Set(motors[9].AtOther, 0x4); Set(motors[9].AtHome, 0x8);
                Set(motors[10].AtHome, 0x20); Set(motors[11].AtHome, 0x40);
                Set(motors[12].AtHome, 0x8000); Set(motors[13].AtHome, 0x80000); Set(washBin == 0, 0x400000);
                Set(true, Sensors & 0x370000); // the operator's bottles and handle
                for (int i = 0; i < 4; i++)
                    Set(Vials[i] == '1', 0x800u << i);
                line = string.Format("RE: {0:X8} {1} {2} {3:D3}", bits, Vials, Bottles, Temp);
            }
            lock (port) { port.Write(line + "\r\n"); port.Flush(); }
        }
    }

    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: mono InstrumentBoard.exe <pty>   (the board's end of a socat pty pair)");
                return 2;
            }
            var input = new StreamReader(new FileStream(args[0], FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
            var output = new StreamWriter(new FileStream(args[0], FileMode.Open, FileAccess.Write, FileShare.ReadWrite));
            var board = new Board(output);
            new Thread(() => { while (true) { Thread.Sleep(100); board.SendInputs(); } }) { IsBackground = true }.Start();
            new Thread(() =>
            {
                string op;
                while ((op = Console.ReadLine()) != null)
                {
                    string[] a = op.Split(' ');
                    lock (board)
                    {
                        if (a[0] == "vials" && a.Length == 2 && a[1].Length == 16) board.Vials = a[1];
                        else if (a[0] == "bottles" && a.Length == 2 && a[1].Length == 8) board.Bottles = a[1];
                        else if (a[0] == "temp" && a.Length == 2) board.Temp = int.Parse(a[1]);
                        else if (a[0] == "sensors" && a.Length == 2 && a[1].Length == 8) board.Sensors = Convert.ToUInt32(a[1], 16);
                    }
                }
            }) { IsBackground = true }.Start();
            Console.WriteLine("InstrumentBoard on " + args[0]);
            string line;
            while ((line = input.ReadLine()) != null)
                board.Line(line);
            return 0;
        }
    }
}
