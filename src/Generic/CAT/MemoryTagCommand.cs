using System.Threading;
using System.Threading.Tasks;

namespace HamBook.Radios.Generic.CAT
{
   /// <summary>
   /// Abstract MT command; each radio model subclasses it and supplies the channel read, set and
   /// write over the serial port it is given.
   /// </summary>
   public abstract class MemoryTagCommand : Cat
   {
      public MemoryTagCommand(RJCP.IO.Ports.SerialPortStream serialPort) : base(serialPort) { }

      public override string Name => "MT";
      public override string Definition => "MEMORY WRITE & TAG";

      /// <summary>
      /// Reads the channel stored at location; the format of the location text is left to the
      /// subclass.
      /// </summary>
      public abstract MemoryChannel Read(string location);
      public abstract Task<MemoryChannel> ReadAsync(string location, CancellationToken cancellationToken);

      /// <summary>
      /// Set memory channel
      /// </summary>
      /// <param name="channel"></param>
      /// <returns></returns>
      public abstract bool Set(MemoryChannel channel);

      /// <summary>
      /// Set memory channel
      /// </summary>
      /// <param name="channel"></param>
      /// <returns></returns>
      public abstract Task<bool> SetAsync(MemoryChannel channel, CancellationToken cancellationToken);

      /// <summary>
      ///  Write Memory Channel
      /// </summary>
      /// <param name="channel"></param>
      /// <returns></returns>
      public abstract void Write(MemoryChannel channel);

      /// <summary>
      /// Write Memory Channel asynchronously
      /// </summary>
      /// <param name="channel">The memory channel to write</param>
      /// <param name="cancellationToken"></param>
      /// <returns></returns>
      public abstract Task WriteAsync(MemoryChannel channel, CancellationToken cancellationToken);
   }
}
