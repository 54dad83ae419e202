using System.Threading;
using System.Threading.Tasks;

namespace HamBook.Radios.Generic.CAT
{
   /// <summary>
   /// Abstract PC command for the RF power setting; per its doc comments, every int passed to or
   /// returned from its members is that setting as a percentage.
   /// </summary>
   public abstract class PowerControlCommand : Cat
   {
      public PowerControlCommand(RJCP.IO.Ports.SerialPortStream serialPort) : base(serialPort) { }

      public override string Name => "PC";
      /// <summary>
      /// Set, SetAsync, Write and WriteAsync take the percentage as their single int argument; the
      /// accepted range is up to the subclass.
      /// </summary>
      public override string Definition => "POWER CONTROL";

      /// <summary>
      /// Determine RF power setting percentage
      /// </summary>
      /// <returns></returns>
      public abstract int Read();

      /// <summary>
      /// Determine RF power setting percentage asynchronously
      /// </summary>
      /// <returns></returns>
      public abstract Task<int> ReadAsync(CancellationToken cancellationToken);

      /// <summary>
      /// Set RF power setting percentage
      /// </summary>
      /// <param name="channel"></param>
      /// <returns></returns>
      public abstract bool Set(int channel);

      /// <summary>
      /// Set RF power setting percentage asynchronously
      /// </summary>
      /// <param name="channel"></param>
      /// <returns></returns>
      public abstract Task<bool> SetAsync(int channel, CancellationToken cancellationToken);

      /// <summary>
      /// Set RF power setting percentage
      /// </summary>
      /// <param name="channel">RF power setting percentage</param>
      public abstract void Write(int channel);

      /// <summary>
      /// Set RF power setting percentage asynchronously
      /// </summary>
      /// <param name="channel">RF power setting percentage</param>
      /// <param name="cancellationToken"></param>
      /// <returns></returns>
      public abstract Task WriteAsync(int channel, CancellationToken cancellationToken);
   }
}
