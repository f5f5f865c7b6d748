// Stand-in for the maker's WiFi library (RalnoVan.WiFi.Models.MacAddress and
// RalnoVan.WiFi.Interfaces.IMacAddress), which cannot be had: a 48-bit address held as a number.
using System;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFi.Interfaces
{
    public interface IMacAddress
    {
        ulong ItsUlongValue { get; }
    }
}

namespace RalnoVan.WiFi.Models
{
    /// <summary>
    /// Equal by value; written as aa:bb:cc:dd:ee:ff, the first byte being the top one.
    /// </summary>
    public class MacAddress : IMacAddress, IEquatable<MacAddress>
    {
        /// <summary>
        /// The value of an address not resolved yet: one below broadcast.
        /// </summary>
        private const ulong UnresolvedValue = 0xFFFFFFFFFFFEul;

        public MacAddress(ulong value)
        {
            ItsUlongValue = value;
        }

        public ulong ItsUlongValue { get; }

        public static MacAddress Unresolved()
        {
            return new MacAddress(UnresolvedValue);
        }

        public bool Equals(MacAddress other)
        {
            return other != null && other.ItsUlongValue == ItsUlongValue;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as MacAddress);
        }

        public override int GetHashCode()
        {
            return ItsUlongValue.GetHashCode();
        }

        public override string ToString()
        {
            var bytes = new string[6];
            for (int i = 0; i < 6; i++)
            {
                bytes[i] = ((ItsUlongValue >> (40 - 8 * i)) & 0xFF).ToString("x2");
            }
            return string.Join(":", bytes);
        }
    }
}
