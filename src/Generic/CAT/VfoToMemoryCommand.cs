using System.Security;
using System.Threading;
using System.Threading.Tasks;

namespace HamBook.Radios.Generic.CAT
{
   /// <summary>
   /// Abstract VM command that copies VFO-A into a memory channel; neither Set nor WriteAsync
   /// takes a channel or frequency argument.
   /// </summary>
   public abstract class VfoToMemoryCommand : Cat
   {
      public VfoToMemoryCommand(RJCP.IO.Ports.SerialPortStream serialPort) : base(serialPort) { }

      public override string Name => "VM";

      public override string Definition => "VFO-A TO MEMORY CHANNEL";

      /// <summary>
      /// Execute vfo->memory copy
      /// </summary>
      /// <returns></returns>
      public abstract void Set();

      /// <summary>
      /// Execute vfo->memory copy
      /// </summary>
      /// <returns></returns>
      public abstract Task WriteAsync(CancellationToken cancellationToken);
   }
}
