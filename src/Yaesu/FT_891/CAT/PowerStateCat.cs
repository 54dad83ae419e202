/*
 * Switches the radio's power on or off and reads whether it is on, in async form only. Both calls
 * start the same way: a single zero byte is written and two bytes are read and discarded, both
 * with blocking calls. The command itself goes out only after a 1.5 second delay, on a
 * continuation. A TaskCompletionSource carries the outcome of that continuation back to the
 * awaiting caller, and a second continuation forwards faults so the call does not wait forever.
 * SetAsync finishes by calling ReadAsync to confirm the new state.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using RJCP.IO.Ports;
using HamBook.Radios.Generic;
using HamBook.Radios.Generic.CAT;

namespace HamBook.Radios.Yaesu.FT_891.CAT
{
    [Radio("Yaesu FT-891")]
    public class PowerStateCat : Generic.CAT.PowerSwitchCommand
    {
        readonly Regex _readRegex;

        public PowerStateCat(SerialPortStream serialPort) : base(serialPort)
        {
            _readRegex = new Regex($"^{Name}(?<state>[01]){Constants.Eot}$", RegexOptions.Compiled);
        }

        /// <summary>
        /// A set command and the answer are Name, one state digit and Eot; the query is just Name
        /// and Eot.
        /// </summary>
        public override CatLength CatLength => new CatLength { Set = 4, Answer = 4, Read = 3 };

        public override async Task<bool> SetAsync(PowerState state, CancellationToken cancellationToken)
        {
            SerialPort.Write(new byte[1]{0},0,1);
            // A blocking read whose two bytes are ignored; it holds the calling thread before the
            // first await.
            SerialPort.Read(new byte[2],0,2);
            TaskCompletionSource<bool> taskCompletionSource = new TaskCompletionSource<bool>();

            // The delay does not take cancellationToken, so it always runs its full 1.5 s. The
            // async lambda makes ContinueWith return a nested task, and Unwrap flattens it so the
            // fault continuation sees a failure of the write itself.
            _ = Task.Delay(1500).ContinueWith(async task =>
            {
                if (state == PowerState.OFF)
                {
                    byte[] setOff = Constants.Encoding.GetBytes($"{Name}0{Constants.Eot}");
                    await SerialPort.WriteAsync(setOff, 0, setOff.Length);
                    taskCompletionSource.TrySetResult(true);
                }
                else if (state == PowerState.ON)
                {
                    byte[] setOn = Constants.Encoding.GetBytes($"{Name}1{Constants.Eot}");
                    await SerialPort.WriteAsync(setOn, 0, setOn.Length);
                    // For ON the result is set only 5 s after the command is written, so the
                    // confirming ReadAsync begins about 6.5 s after the call started and adds its
                    // own 1.5 s delay.
                    _ = Task.Delay(5000).ContinueWith(completed =>
                    {
                        taskCompletionSource.TrySetResult(true);
                    });
                }
                else
                {
                    // Any other state writes nothing and just lets the confirming read run.
                    taskCompletionSource.TrySetResult(true);
                }
            }).Unwrap().ContinueWith(failed =>
                // A failed write ends the call with its error instead of leaving it waiting.
                taskCompletionSource.TrySetException(failed.Exception.InnerExceptions),
                TaskContinuationOptions.OnlyOnFaulted);

            await taskCompletionSource.Task;

            return await ReadAsync(cancellationToken) == state;
        }

        public override async Task<PowerState> ReadAsync(CancellationToken cancellationToken)
        {
            SerialPort.Write(new byte[1]{0},0,1);
            SerialPort.Read(new byte[2],0,2);
            TaskCompletionSource<int> waitResult = new TaskCompletionSource<int>();

            _ = Task.Delay(1500).ContinueWith(async _ =>
               {
                   var cmd = Constants.Encoding.GetBytes($"{Name}{Constants.Eot}");
                   await SerialPort.WriteAsync(cmd, 0, cmd.Length, cancellationToken);

                   var catResponse = new Byte[CatLength.Answer];
                   if (await SerialPort.ReadAsync(catResponse, 0, CatLength.Answer, cancellationToken) != CatLength.Answer)
                   {
                       //Something went wrong, the answer is not in the right format.
                       // Serial port timeout due to radio busy/freeze?
                       waitResult.TrySetResult(-1);
                       // The result is set to -1 before throwing, so the caller gets
                       // PowerState.NONE and the later TrySetException in the fault continuation
                       // has no effect; the same holds for an unmatched reply.
                       throw new UnexpectedRadioResponseException(Name, catResponse);
                   }
                   string result = Constants.Encoding.GetString(catResponse);

                   var read = _readRegex.Match(result);
                   if (!read.Success)
                   {
                       waitResult.TrySetResult(-1);
                       throw new UnmatchedRadioResponseException(Name, result);
                   }

                   int rs = int.Parse(read.Result("${state}"));
                   waitResult.TrySetResult(rs);
               }).Unwrap().ContinueWith(failed =>
               {
                   // A cancelled or failed query ends the call instead of leaving it waiting.
                   if (failed.IsCanceled) waitResult.TrySetCanceled();
                   else waitResult.TrySetException(failed.Exception.InnerExceptions);
               }, TaskContinuationOptions.NotOnRanToCompletion);

            // 0 and 1 map to OFF and ON; the -1 left by a short or unmatched reply maps to NONE.
            switch (await waitResult.Task)
            {
                case 0: return PowerState.OFF;
                case 1: return PowerState.ON;
                default: return PowerState.NONE;
            }
        }
    }
}
