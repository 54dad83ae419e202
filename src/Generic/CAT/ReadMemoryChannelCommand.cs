/*
 * Memory read command contract, code MR: Read takes a location string and returns a MemoryChannel,
 * the abstract type that MemoryChannel.Create can instantiate for a given radio.
 */
using RJCP.IO.Ports;
using System.Threading;
using System.Threading.Tasks;

namespace HamBook.Radios.Generic.CAT {
    public abstract class ReadMemoryChannelCommand : Cat {
        // メモリーの内容を読み出す
        public abstract MemoryChannel Read(string location);

        // メモリーの内容を読み出す
        public abstract Task<MemoryChannel> ReadAsync(string location, CancellationToken cancellationToken);

        public ReadMemoryChannelCommand(SerialPortStream serialPort) : base(serialPort) { }

        public override string Name => "MR";
        public override string Definition => "MEMORY CHANNEL READ";
    }
}
