/*
 * Sends a parameterless FT-891 CAT set command, the inherited Name followed by Constants.Eot, with
 * a declared set length of 3 and nothing read back.
 */
using RJCP.IO.Ports;

namespace HamBook.Radios.Yaesu.FT_891.CAT
{
    [Radio("Yaesu FT-891")]
    public class VfoCopyCommand : Generic.CAT.VfoAToVfoBCommand
    {
        public VfoCopyCommand(SerialPortStream serialPort) : base(serialPort)
        {

        }

        public override CatLength CatLength => new CatLength {Set = 3};

        public override void Set()
        {
            SerialPort.Write($"{Name}{Constants.Eot}");
        }
    }
}
