/*
 * Sends the inherited Name followed by Constants.Eot as a parameterless FT-891 set command; the
 * declared set length is 3 and nothing is read back.
 */
using RJCP.IO.Ports;

namespace HamBook.Radios.Yaesu.FT_891.CAT
{
    [Radio("Yaesu FT-891")]
    public class BeepCommand : Generic.CAT.BandUpCommand
    {
        public BeepCommand(SerialPortStream serialPort) : base(serialPort)
        {

        }

        public override CatLength CatLength => new CatLength(){Set = 3};

        public override void Set()
        {
            SerialPort.Write($"{Name}{Constants.Eot}");
        }
    }
}
