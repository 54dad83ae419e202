/*
 * Writes a parameterless FT-891 CAT set command, the inherited Name and then Constants.Eot,
 * declaring a set length of 3 and reading no reply.
 */
using RJCP.IO.Ports;

namespace HamBook.Radios.Yaesu.FT_891.CAT
{
    [Radio("Yaesu FT-891")]
    public class DisplayCommand : Generic.CAT.BandDownCommand
    {
        public DisplayCommand(SerialPortStream serialPort) : base(serialPort)
        {

        }

        public override CatLength CatLength => new CatLength(){Set = 3};

        public override void Set()
        {
            SerialPort.Write($"{Name}{Constants.Eot}");
        }
    }
}
