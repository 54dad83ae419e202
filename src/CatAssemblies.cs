/*
 * Finds, by reflection, every Cat subclass in the running assembly that is tagged for one radio,
 * and registers one instance of each under its Name. Requests are then dispatched to those
 * instances by name: each dispatcher calls a public method with a fixed name (Read, Write, Set,
 * Parse, GetDefault or an async form) on the chosen instance. All instances share one serial port.
 * Except for CatParse, each dispatch holds a one-slot semaphore, opens the port if it is closed,
 * invokes the method, then flushes, usually closes the port and releases the semaphore. Async
 * variants append the caller's cancellation token as the last argument and await the returned
 * task, and disposing disposes every registered instance and empties the registry.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

using HamBook.Properties;

using RJCP.IO.Ports;

using Serilog;

namespace HamBook.Radios
{
    /// <summary>
    /// Raised when a command name is not registered or its instance lacks the expected method;
    /// Method names the missing method and stays null when the command itself was not found.
    /// </summary>
    public class CatCommandException : Exception
    {
        public CatCommandException() : base() { }

        public CatCommandException(
            string message,
            string command) : this()
        {
            Message = message;
            Command = command;
        }

        public CatCommandException(
            string message,
            string command,
            string method) : this(message, command)
        {
            Method = method;
        }

        /// <summary>
        /// Replaces the base message with the one passed in; the parameterless constructor leaves
        /// it null.
        /// </summary>
        public override string Message { get; }

        public string Command { get; }

        public string? Method { get; }
    }

    public class CatAssemblies : IDisposable
    {
        #region Variables

        /// <summary>
        /// Registered command instances keyed by Cat.Name; filled once by Load and emptied by
        /// Unload.
        /// </summary>
        private readonly ConcurrentDictionary<string, Cat> _catCommands;
        private readonly string _radio;
        /// <summary>
        /// One slot, so only one dispatch at a time touches the shared port; CatParse does not take
        /// it.
        /// </summary>
        private readonly SemaphoreSlim _semaphoreSlim;
        private readonly SerialPortStream _serialPort;
        /// <summary>
        /// Number of instances actually registered; duplicates and types that failed to construct
        /// are not counted. Changed only through Interlocked.
        /// </summary>
        private int _count;

        #endregion Variables

        #region Constructors

        /// <summary>
        /// Creates the empty registry and semaphore; the public constructor chains here so both
        /// exist before Load runs.
        /// </summary>
        private CatAssemblies()
        {
            _catCommands = new ConcurrentDictionary<string, Cat>();
            _semaphoreSlim = new SemaphoreSlim(1, 1);
        }

        /// <summary>
        /// The port is stored, not opened here; each dispatch opens it on demand. radio selects
        /// which tagged types Load picks up.
        /// </summary>
        public CatAssemblies(SerialPortStream serialPort, string radio) : this()
        {
            _serialPort = serialPort;
            _radio = radio;
            // Load runs inside the constructor, so the registry is complete when construction
            // returns; a type whose construction throws is logged and skipped rather than failing
            // the whole constructor.
            Load(_radio);
        }

        #endregion Constructors

        #region Properties

        public int Count
        {
            get => _count;
        }

        #endregion Properties

        #region Functions

        /// <summary>
        /// Disposes all registered instances through Unload and empties the registry.
        /// </summary>
        public void Dispose()
        {
            Unload();
        }

        private void Load(string radio)
        {
            // Resets the count so it reflects only this load.
            _ = Interlocked.Exchange(ref _count, 0);

            // Matches types deriving from Cat, directly or indirectly (Cat itself is excluded),
            // that carry a RadioAttribute whose Radio equals the argument exactly, with
            // case-sensitive string equality.
            IEnumerable<Type> selectedTypes = Assembly.GetExecutingAssembly()
                .GetTypes()
                .Where(type => type.IsSubclassOf(typeof(Cat)))
                .Where(type => type.GetCustomAttribute<RadioAttribute>() != null && type.GetCustomAttribute<RadioAttribute>()!.Radio == radio);
            foreach (Type type in selectedTypes)
            {
                try
                {
                    // Needs a public constructor taking exactly one SerialPortStream; without one,
                    // GetConstructor returns null, cat stays null and the throw below is caught
                    // and logged as a failed type. Every instance receives the same port object.
                    Cat? cat = type.GetConstructor(new Type[] { typeof(SerialPortStream) })?.Invoke(new object[] { _serialPort }) as Cat;
                    if (cat is null)
                    {
                        // This really shouldn't ever happen.
                        throw new ArgumentException(Resources.Could_not_create_assembly);
                    }

                    // Names must be unique: the first type registered under a name wins, and a
                    // later one with the same Name is logged and disposed. Which one comes first
                    // depends on the order GetTypes returns, which is not guaranteed.
                    if (_catCommands.TryAdd(cat.Name, cat))
                    {
                        _ = Interlocked.Increment(ref _count);
                    }
                    else
                    {
                        Log.Warning(Resources.Unable_to_register_assembly, cat.Name);
                        cat.Dispose();
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, Resources.Could_not_instantiate_assembly, type);
                }
            }
            // Logs the final count only after every matching type was tried.
            Log.Information(Resources.Registering_commands, Count);
        }

        private void Unload()
        {
            // Iterates a snapshot of the values rather than the dictionary itself; Clear at the
            // end empties the registry once every instance was tried.
            List<Cat> entries = new List<Cat>(_catCommands.Values);
            for (int i = 0; i < entries.Count; ++i)
            {
                try
                {
                    if (entries[i] != null)
                    {
                        Log.Debug(Resources.Disposing_assembly, entries[i].GetType().Name);
                        // All instances hold the same port, so this disposes that shared port; any
                        // exception is logged and the loop moves on to the next entry.
                        entries[i].Dispose();
                        entries[i] = null!;
                    }
                }
                catch (NullReferenceException)
                {
                    // This is expected
                }
                catch (ObjectDisposedException)
                {
                    // This is fine
                    entries[i] = null!;
                }
                catch (Exception e)
                {
                    Log.Error(e, Resources.Error_encountered_while_disposing_object);
                }
            }
            _catCommands.Clear();
        }

        /// <summary>
        /// Calls the instance's public Parse method with param as its arguments, without taking the
        /// semaphore or opening the port. A missing command or method throws CatCommandException;
        /// any exception from the call itself or from the cast to T makes it return false. Example:
        /// a Parse that throws on bad input gives false with output at default(T).
        /// </summary>
        public bool CatParse<T>(
            string command,
            object[] param,
            out T output)
        {
            Cat cat;
            if (!_catCommands.TryGetValue(command, out cat))
            {
                throw new CatCommandException(Resources.CAT_command_not_found, command);
            }

            Type type = cat.GetType();
            // GetMethod by name alone throws AmbiguousMatchException if the type has more than one
            // public Parse overload, and nothing here catches it; the same holds for every method
            // name looked up below.
            MethodInfo? method = type.GetMethod("Parse");
            if (method is null)
            {
                throw new CatCommandException(Resources.CAT_command_method_not_found, command, "Parse");
            }

            // Assigned before the try so the out parameter already holds default when the call
            // fails.
            output = default;
            try
            {
                output = (T)method.Invoke(cat, param);
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Unlike the other dispatchers it throws nothing for an unknown command or a missing
        /// GetDefault method: both cases fall through and return default(T), though the port is
        /// still opened, flushed and closed.
        /// </summary>
        public T? CatGetDefault<T>(
            string command,
            object[] param)
        {
            _semaphoreSlim.Wait();
            try
            {
                // Opens on demand; the finally block closes it again, so the port is closed
                // between dispatches.
                if (!_serialPort.IsOpen)
                {
                    _serialPort.Open();
                }
                if (_catCommands.TryGetValue(command, out Cat cat))
                {
                    Type type = cat.GetType();
                    MethodInfo? method = type.GetMethod("GetDefault");
                    if (method != null)
                    {
                        return (T)method.Invoke(cat, param);
                    }
                }
            }
            finally
            {
                // Runs on success and on exceptions alike; flush comes before close so buffered
                // output is written, and the semaphore is released last so the next caller starts
                // with the port closed.
                if (_serialPort.IsOpen)
                {
                    _serialPort.Flush();
                    _serialPort.Close();
                }
                _semaphoreSlim.Release();
            }
            return default;
        }

        /// <summary>
        /// Invokes the instance's public Set method with param and discards its return value; a
        /// missing command or method throws CatCommandException after the port was opened, and the
        /// finally block still closes it.
        /// </summary>
        public void CatSet(
            string command,
            object[] param)
        {
            _semaphoreSlim.Wait();
            try
            {
                if (!_serialPort.IsOpen)
                {
                    _serialPort.Open();
                }
                if (!_catCommands.TryGetValue(command, out Cat? cat))
                {
                    throw new CatCommandException(Resources.CAT_command_not_found, command);
                }

                Type type = cat.GetType();
                MethodInfo? method = type.GetMethod("Set");
                if (method is null)
                {
                    throw new CatCommandException(Resources.CAT_command_method_not_found, command, "Set");
                }
                // Exceptions thrown inside Set reach the caller wrapped in
                // TargetInvocationException, as with every reflective call here.
                _ = method.Invoke(cat, param);
            }
            finally
            {
                if (_serialPort.IsOpen)
                {
                    _serialPort.Flush();
                    _serialPort.Close();
                }
                _semaphoreSlim.Release();
            }
        }

        /// <summary>
        /// "SetAsync" must implement the Async/Await pattern, and automatically return a Task
        /// </summary>
        public async Task<TU> CatSetAsync<T, TU>(
            string command,
            object[] param,
            CancellationToken cancellationToken)
        {
            // If the token is cancelled before a slot is free, OperationCanceledException is
            // thrown before the try is entered, so nothing is released or closed.
            await _semaphoreSlim.WaitAsync(cancellationToken);
            try
            {
                if (!_serialPort.IsOpen)
                {
                    _serialPort.Open();
                }
                if (!_catCommands.TryGetValue(command, out Cat? cat))
                {
                    throw new CatCommandException(Resources.CAT_command_not_found, command);
                }

                Type type = cat.GetType();
                MethodInfo? method = type.GetMethod("SetAsync");
                if (method is null)
                {
                    throw new CatCommandException(Resources.CAT_command_method_not_found, command, "SetAsync");
                }

                // Requires SetAsync to be declared async, which this attribute marks; a method
                // that merely returns a Task without being async is rejected as if it were
                // missing.
                AsyncStateMachineAttribute? asyncStateMachineAttribute = method.GetCustomAttribute<AsyncStateMachineAttribute>();
                if (asyncStateMachineAttribute is null)
                {
                    throw new CatCommandException(Resources.CAT_command_method_not_found, command, "SetAsync");
                }

                // The token is appended last, so SetAsync must take it as its final parameter.
                // Example: param with two values becomes a three-element array ending in the
                // token.
                List<object> objs = new List<object>();
                objs.AddRange(param);
                objs.Add(cancellationToken);
                // The returned object must be exactly a Task<TU>; any other task type fails the
                // cast with InvalidCastException.
                return await (Task<TU>)method.Invoke(cat, objs.ToArray());
            }
            finally
            {
                // Flushes asynchronously before closing; the semaphore is released only after that
                // flush completes.
                if (_serialPort.IsOpen)
                {
                    await _serialPort.FlushAsync();
                    _serialPort.Close();
                }
                _semaphoreSlim.Release();
            }
        }

        /// <summary>
        /// Invokes the instance's public Write method synchronously and discards its result; a
        /// missing command or method throws CatCommandException.
        /// </summary>
        public void CatWrite<T>(
            string command,
            object[] param)
        {
            _semaphoreSlim.Wait();
            try
            {
                if (!_serialPort.IsOpen)
                {
                    _serialPort.Open();
                }
                if (!_catCommands.TryGetValue(command, out Cat cat))
                {
                    throw new CatCommandException(Resources.CAT_command_not_found, command);
                }

                Type type = cat.GetType();

                MethodInfo method = type.GetMethod("Write") ?? throw new CatCommandException(Resources.CAT_command_method_not_found, command, "Write");
                _ = method.Invoke(cat, param);
            }
            finally
            {
                if (_serialPort.IsOpen)
                {
                    _serialPort.Flush();
                    _serialPort.Close();
                }
                _semaphoreSlim.Release();
            }
        }

        /// <summary>
        /// Same flow as CatSetAsync, but awaits a plain Task from WriteAsync and returns no value.
        /// </summary>
        public async Task CatWriteAsync<T>(
            string command,
            object[] param,
            CancellationToken cancellationToken)
        {
            await _semaphoreSlim.WaitAsync(cancellationToken);
            try
            {
                if (!_serialPort.IsOpen)
                {
                    _serialPort.Open();
                }
                if (!_catCommands.TryGetValue(command, out Cat? cat))
                {
                    throw new CatCommandException(Resources.CAT_command_not_found, command);
                }

                Type type = cat.GetType();

                MethodInfo? method = type.GetMethod("WriteAsync");
                if (method is null)
                {
                    throw new CatCommandException(Resources.CAT_command_method_not_found, command, "WriteAsync");
                }

                AsyncStateMachineAttribute? asyncStateMachineAttribute = method.GetCustomAttribute<AsyncStateMachineAttribute>();
                if (asyncStateMachineAttribute is null)
                {
                    throw new CatCommandException(Resources.CAT_command_method_not_found, command, "WriteAsync");
                }

                List<object> objs = new List<object>();
                objs.AddRange(param);
                objs.Add(cancellationToken);
                await (Task)method.Invoke(cat, objs.ToArray());
            }
            finally
            {
                if (_serialPort.IsOpen)
                {
                    await _serialPort.FlushAsync();
                    _serialPort.Close();
                }
                _semaphoreSlim.Release();
            }
        }

        /// <summary>
        /// Same as CatWriteAsync except that the finally block only flushes and leaves the port
        /// open, so the next dispatch finds it open and skips Open.
        /// </summary>
        public async Task CatWriteAsyncManual<T>(
            string command,
            object[] param,
            CancellationToken cancellationToken)
        {
            await _semaphoreSlim.WaitAsync(cancellationToken);
            try
            {
                if (!_serialPort.IsOpen)
                {
                    _serialPort.Open();
                }
                if (!_catCommands.TryGetValue(command, out Cat? cat))
                {
                    throw new CatCommandException(Resources.CAT_command_not_found, command);
                }

                Type type = cat.GetType();

                MethodInfo? method = type.GetMethod("WriteAsync");
                if (method is null)
                {
                    throw new CatCommandException(Resources.CAT_command_method_not_found, command, "WriteAsync");
                }

                AsyncStateMachineAttribute? asyncStateMachineAttribute = method.GetCustomAttribute<AsyncStateMachineAttribute>();
                if (asyncStateMachineAttribute is null)
                {
                    throw new CatCommandException(Resources.CAT_command_method_not_found, command, "WriteAsync");
                }

                List<object> objs = new List<object>();
                objs.AddRange(param);
                objs.Add(cancellationToken);
                await (Task)method.Invoke(cat, objs.ToArray());
            }
            finally
            {
                if (_serialPort.IsOpen)
                {
                    await _serialPort.FlushAsync();
                }
                _semaphoreSlim.Release();
            }
        }

        /// <summary>
        /// Non-generic form of CatWriteAsync&lt;T&gt;: it looks up and calls WriteAsync the same
        /// way and closes the port afterwards.
        /// </summary>
        public async Task CatWriteAsync(
            string command,
            object[] param,
            CancellationToken cancellationToken)
        {
            await _semaphoreSlim.WaitAsync(cancellationToken);
            try
            {
                if (!_serialPort.IsOpen)
                {
                    _serialPort.Open();
                }
                if (!_catCommands.TryGetValue(command, out Cat? cat))
                {
                    throw new CatCommandException(Resources.CAT_command_not_found, command);
                }

                Type type = cat.GetType();

                MethodInfo? method = type.GetMethod("WriteAsync");
                if (method is null)
                {
                    throw new CatCommandException(Resources.CAT_command_method_not_found, command, "WriteAsync");
                }

                AsyncStateMachineAttribute? asyncStateMachineAttribute = method.GetCustomAttribute<AsyncStateMachineAttribute>();
                if (asyncStateMachineAttribute is null)
                {
                    throw new CatCommandException(Resources.CAT_command_method_not_found, command, "WriteAsync");
                }

                List<object> objs = new List<object>();
                objs.AddRange(param);
                objs.Add(cancellationToken);
                await (Task)method.Invoke(cat, objs.ToArray());
            }
            finally
            {
                if (_serialPort.IsOpen)
                {
                    await _serialPort.FlushAsync();
                    _serialPort.Close();
                }
                _semaphoreSlim.Release();
            }
        }

        /// <summary>
        /// Returns the result of the instance's public Read method cast to T; a missing command or
        /// method throws CatCommandException instead of returning default.
        /// </summary>
        public T? CatRead<T>(
            string command,
            object[] param)
        {
            _semaphoreSlim.Wait();
            try
            {
                if (!_serialPort.IsOpen)
                {
                    _serialPort.Open();
                }
                if (!_catCommands.TryGetValue(command, out Cat cat))
                {
                    throw new CatCommandException(Resources.CAT_command_not_found, command);
                }

                Type type = cat.GetType();
                MethodInfo? method = type.GetMethod("Read");
                return method != null
                    ? (T)method.Invoke(cat, param)
                    : throw new CatCommandException(Resources.CAT_command_method_not_found, command, "Read");
            }
            finally
            {
                if (_serialPort.IsOpen)
                {
                    _serialPort.Flush();
                    _serialPort.Close();
                }
                _semaphoreSlim.Release();
            }
        }

        /// <summary>
        /// Awaits ReadAsync, which must be declared async, return Task&lt;T&gt; and take the token
        /// as its last parameter; an unknown command throws from the else branch after the port was
        /// opened, and the finally block still closes it.
        /// </summary>
        public async Task<T?> CatReadAsync<T>(
            string command,
            object[] param,
            CancellationToken cancellationToken)
        {
            await _semaphoreSlim.WaitAsync(cancellationToken);
            try
            {
                if (!_serialPort.IsOpen)
                {
                    _serialPort.Open();
                }
                if (_catCommands.TryGetValue(command, out Cat? cat))
                {
                    Type type = cat.GetType();
                    MethodInfo? method = type.GetMethod("ReadAsync");
                    if (method is null)
                    {
                        throw new CatCommandException(Resources.CAT_command_method_not_found, command, "ReadAsync");
                    }

                    AsyncStateMachineAttribute? asyncStateMachineAttribute = method.GetCustomAttribute<AsyncStateMachineAttribute>();
                    if (asyncStateMachineAttribute is null)
                    {
                        throw new CatCommandException(Resources.CAT_command_method_not_found, command, "ReadAsync");
                    }

                    List<object> objs = new List<object>();
                    objs.AddRange(param);
                    objs.Add(cancellationToken);
                    return await (Task<T>)method.Invoke(cat, objs.ToArray());
                }
                else
                {
                    throw new CatCommandException(Resources.CAT_command_not_found, command);
                }
            }
            finally
            {
                if (_serialPort.IsOpen)
                {
                    await _serialPort.FlushAsync();
                    _serialPort.Close();
                }
                _semaphoreSlim.Release();
            }
        }

        #endregion Functions
    }
}
