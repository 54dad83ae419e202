namespace HamBook.Radios.Generic.CAT
{
   /// <summary>
   /// Abstract RI command; Read answers, for a single RadioInformationType, whether that item is
   /// currently on.
   /// </summary>
   public abstract class RadioInformationCommand : Cat
   {
      public RadioInformationCommand(RJCP.IO.Ports.SerialPortStream serialPort) : base(serialPort) { }

      public override string Name => "RI";
      public override string Definition => "RADIO INFORMATION";

      /// <summary>
      /// Is type of radio information on?
      /// </summary>
      /// <param name="radioInformationType"></param>
      /// <returns></returns>
      public abstract bool Read(RadioInformationType radioInformationType);
   }
}
