using System.Threading;
using System.Threading.Tasks;

namespace HamBook.Radios.Generic.CAT
{
   /// <summary>
   /// Abstract PA command that switches the receiver front end between the IPO and AMP values of
   /// IpoState; model subclasses implement the exchanges.
   /// </summary>
   public abstract class PreAmpIpoCommand : Cat
   {
      /// <summary>
      /// The serial port is passed straight to the Cat base; this class keeps no reference of its
      /// own.
      /// </summary>
      public PreAmpIpoCommand(RJCP.IO.Ports.SerialPortStream serialPort) : base(serialPort) { }

      public override string Name => "PA";
      public override string Definition => "PRE-AMP IPO";

      /// <summary>
      /// Determine IPO/AMP state
      /// </summary>
      /// <returns></returns>
      public abstract IpoState Read();

      /// <summary>
      /// Determine IPO/AMP state asynchronously
      /// </summary>
      /// <returns></returns>
      public abstract Task<IpoState> ReadAsync(CancellationToken cancellationToken);

      /// <summary>
      /// Set the IPO/AMP state
      /// </summary>
      /// <param name="ipoState"></param>
      /// <returns></returns>
      public abstract bool Set(IpoState ipoState);

      /// <summary>
      /// Set the IPO/AMP state
      /// </summary>
      /// <param name="ipoState"></param>
      /// <returns></returns>
      public abstract Task<bool> SetAsync(IpoState ipoState, CancellationToken cancellationToken);

      /// <summary>
      /// Set IPO/AMP state
      /// </summary>
      /// <param name="ipoState"></param>
      public abstract void Write(IpoState ipoState);

      /// <summary>
      /// Set IPO/AMP state asynchronously
      /// </summary>
      /// <param name="ipoState"></param>
      /// <returns></returns>
      public abstract Task WriteAsync(IpoState ipoState, CancellationToken cancellationToken);
   }
}
