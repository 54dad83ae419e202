using System.Security;
using System.Threading;
using System.Threading.Tasks;

namespace HamBook.Radios.Generic.CAT
{
   /// <summary>
   /// Abstract ST command that turns split on or off and reads it back as a SplitState; each model
   /// subclass implements the serial exchange.
   /// </summary>
   public abstract class SplitCommand : Cat
   {
      public SplitCommand(RJCP.IO.Ports.SerialPortStream serialPort) : base(serialPort) { }

      /// <summary>
      /// Set and SetAsync return a bool, while Write and WriteAsync return nothing, so only the Set
      /// pair gives a result to check.
      /// </summary>
      public override string Name => "ST";
      public override string Definition => "SPLIT";

      /// <summary>
      /// Turn split on/off
      /// </summary>
      /// <param name="state"></param>
      /// <returns></returns>
      public abstract bool Set(SplitState state);

      /// <summary>
      /// Turn split on/off asynchronously
      /// </summary>
      /// <param name="state"></param>
      /// <returns></returns>
      public abstract Task<bool> SetAsync(SplitState state, CancellationToken cancellationToken);

      /// <summary>
      /// Determine state of split
      /// </summary>
      /// <returns></returns>
      public abstract SplitState Read();

      /// <summary>
      /// Determine state of split asynchronously
      /// </summary>
      /// <returns></returns>
      public abstract Task<SplitState> ReadAsync(CancellationToken cancellationToken);

      /// <summary>
      /// Turn split state on/off
      /// </summary>
      public abstract void Write(SplitState level);

      /// <summary>
      /// Turn split state on/off asynchronously
      /// </summary>
      /// <returns></returns>
      /// <param name="level">Split state</param>
      /// <param name="cancellationToken"></param>
      public abstract Task WriteAsync(SplitState level, CancellationToken cancellationToken);
   }
}
