/*
 * Steps the radio through its memory channels one at a time and runs the antenna tuner on each,
 * using CAT commands sent through the shared CatAssemblies. Start builds a queue of memory bank
 * names from MemoryBanks and hands it to a dedicated thread running Tune. Stop, and a repeated
 * Start, cancel the shared token source and join that thread. For each channel, Tune selects it
 * with "MC" and switches the tuner on with "AC". It polls until the tuner reads back on, then
 * starts tuning and polls until the state changes. A failing channel is logged and skipped.
 */
using System;
using System.Collections.Generic;
using System.Media;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using HamBook.Properties;
using HamBook.Radios;
using HamBook.Radios.Generic;
using RJCP.IO.Ports;
using Serilog;
using Configuration = HamBook.Configuration.Configuration;

namespace HamBook
{
    public class MemoryTune
    {
        private readonly CatAssemblies _catAssemblies;
        private readonly Configuration.Configuration _configuration;
        private readonly MemoryBanks _memoryBanks;

        /// <summary>
        /// Copied from the current token source in Start and read by the scan thread; replaced on
        /// each Start.
        /// </summary>
        private CancellationToken _scanningCancellationToken;
        private CancellationTokenSource _scanningCancellationTokenSource;
        /// <summary>
        /// Both Start and Stop join this thread before replacing or clearing it.
        /// </summary>
        private Thread _scanThread;
        private SerialPortStream _serialPort;

        private MemoryTune()
        {
        }

        public MemoryTune(CatAssemblies catAssemblies, SerialPortStream serialPort,
            Configuration.Configuration configuration) : this()
        {
            _catAssemblies = catAssemblies;
            _serialPort = serialPort;
            _configuration = configuration;

            // The set of channels to scan depends on the configured radio model.
            _memoryBanks = MemoryBanks.Create(_configuration.Radio);
        }

        public void Start()
        {
            // The previous scan is cancelled and joined first, so its thread has exited before the
            // token source is replaced.
            if (_scanThread != null)
            {
                if (!_scanningCancellationToken.IsCancellationRequested)
                    _scanningCancellationTokenSource.Cancel();
                _scanThread.Join(); // Wait until scan thread quits
                _scanThread = null;
            }

            _scanningCancellationTokenSource = new CancellationTokenSource();
            _scanningCancellationToken = _scanningCancellationTokenSource.Token;

            // Wait blocks the thread until the async Tune loop completes, which is what Join in
            // Start and Stop waits for.
            _scanThread = new Thread(queue => Tune(queue).Wait());

            // The queue is filled before the thread starts; after that only the scan thread
            // dequeues from it.
            var memoryBankQueue = new Queue<string>();
            foreach (var memoryBank in _memoryBanks.GetMemoryBanks())
                memoryBankQueue.Enqueue(memoryBank);

            _scanThread.Start(memoryBankQueue);
        }

        public void Stop()
        {
            if (_scanThread != null)
            {
                if (!_scanningCancellationToken.IsCancellationRequested)
                    _scanningCancellationTokenSource.Cancel();
                _scanThread.Join(); // Wait until scan thread quits
                _scanThread = null;
            }
        }

        private async Task Tune(object obj)
        {
            var memoryBankQueue = (Queue<string>)obj;
            // Ends on cancellation or an empty queue. Each pass dequeues one name, so a channel
            // that fails is dropped rather than retried.
            while (!_scanningCancellationToken.IsCancellationRequested && memoryBankQueue.Count != 0)
            {
                try
                {
                    var memoryBankName = memoryBankQueue.Dequeue();
                    bool isSet;
                    // Plays an audible cue as each channel is selected.
                    using (var soundPlayer = new SoundPlayer(Assembly.GetExecutingAssembly()
                               .GetManifestResourceStream("HamBook.Effects.pot.wav")))
                    {
                        soundPlayer.Play();

                        // A false result throws, and the catch below skips the remaining tuner
                        // steps for this channel.
                        isSet = await _catAssemblies.CatSetAsync<int, bool>("MC", new object[]
                        {
                            memoryBankName
                        }, _scanningCancellationToken);
                        if (!isSet)
                            throw new MemoryTuneException(MemoryTuneExceptionCode.CouldNotChangeChannel,
                                Resources.Could_not_change_channel);
                    }

                    isSet = await _catAssemblies.CatSetAsync<TunerState, bool>("AC", new object[]
                    {
                        TunerState.TUNER_ON
                    }, _scanningCancellationToken);
                    if (!isSet)
                        throw new MemoryTuneException(MemoryTuneExceptionCode.CouldNotEnableTuner,
                            Resources.Could_not_enable_tuner);


                    // Polls once a second until the tuner reads TUNER_ON. Read errors are ignored,
                    // and only cancellation bounds the number of attempts.
                    while (true)
                    {
                        // Cancellation makes this delay throw, and the generic catch below logs it
                        // before the outer loop sees the cancelled token and exits.
                        await Task.Delay(TimeSpan.FromSeconds(1), _scanningCancellationToken);

                        if (_scanningCancellationToken.IsCancellationRequested)
                            break;
                        try
                        {
                            var state = await _catAssemblies.CatReadAsync<TunerState>("AC", new object[]
                            {
                            }, _scanningCancellationToken);
                            if (state == TunerState.TUNER_ON)
                                break;
                        }
                        catch (Exception)
                        {
                            // Ignore
                        }
                    }

                    isSet = await _catAssemblies.CatSetAsync<TunerState, bool>("AC", new object[]
                    {
                        TunerState.TUNING_START
                    }, _scanningCancellationToken);
                    if (!isSet)
                        throw new MemoryTuneException(MemoryTuneExceptionCode.CouldNotStartTuning,
                            Resources.Could_not_start_tuning);

                    // Tuning is treated as finished as soon as the read state is anything other
                    // than TUNING_START.
                    while (true)
                    {
                        await Task.Delay(TimeSpan.FromSeconds(1), _scanningCancellationToken);

                        if (_scanningCancellationToken.IsCancellationRequested)
                            break;

                        try
                        {
                            var state = await _catAssemblies.CatReadAsync<TunerState>("AC", new object[]
                            {
                            }, _scanningCancellationToken);
                            if (state != TunerState.TUNING_START)
                                break;
                        }
                        catch (Exception)
                        {
                            // Ignore
                        }
                    }
                }
                catch (MemoryTuneException e)
                {
                    // The channel-specific reason is logged, and the loop continues with the next
                    // channel.
                    Log.Error(e, e.Message);
                }
                catch (Exception e)
                {
                    Log.Error(e, Resources.Unknown_error_while_tuning);
                }
            }
        }
    }

    /// <summary>
    /// Carries a MemoryTuneExceptionCode so each failed tuning step can be told apart from the
    /// others.
    /// </summary>
    public class MemoryTuneException : Exception
    {
        public MemoryTuneException(MemoryTuneExceptionCode reason, string message) : base(message)
        {
            MemoryTuneExceptionReason = reason;
        }

        public MemoryTuneExceptionCode MemoryTuneExceptionReason { get; }
    }
}
