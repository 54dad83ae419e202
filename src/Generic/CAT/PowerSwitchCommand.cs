using HamBook.Radios.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace HamBook.Radios.Generic.CAT
{
   /// <summary>
   /// Abstract PS command with only asynchronous members; ReadAsync yields a PowerState, whose NONE
   /// value 0 is distinct from OFF and ON.
   /// </summary>
   public abstract class PowerSwitchCommand : Cat
   {
      public PowerSwitchCommand(RJCP.IO.Ports.SerialPortStream serialPort) : base(serialPort) { }

      public override string Name => "PS";

      public override string Definition => "POWER SWITCH";

      /// <summary>
      /// Turn power on or off
      /// </summary>
      /// <param name="state"></param>
      /// <returns></returns>
      public abstract Task<bool> SetAsync(PowerState state, CancellationToken cancellationToken);

      /// <summary>
      /// Determine current power state
      /// </summary>
      /// <returns></returns>
      public abstract Task<PowerState> ReadAsync(CancellationToken cancellationToken);
   }
}
