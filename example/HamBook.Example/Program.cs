/*
 * Takes three arguments (serial device, frequency in Hz, seconds) and drives one radio through a
 * single CatAssemblies that both the direct CAT calls and MemoryTune use. The CAT calls set up the
 * radio before MemoryTune.Start, and Stop follows after the sleep.
 */
using System;
using System.Threading;
using HamBook;
using HamBook.Radios;
using RJCP.IO.Ports;
using Serilog;

// Usage: HamBook.Example.exe PORT FREQUENCY SECONDS
// Sets VFO-A to FREQUENCY, selects memory channel 001, then runs MemoryTune for SECONDS.
Log.Logger = new LoggerConfiguration().WriteTo.Console().CreateLogger();

// The constructor only stores the device path, so a bad PORT is first reported at a CAT call, not
// here.
using var port = new SerialPortStream(args[0]);
// The radio name must equal the handlers' name exactly. With any other spelling, including other
// casing, no handlers load and Count prints 0.
using var cat = new CatAssemblies(port, "Yaesu FT-891");
Console.WriteLine($"Handlers loaded: {cat.Count}");

Console.WriteLine($"VFO-A: {cat.CatRead<int>("FA", new object[] { })}");
cat.CatSet("FA", new object[] { int.Parse(args[1]) });
Console.WriteLine($"VFO-A set: {cat.CatRead<int>("FA", new object[] { })}");

cat.CatSet("MC", new object[] { "001" });
Console.WriteLine($"Memory channel: {cat.CatRead<string>("MC", new object[] { })}");

// MemoryTune gets the same port and CatAssemblies used above, and its Configuration names the same
// radio.
var memoryTune = new MemoryTune(cat, port, new HamBook.Configuration.Configuration { Radio = "Yaesu FT-891" });
memoryTune.Start();
Thread.Sleep(TimeSpan.FromSeconds(int.Parse(args[2])));
memoryTune.Stop();
Console.WriteLine("Memory tune stopped.");
