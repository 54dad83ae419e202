/*
 * Defines the value sets that the CAT command contracts take and return, such as IpoState for
 * PreAmpIpoCommand and TxState for TxWattCommand.
 */
namespace HamBook.Radios.Generic
{
   public enum BusyState
   {
      /// <summary>
      /// NONE and OFF share the value 0, so they compare equal and cannot be told apart once
      /// stored.
      /// </summary>
      NONE = 0,
      OFF = 0,
      ON = 1
   }

   /// <summary>
   /// Channel directions.
   /// </summary>
   public enum ChannelDirection
   {
      CHANNEL_UP = 0,
      CHANNEL_DOWN = 1
   }

   public enum CtcssMode
   {
      Off = 0,
      EncDec = 1,
      Enc = 2
   }

   public enum InformationState
   {
      OFF = 0,
      ON = 1
   }

   public enum IpoState
   {
      IPO = 0,
      AMP = 1
   }

   /// <summary>
   /// Lock states.
   /// </summary>
   public enum LockState
   {
      OFF = 0,
      ON = 1
   }

   public enum PhaseMode
   {
      Simplex = 0,
      PlusShift = 1,
      MinusShift = 2,
   }

   public enum PowerState
   {
      /// <summary>
      /// Here NONE has its own value, so 0 stays distinct from OFF; ScanState does the same.
      /// </summary>
      NONE = 0,
      OFF = 1,
      ON = 2
   }

   public enum RadioInformationType
   {
      HI_SWR = 0,
      REC = 1,
      PLAY = 2,
      TX_LED = 3,
      RX_LED = 4
   }

   public enum ScanState
   {
      NONE = 0,
      OFF = 1,
      UP = 2,
      DOWN = 3
   }

   /// <summary>
   /// Shift directions.
   /// </summary>
   public enum ShiftDirection
   {
      PLUS_SHIFT = 0,
      MINUS_SHIFT = 1
   }

   public enum TunerState
   {
      TUNER_OFF = 0,
      TUNER_ON = 1,
      TUNING_START = 2,
   }

   public enum TxState
   {
      /// <summary>
      /// As in BusyState, NONE and OFF are both 0 and compare equal.
      /// </summary>
      NONE = 0,
      OFF = 0,
      ON = 1
   }
}
