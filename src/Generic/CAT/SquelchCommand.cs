/*
 * Declares the squelch-level command contract that radio-specific subclasses fill in: a default
 * level, plus set, read and write of an integer level. Each of these also has an asynchronous form
 * that takes a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace HamBook.Radios.Generic.CAT
{
   public abstract class SquelchCommand : Cat
   {
      public SquelchCommand(RJCP.IO.Ports.SerialPortStream serialPort) : base(serialPort) { }

      public override string Name => "SQ";

      public override string Definition => "SQUELCH LEVEL";

      public abstract int GetDefault();

      public abstract bool Set(int level);
      public abstract Task<bool> SetAsync(int level, CancellationToken cancellationToken);

      public abstract int Read();
      public abstract Task<int> ReadAsync(CancellationToken cancellationToken);

      public abstract void Write(int level);
      public abstract Task WriteAsync(int level, CancellationToken cancellationToken);
   }
}
