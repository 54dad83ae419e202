/*
 * Defines the generic radio value types shared by the CAT commands. Small wrapper classes for
 * clarifier direction, CTCSS, phase, storage and split map between a radio's numeric or symbol
 * codes, display labels and enum or int values. Their constructors and Parse methods throw
 * ArgumentException outside their fixed tables, and each wrapper adds implicit conversions to or
 * from raw values. Abstract per-radio types (memory banks, memory channels, memory modes, menus,
 * modes) come from static Create factories that scan loaded assemblies for a subclass whose
 * RadioAttribute names the requested radio. Information is a plain record grouping these values.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Serialization;

namespace HamBook.Radios.Generic {
    /// <summary>
    /// Wraps a ShiftDirection parsed from a '+' or '-' symbol. The char and string forms behave
    /// alike, and any other symbol, including an empty or null string, throws ArgumentException.
    /// </summary>
    public class ClarifierDirection {
        public ClarifierDirection(char symbol) : this() { Direction = Parse(symbol); }

        public ClarifierDirection(string symbol) : this() { Direction = Parse(symbol); }

        /// <summary>
        /// Leaves Direction at the enum's default value, which the conversions back to char or
        /// string accept only if it is PLUS_SHIFT or MINUS_SHIFT.
        /// </summary>
        public ClarifierDirection() { }

        public ClarifierDirection(ShiftDirection shiftDirection) { Direction = shiftDirection; }

        public ShiftDirection Direction { get; set; }

        private static ShiftDirection Parse(char symbol) {
            switch (symbol) {
                case '+':
                    return ShiftDirection.PLUS_SHIFT;
                case '-':
                    return ShiftDirection.MINUS_SHIFT;
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// Only an exact one-character match succeeds: "+ " or "++" fall to default and throw, as
        /// does null, since a switch on a null string takes the default branch.
        /// </summary>
        private static ShiftDirection Parse(string symbol) {
            switch (symbol) {
                case "+":
                    return ShiftDirection.PLUS_SHIFT;
                case "-":
                    return ShiftDirection.MINUS_SHIFT;
                default:
                    throw new ArgumentException();
            }
        }

        private char ToChar() {
            switch (Direction) {
                case ShiftDirection.PLUS_SHIFT:
                    return '+';
                case ShiftDirection.MINUS_SHIFT:
                    return '-';
                default:
                    throw new ArgumentException();
            }
        }

        public static implicit operator ClarifierDirection(char symbol) { return new ClarifierDirection(symbol); }

        /// <summary>
        /// Conversion to char goes through ToChar, so a Direction other than the two shift values
        /// throws instead of producing a symbol; for example, '-' converted to ClarifierDirection
        /// and back yields '-'.
        /// </summary>
        public static implicit operator char(ClarifierDirection clarifierDirection) {
            return clarifierDirection.ToChar();
        }

        public static implicit operator ClarifierDirection(string symbol) { return new ClarifierDirection(symbol); }

        /// <summary>
        /// Repeats ToChar's mapping for strings rather than calling it, so any change to the
        /// symbols must be made here, in ToChar and in both Parse overloads.
        /// </summary>
        public static implicit operator string(ClarifierDirection clarifierDirection) {
            switch (clarifierDirection.Direction) {
                case ShiftDirection.PLUS_SHIFT:
                    return "+";
                case ShiftDirection.MINUS_SHIFT:
                    return "-";
                default:
                    throw new ArgumentException();
            }
        }
    }

    /// <summary>
    /// Wraps a CtcssMode, accepting either the labels "Off", "Enc/Dec" and "Enc" or the codes 0, 1
    /// and 2 in that order; the two tables must stay aligned.
    /// </summary>
    public class Ctcss {
        public Ctcss(string mode) : this() { Mode = Parse(mode); }

        public Ctcss(int mode) : this() { Mode = Parse(mode); }

        public Ctcss() { }

        public Ctcss(CtcssMode mode) { Mode = mode; }

        public CtcssMode Mode { get; set; }

        /// <summary>
        /// Matching is exact and case-sensitive, so "off" or "Enc/dec" throw ArgumentException;
        /// being public and static, it lets callers validate a label without building a Ctcss.
        /// </summary>
        public static CtcssMode Parse(string mode) {
            switch (mode) {
                case "Off":
                    return CtcssMode.Off;
                case "Enc/Dec":
                    return CtcssMode.EncDec;
                case "Enc":
                    return CtcssMode.Enc;
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// Example: 1 maps to EncDec, which the string conversion below renders as "Enc/Dec"; 3 or
        /// a negative number throws.
        /// </summary>
        public static CtcssMode Parse(int mode) {
            switch (mode) {
                case 0:
                    return CtcssMode.Off;
                case 1:
                    return CtcssMode.EncDec;
                case 2:
                    return CtcssMode.Enc;
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// There is no conversion back to int or from string; only the label is produced, and a
        /// Mode outside the three cases throws.
        /// </summary>
        public static implicit operator string(Ctcss ctcss) {
            switch (ctcss.Mode) {
                case CtcssMode.Off:
                    return "Off";
                case CtcssMode.EncDec:
                    return "Enc/Dec";
                case CtcssMode.Enc:
                    return "Enc";
                default:
                    throw new ArgumentException();
            }
        }
    }

    /// <summary>
    /// Plain mutable record with no validation. Reference-typed fields such as ClarifierDirection,
    /// RadioMode, Ctcss, Phase and Storage stay null until assigned, and the int and bool fields
    /// start at zero and false.
    /// </summary>
    public class Information {
        public Information() { }
        public int RadioBank { get; set; }
        public int Frequency { get; set; }
        public ClarifierDirection ClarifierDirection { get; set; }
        public int ClarifierOffset { get; set; }
        public bool Clar { get; set; }
        public RadioMode RadioMode { get; set; }
        public RadioStorage Storage { get; set; }
        public Ctcss Ctcss { get; set; }
        public Phase Phase { get; set; }
    }

    /// <summary>
    /// Per-radio source of memory bank names; concrete subclasses are located through Create.
    /// </summary>
    public abstract class MemoryBanks {
        public abstract IEnumerable<string> GetMemoryBanks();

        /// <summary>
        /// Walks every loaded assembly and type and returns a new instance of the first MemoryBanks
        /// subtype whose RadioAttribute.Radio equals radio under ordinal, case-sensitive string
        /// equality. When several types match, assembly and type enumeration order decides which
        /// wins. The match is built with its parameterless constructor.
        /// </summary>
        public static MemoryBanks Create(string radio) {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies()) {
                foreach (var type in assembly.GetTypes()) {
                    if (typeof(MemoryBanks).IsAssignableFrom(type)) {
                        var radioAttribute = type.GetCustomAttribute<RadioAttribute>();
                        if (radioAttribute != null &&
                            radioAttribute.Radio == radio) {
                            return (MemoryBanks)Activator.CreateInstance(type);
                        }
                    }
                }
            }

            // Callers must handle null: an unknown or misspelled radio name reaches this point
            // only after every loaded type has been scanned.
            return null;
        }
    }

    /// <summary>
    /// XmlRoot puts the serialized root element in the "Generic" XML namespace, and the abstract
    /// properties below are marked XmlIgnore.
    /// </summary>
    [XmlRoot(Namespace = "Generic")]
    public abstract class MemoryChannel : IEquatable<MemoryChannel> {
        [XmlIgnore] public abstract string CurrentLocation { get; set; }
        [XmlIgnore] public abstract int Frequency { get; set; }
        [XmlIgnore] public abstract string Text { get; set; }
        [XmlIgnore] public abstract MemoryRadioMode MemoryRadioMode { get; set; }
        [XmlIgnore] public abstract bool Tag { get; set; }

        /// <summary>
        /// Uses the same assembly scan as MemoryBanks.Create, but forwards param to
        /// Activator.CreateInstance. That call picks the subclass constructor matching those
        /// arguments and throws MissingMethodException if none does. A radio with no matching type
        /// gives null.
        /// </summary>
        public static MemoryChannel Create(string radio, params object[] param) {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies()) {
                foreach (var type in assembly.GetTypes()) {
                    if (typeof(MemoryChannel).IsAssignableFrom(type)) {
                        var radioAttribute = type.GetCustomAttribute<RadioAttribute>();
                        if (radioAttribute != null &&
                            radioAttribute.Radio == radio) {
                            return (MemoryChannel)Activator.CreateInstance(type, param);
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Value equality is left to each radio's subclass; implementing IEquatable lets generic
        /// collections compare channels through this method.
        /// </summary>
        public abstract bool Equals(MemoryChannel other);
    }

    /// <summary>
    /// XmlInclude registers the FT-891 MemoryRadioMode subclass so XmlSerializer can write and read
    /// it wherever a MemoryRadioMode-typed member appears; another radio's subclass would need its
    /// own XmlInclude here.
    /// </summary>
    [XmlRoot(Namespace = "Generic")]
    [XmlInclude(typeof(Yaesu.FT_891.MemoryRadioMode))]
    public abstract class MemoryRadioMode {
        [XmlIgnore] public abstract char Code { get; set; }

        [XmlIgnore] public abstract string Name { get; set; }

        [XmlIgnore] public abstract IEnumerable<string> Names { get; }

        [XmlIgnore] public abstract IEnumerable<char> Codes { get; }

        /// <summary>
        /// Constructor arguments in param go straight to the matched subclass, so their count and
        /// types must fit one of its constructors; null is returned when no type names the radio.
        /// </summary>
        public static MemoryRadioMode Create(string radio, params object[] param) {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies()) {
                foreach (var type in assembly.GetTypes()) {
                    if (typeof(MemoryRadioMode).IsAssignableFrom(type)) {
                        var radioAttribute = type.GetCustomAttribute<RadioAttribute>();
                        if (radioAttribute != null &&
                            radioAttribute.Radio == radio) {
                            return (MemoryRadioMode)Activator.CreateInstance(type, param);
                        }
                    }
                }
            }

            return null;
        }

        public abstract string CodeToName(char code);

        public abstract char NameToCode(string name);
    }

    /// <summary>
    /// Wraps a PhaseMode with the labels "Simplex", "Plus Shift" and "Minus Shift" and the codes 0,
    /// 1 and 2; it is laid out like Ctcss, including the one-way conversion to string.
    /// </summary>
    public class Phase {
        public Phase(string phase) : this() { Mode = Parse(phase); }

        public Phase(int phase) : this() { Mode = Parse(phase); }
        /// <summary>
        /// Leaves Mode at PhaseMode's default value without any check.
        /// </summary>
        public Phase() { }

        public Phase(PhaseMode mode) { Mode = mode; }

        public PhaseMode Mode { get; set; }

        /// <summary>
        /// Labels must match exactly, space included: "PlusShift" or "plus shift" throw
        /// ArgumentException.
        /// </summary>
        public static PhaseMode Parse(string mode) {
            switch (mode) {
                case "Simplex":
                    return PhaseMode.Simplex;
                case "Plus Shift":
                    return PhaseMode.PlusShift;
                case "Minus Shift":
                    return PhaseMode.MinusShift;
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// Example: 2 gives MinusShift, rendered as "Minus Shift"; any code outside 0 to 2 throws.
        /// </summary>
        public static PhaseMode Parse(int phase) {
            switch (phase) {
                case 0:
                    return PhaseMode.Simplex;
                case 1:
                    return PhaseMode.PlusShift;
                case 2:
                    return PhaseMode.MinusShift;
                default:
                    throw new ArgumentException();
            }
        }

        public static implicit operator string(Phase phase) {
            switch (phase.Mode) {
                case PhaseMode.Simplex:
                    return "Simplex";
                case PhaseMode.PlusShift:
                    return "Plus Shift";
                case PhaseMode.MinusShift:
                    return "Minus Shift";
                default:
                    throw new ArgumentException();
            }
        }
    }

    /// <summary>
    /// Per-radio menu table: Indices is an int array, and MenuToCAT takes a menu number and a text
    /// value and returns an int.
    /// </summary>
    public abstract class RadioMenu {
        public abstract int[] Indices { get; }
        public abstract int MenuToCAT(int menu, string value);

        /// <summary>
        /// Like MemoryBanks.Create, it needs a parameterless constructor on the matching subclass
        /// and returns null for an unknown radio.
        /// </summary>
        public static RadioMenu Create(string radio) {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies()) {
                foreach (var type in assembly.GetTypes()) {
                    if (typeof(RadioMenu).IsAssignableFrom(type)) {
                        var radioAttribute = type.GetCustomAttribute<RadioAttribute>();
                        if (radioAttribute != null &&
                            radioAttribute.Radio == radio) {
                            return (RadioMenu)Activator.CreateInstance(type);
                        }
                    }
                }
            }

            return null;
        }
    }

    /// <summary>
    /// Abstract operating mode pairing a one-char Code with a Name; each radio's subclass supplies
    /// both and the conversions between them.
    /// </summary>
    [XmlRoot(Namespace = "Generic")]
    public abstract class RadioMode {
        public abstract char Code { get; }

        public abstract string Name { get; }

        /// <summary>
        /// Forwards param to the matched subclass's constructor, so callers must pass arguments one
        /// of its constructors accepts; null means no type carries the requested radio name.
        /// </summary>
        public static RadioMode Create(string radio, params object[] param) {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies()) {
                foreach (var type in assembly.GetTypes()) {
                    if (typeof(RadioMode).IsAssignableFrom(type)) {
                        var radioAttribute = type.GetCustomAttribute<RadioAttribute>();
                        if (radioAttribute != null &&
                            radioAttribute.Radio == radio) {
                            return (RadioMode)Activator.CreateInstance(type, param);
                        }
                    }
                }
            }

            return null;
        }

        public abstract string CodeToName(char code);
        public abstract char NameToCode(string name);
    }

    /// <summary>
    /// Immutable storage selector holding one of the codes 0, 1, 2 or 5 (VFO, Memory, Memory Tune,
    /// PMS); codes 3 and 4 are rejected. It has no parameterless constructor and Storage has no
    /// setter, so every instance has passed validation.
    /// </summary>
    public class RadioStorage {
        public RadioStorage(string storage) { Storage = Parse(storage); }

        public RadioStorage(int storage) { Storage = Parse(storage); }

        public int Storage { get; }

        /// <summary>
        /// Non-throwing check: a recognised label yields a new RadioStorage and true, while
        /// anything else, including null, yields null and false. Its case list must match
        /// Parse(string).
        /// </summary>
        public static bool TryParse(string storage, out RadioStorage radioMode) {
            switch (storage) {
                case "VFO":
                case "Memory":
                case "Memory Tune":
                case "PMS":
                    radioMode = new RadioStorage(storage);
                    return true;
                default:
                    radioMode = null;
                    return false;
            }
        }

        /// <summary>
        /// Example: 5 succeeds as PMS, while 3 or 4 return false even though they lie inside the
        /// range, because the accepted codes are not contiguous.
        /// </summary>
        public static bool TryParse(int storage, out RadioStorage radioMode) {
            switch (storage) {
                case 0:
                case 1:
                case 2:
                case 5:
                    radioMode = new RadioStorage(storage);
                    return true;
                default:
                    radioMode = null;
                    return false;
            }
        }

        /// <summary>
        /// Private helper called only from the string constructor; unknown labels throw
        /// ArgumentException, which the implicit string conversion passes on to callers.
        /// </summary>
        private int Parse(string storage) {
            switch (storage) {
                case "VFO":
                    return 0;
                case "Memory":
                    return 1;
                case "Memory Tune":
                    return 2;
                case "PMS":
                    return 5;
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// Validates without translating: codes are stored as given, so 2 stays 2 and 5 stays 5.
        /// </summary>
        private int Parse(int storage) {
            switch (storage) {
                case 0:
                case 1:
                case 2:
                case 5:
                    return storage;
                default:
                    throw new ArgumentException();
            }
        }

        // stringからRadioStorageへのデフォルト型変換
        public static implicit operator RadioStorage(string storage) { return new RadioStorage(storage); }

        // RadioStorageからstringへのデフォルト型変換
        public static implicit operator string(RadioStorage radioStorage) {
            // Round trip example: "Memory Tune" converts to 2 and back to "Memory Tune"; because
            // Storage is always validated, the default branch is reached only if this table and
            // Parse diverge.
            switch (radioStorage.Storage) {
                case 0:
                    return "VFO";
                case 1:
                    return "Memory";
                case 2:
                    return "Memory Tune";
                case 5:
                    return "PMS";
                default:
                    throw new ArgumentException();
            }
        }

        // intからRadioStorageへのデフォルト型変換
        public static implicit operator RadioStorage(int storage) { return new RadioStorage(storage); }

        // RadioStorageからintへのデフォルト型変換
        public static implicit operator int(RadioStorage radioMode) { return radioMode.Storage; }
    }

    /// <summary>
    /// Split setting held as an int: 0 Off, 1 On, 2 +5kHz. The FT-891 split command sends and
    /// receives this code directly through the int conversions below.
    /// </summary>
    public class SplitState {
        public SplitState(string state) : this() { State = Parse(state); }

        public SplitState(int state) : this() { State = Parse(state); }
        /// <summary>
        /// Leaves State at 0, which converts to "Off".
        /// </summary>
        public SplitState() { }

        /// <summary>
        /// State is publicly settable without the range check, so a value outside 0 to 2 is
        /// rejected only when converted to string.
        /// </summary>
        public int State { get; set; }

        /// <summary>
        /// Returns false and null for any other text, including lower-case forms or null, instead
        /// of throwing.
        /// </summary>
        public static bool TryParse(string state, out SplitState splitState) {
            switch (state) {
                case "On":
                case "Off":
                case "+5kHz":
                    splitState = new SplitState(state);
                    return true;
                default:
                    splitState = null;
                    return false;
            }
        }

        /// <summary>
        /// Example: 2 gives a SplitState whose string form is "+5kHz"; 3 returns false.
        /// </summary>
        public static bool TryParse(int state, out SplitState splitState) {
            switch (state) {
                case 0:
                case 1:
                case 2:
                    splitState = new SplitState(state);
                    return true;
                default:
                    splitState = null;
                    return false;
            }
        }

        /// <summary>
        /// Unknown labels throw ArgumentException, which the implicit conversion from string passes
        /// on to callers.
        /// </summary>
        private int Parse(string state) {
            switch (state) {
                case "Off":
                    return 0;
                case "On":
                    return 1;
                case "+5kHz":
                    return 2;
                default:
                    throw new ArgumentException();
            }
        }

        private int Parse(int state) {
            switch (state) {
                case 0:
                case 1:
                case 2:
                    return state;
                default:
                    throw new ArgumentException();
            }
        }

        // stringからSplitStateへのデフォルト型変換
        public static implicit operator SplitState(string state) { return new SplitState(state); }

        // Splitstateからstringへのデフォルト型変換
        public static implicit operator string(SplitState state) {
            switch (state.State) {
                case 0:
                    return "Off";
                case 1:
                    return "On";
                case 2:
                    return "+5kHz";
                default:
                    throw new ArgumentException();
            }
        }

        // intからSplitStateへのデフォルト型変換
        public static implicit operator SplitState(int state) { return new SplitState(state); }

        // SplitStateからintへのデフォルト型変換
        public static implicit operator int(SplitState state) { return state.State; }
    }
}
