using System.Threading;
using System.Threading.Tasks;

namespace HamBook.Radios.Generic.CAT
{
   /// <summary>
   /// Abstract TX command for the transmit state. TxState.NONE and TxState.OFF share the value 0,
   /// so a Read result cannot tell them apart.
   /// </summary>
   public abstract class TxWattCommand : Cat
   {
      public TxWattCommand(RJCP.IO.Ports.SerialPortStream serialPort) : base(serialPort) { }

      /// <summary>
      /// The mnemonic is TX while the Definition label is TXW.
      /// </summary>
      public override string Name => "TX";

      public override string Definition => "TXW";

      /// <summary>
      /// Determine TX state
      /// </summary>
      /// <returns></returns>
      public abstract TxState Read();

      /// <summary>
      /// Determine TX state asynchronously
      /// </summary>
      /// <returns></returns>
      public abstract Task<TxState> ReadAsync(CancellationToken cancellationToken);

      /// <summary>
      /// Set the TX state
      /// </summary>
      /// <param name="channel"></param>
      /// <returns></returns>
      public abstract bool Set(TxState channel);

      /// <summary>
      /// Set the TX state asynchronously
      /// </summary>
      /// <param name="channel"></param>
      /// <returns></returns>
      public abstract Task<bool> SetAsync(TxState channel, CancellationToken cancellationToken);

      /// <summary>
      /// Set TX state
      /// </summary>
      /// <param name="channel"></param>
      public abstract void Write(TxState channel);

      /// <summary>
      /// Set TX state asynchronously
      /// </summary>
      /// <param name="channel"></param>
      /// <returns></returns>
      public abstract Task WriteAsync(TxState channel, CancellationToken cancellationToken);
   }
}
