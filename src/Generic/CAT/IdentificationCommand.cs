/*
 * Identification command contract, code ID. Read and ReadAsync return only a bool rather than an
 * identity string, so each subclass decides what counts as a successful identification.
 */
using RJCP.IO.Ports;
using System.Threading;
using System.Threading.Tasks;

namespace HamBook.Radios.Generic.CAT {
    public abstract class IdentificationCommand : Cat {
        // Read
        public abstract bool Read();

        // Read
        public abstract Task<bool> ReadAsync(CancellationToken cancellationToken);

        public IdentificationCommand(SerialPortStream serialPort) : base(serialPort) { }

        public override string Name => "ID";
        public override string Definition => "IDENTIFICATION";
    }
}
