using HamBook.Radios.Generic;
using RJCP.IO.Ports;
using System.Threading;
using System.Threading.Tasks;

namespace HamBook.Radios.Generic.CAT {
    /// <summary>
    /// Besides the Read, Set and Write pairs, Parse turns an answer string into Information. Set
    /// returns a bool for confirmation, and Write returns nothing.
    /// </summary>
    public abstract class AutoInformationCommand : Cat {
        // Write information state
        public abstract void Write(InformationState state);

        // Write information state asynchronously
        public abstract Task WriteAsync(InformationState state, CancellationToken cancellationToken);

        // Set information state
        public abstract bool Set(InformationState state);

        // Set information state asynchronously
        public abstract Task<bool> SetAsync(InformationState state, CancellationToken cancellationToken);

        // Read information state
        public abstract InformationState Read();

        // Read information state asynchronously
        public abstract Task<InformationState> ReadAsync(CancellationToken cancellationToken);

        // Parse input string
        public abstract Information Parse(string input);

        public AutoInformationCommand(SerialPortStream serialPort) : base(serialPort) { }

        public override string Name => "AI";
        public override string Definition => "AUTO INFORMATION";
    }
}
