namespace HamBook.Configuration
{
    /// <summary>
    /// Settings that MemoryTune reads. Radio names the radio, such as "Yaesu FT-891", and must
    /// equal a RadioAttribute exactly.
    /// </summary>
    public class Configuration
    {
        public string Radio { get; set; }
    }
}
