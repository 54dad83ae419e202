namespace HamBook.Radios.Generic.CAT
{
   /// <summary>
   /// Abstract SC command; ScanState holds a direction, UP or DOWN, besides OFF, and its NONE value
   /// is 0.
   /// </summary>
   public abstract class ScanCommand : Cat
   {
      public ScanCommand(RJCP.IO.Ports.SerialPortStream serialPort) : base(serialPort) { }

      public override string Name => "SC";

      public override string Definition => "SCAN";

      /// <summary>
      /// Turn scan on or off
      /// </summary>
      /// <param name="scanState"></param>
      /// <returns></returns>
      public abstract bool Set(ScanState scanState);

      /// <summary>
      /// Return if scan is on?
      /// </summary>
      /// <returns></returns>
      public abstract ScanState Read();
   }
}
