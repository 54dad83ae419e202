namespace HamBook
{
	/// <summary>
	/// An enumeration identifying the type of exception. 
	/// </summary>
	public enum MemoryTuneExceptionCode
	{
		/// <summary>
		/// An unset code reads as Unknown, because the default of the enum is 0.
		/// </summary>
		Unknown = 0, // Unknown failure. 
		CouldNotChangeChannel = 1, // Channel Change Failed. 
		CouldNotEnableTuner = 2, // Tuner Enable Failed. 
		CouldNotStartTuning = 3 // Tuning Start Failed
	}
}
