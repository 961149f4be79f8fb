/*
 * Stand-in for the commercial S7 communication library (IPS7Lnk.Advanced, IPS7LnkNet.*) and for the
 * PLC itself, which is a device. It is a plain in-process simulated PLC memory: the values come from
 * a text file with one "address = value" line each (for example "DB1.DBW0 = 42"), named by the
 * environment variable S7_PLC_MEMORY_FILE or else plc-memory.txt beside the program. The file is
 * read again on every read, so its values may change while the program polls; WriteBoolean writes
 * into it. No sockets are opened and no IP address is called, whatever the template names.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace IPS7LnkNet.Core.Interface { internal static class Marker { } }
namespace IPS7LnkNet.S7 { internal static class Marker { } }
namespace IPS7LnkNet.Core.Tools { internal static class Marker { } }

namespace IPS7Lnk.Advanced
{
    public static class Licenser
    {
        public static string LicenseKey { get; set; }
    }

    public enum SiemensDeviceType { S7300_400, S7200, S71200, S71500, Logo }

    public enum PlcDeviceConnectionState { Created, Opening, Opened, Connecting, Connected, Disconnected, Faulted, Closing, Closed }

    public enum PlcTypeCode { Empty, Bool, Byte, Char, Date, DateTime, DInt, Double, DWord, Int, Real, S5Time, String, Time, TimeOfDay, Word }

    public class IPDeviceEndPoint
    {
        public IPDeviceEndPoint(string address, int rack, int slot)
        {
            Address = address;
            Rack = rack;
            Slot = slot;
        }

        public string Address { get; }
        public int Rack { get; }
        public int Slot { get; }
    }

    public class SiemensDevice
    {
        private readonly IPDeviceEndPoint endPoint;

        public SiemensDevice()
        {
        }

        public SiemensDevice(IPDeviceEndPoint endPoint, SiemensDeviceType type)
        {
            this.endPoint = endPoint;
        }

        public PlcDeviceConnection CreateConnection()
        {
            return new PlcDeviceConnection(endPoint);
        }
    }

    /// <summary>A PLC address such as DB1.DBW0, DB1.DBX0.1, MW10, I0.0 (E0.0) or Q0.0 (A0.0).</summary>
    public sealed class PlcAddress : IEquatable<PlcAddress>
    {
        private static readonly Regex Syntax = new Regex(@"^(DB\d+\.DB[XBWD]\d+(\.[0-7])?|[IEQAM][BWD]?\d+(\.[0-7])?)$");
        private readonly string text;

        private PlcAddress(string text)
        {
            this.text = text;
        }

        public static PlcAddress Parse(string text)
        {
            string normalized = Regex.Replace(text ?? string.Empty, @"\s+", string.Empty).ToUpperInvariant();
            if (!Syntax.IsMatch(normalized))
            {
                throw new FormatException("Invalid PLC address: " + text);
            }
            return new PlcAddress(normalized);
        }

        public static explicit operator PlcAddress(string text)
        {
            return Parse(text);
        }

        public static bool operator ==(PlcAddress left, PlcAddress right)
        {
            return ReferenceEquals(left, null) ? ReferenceEquals(right, null) : left.Equals(right);
        }

        public static bool operator !=(PlcAddress left, PlcAddress right)
        {
            return !(left == right);
        }

        public bool Equals(PlcAddress other)
        {
            return !ReferenceEquals(other, null) && other.text == text;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as PlcAddress);
        }

        public override int GetHashCode()
        {
            return text.GetHashCode();
        }

        public override string ToString()
        {
            return text;
        }
    }

    public sealed class PlcStatus
    {
        public PlcStatus(int code, string text)
        {
            Code = code;
            Text = text;
        }

        public int Code { get; }
        public string Text { get; }
    }

    public sealed class PlcType
    {
        public PlcType(PlcAddress address, PlcTypeCode typeCode, int length, int size, Type frameworkType)
        {
            Address = address;
            TypeCode = typeCode;
            Length = length;
            Size = size;
            FrameworkType = frameworkType;
        }

        public PlcAddress Address { get; }
        public PlcTypeCode TypeCode { get; }
        public int Length { get; }
        public int Size { get; }
        public Type FrameworkType { get; }
    }

    public interface IPlcValue
    {
        PlcType Type { get; }
        object Value { get; set; }
        PlcStatus Status { get; }
    }

    public abstract class PlcValue : IPlcValue
    {
        private object value;

        protected PlcValue(PlcAddress address, PlcTypeCode code, int length, int size, Type frameworkType)
        {
            Type = new PlcType(address, code, length, size, frameworkType);
            Status = new PlcStatus(0, "Good");
        }

        public PlcType Type { get; }
        public PlcStatus Status { get; internal set; }

        public object Value
        {
            get { return value; }
            set { this.value = value is string text && Type.FrameworkType != typeof(string) ? Convert(text) : value; }
        }

        /// <summary>Turns the text of the memory file into the value's own type.</summary>
        internal virtual object Convert(string text)
        {
            if (Type.FrameworkType == typeof(bool))
            {
                return text == "1" || text.Equals("true", StringComparison.OrdinalIgnoreCase);
            }
            if (Type.FrameworkType == typeof(TimeSpan))
            {
                return TimeSpan.Parse(text, CultureInfo.InvariantCulture);
            }
            return System.Convert.ChangeType(text, Type.FrameworkType, CultureInfo.InvariantCulture);
        }
    }

    public sealed class PlcBoolean : PlcValue
    {
        public PlcBoolean(PlcAddress address) : base(address, PlcTypeCode.Bool, -1, 1, typeof(bool)) { }

        public new bool Value
        {
            get { return base.Value is bool flag && flag; }
            set { base.Value = value; }
        }
    }

    public sealed class PlcByte : PlcValue { public PlcByte(PlcAddress address) : base(address, PlcTypeCode.Byte, -1, 1, typeof(byte)) { } }
    public sealed class PlcChar : PlcValue { public PlcChar(PlcAddress address) : base(address, PlcTypeCode.Char, -1, 1, typeof(char)) { } }
    public sealed class PlcDate : PlcValue { public PlcDate(PlcAddress address) : base(address, PlcTypeCode.Date, -1, 2, typeof(DateTime)) { } }
    public sealed class PlcDateTime : PlcValue { public PlcDateTime(PlcAddress address) : base(address, PlcTypeCode.DateTime, -1, 8, typeof(DateTime)) { } }
    public sealed class PlcInt16 : PlcValue { public PlcInt16(PlcAddress address) : base(address, PlcTypeCode.Int, -1, 2, typeof(short)) { } }
    public sealed class PlcInt32 : PlcValue { public PlcInt32(PlcAddress address) : base(address, PlcTypeCode.DInt, -1, 4, typeof(int)) { } }
    public sealed class PlcReal : PlcValue { public PlcReal(PlcAddress address) : base(address, PlcTypeCode.Real, -1, 4, typeof(float)) { } }
    public sealed class PlcDouble : PlcValue { public PlcDouble(PlcAddress address) : base(address, PlcTypeCode.Double, -1, 8, typeof(double)) { } }
    public sealed class PlcUInt16 : PlcValue { public PlcUInt16(PlcAddress address) : base(address, PlcTypeCode.Word, -1, 2, typeof(ushort)) { } }
    public sealed class PlcUInt32 : PlcValue { public PlcUInt32(PlcAddress address) : base(address, PlcTypeCode.DWord, -1, 4, typeof(uint)) { } }
    public sealed class PlcTime : PlcValue { public PlcTime(PlcAddress address) : base(address, PlcTypeCode.Time, -1, 4, typeof(TimeSpan)) { } }
    public sealed class PlcTimeOfDay : PlcValue { public PlcTimeOfDay(PlcAddress address) : base(address, PlcTypeCode.TimeOfDay, -1, 4, typeof(TimeSpan)) { } }
    public sealed class PlcString : PlcValue { public PlcString(PlcAddress address, int length) : base(address, PlcTypeCode.String, length, length + 2, typeof(string)) { } }
    public sealed class PlcNull : PlcValue { public PlcNull(PlcAddress address) : base(address, PlcTypeCode.Empty, -1, 0, typeof(object)) { } }

    /// <summary>A connection to the simulated PLC memory.</summary>
    public class PlcDeviceConnection
    {
        private readonly IPDeviceEndPoint endPoint;

        internal PlcDeviceConnection(IPDeviceEndPoint endPoint)
        {
            this.endPoint = endPoint;
            State = PlcDeviceConnectionState.Created;
        }

        public PlcDeviceConnectionState State { get; private set; }

        public static string MemoryFile
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("S7_PLC_MEMORY_FILE");
                return string.IsNullOrWhiteSpace(path) ? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "plc-memory.txt") : path;
            }
        }

        /// <summary>Opens the connection; a device without an end point is faulted, not thrown.</summary>
        public void Open()
        {
            State = endPoint == null ? PlcDeviceConnectionState.Faulted : PlcDeviceConnectionState.Connected;
        }

        public void Close()
        {
            State = PlcDeviceConnectionState.Closed;
        }

        public void ReadValues(IEnumerable<IPlcValue> values)
        {
            Dictionary<string, string> memory = ReadMemory();
            foreach (PlcValue value in values.OfType<PlcValue>().Where(v => !(v is PlcNull)))
            {
                string text;
                if (State != PlcDeviceConnectionState.Connected)
                {
                    value.Status = new PlcStatus(1, "Not connected");
                }
                else if (!memory.TryGetValue(value.Type.Address.ToString(), out text))
                {
                    value.Status = new PlcStatus(2, "Address not available: " + value.Type.Address);
                }
                else
                {
                    try
                    {
                        value.Value = value.Type.FrameworkType == typeof(string) ? text : value.Convert(text);
                        value.Status = new PlcStatus(0, "Good");
                    }
                    catch (Exception ex)
                    {
                        value.Status = new PlcStatus(3, ex.Message);
                    }
                }
            }
        }

        public void WriteBoolean(PlcAddress address, bool value)
        {
            Dictionary<string, string> memory = ReadMemory();
            memory[address.ToString()] = value ? "1" : "0";
            File.WriteAllLines(MemoryFile, memory.Select(pair => pair.Key + " = " + pair.Value));
        }

        private static Dictionary<string, string> ReadMemory()
        {
            var memory = new Dictionary<string, string>();
            if (!File.Exists(MemoryFile))
            {
                return memory;
            }
            foreach (string line in File.ReadAllLines(MemoryFile))
            {
                int separator = line.IndexOf('=');
                if (separator > 0)
                {
                    try
                    {
                        memory[PlcAddress.Parse(line.Substring(0, separator)).ToString()] = line.Substring(separator + 1).Trim();
                    }
                    catch (FormatException)
                    {
                    }
                }
            }
            return memory;
        }
    }
}
