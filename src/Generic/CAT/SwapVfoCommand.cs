using System.Threading;
using System.Threading.Tasks;

namespace HamBook.Radios.Generic.CAT
{
   /// <summary>
   /// Abstract SV command with no argument and nothing to read back; it only triggers the swap,
   /// through Set or WriteAsync.
   /// </summary>
   public abstract class SwapVfoCommand : Cat
   {
      public SwapVfoCommand(RJCP.IO.Ports.SerialPortStream serialPort) : base(serialPort) { }

      public override string Name => "SV";

      public override string Definition => "SWAP VFO";

      /// <summary>
      /// Execute swap VFO command.
      /// </summary>
      /// <returns></returns>
      public abstract void Set();

      /// <summary>
      /// Execute swap VFO command.
      /// </summary>
      /// <returns></returns>
      public abstract Task WriteAsync(CancellationToken cancellationToken);
   }
}
