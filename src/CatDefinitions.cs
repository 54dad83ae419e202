/*
 * Shared types for radio command classes: the attribute that ties a class to a radio name, the
 * three lengths each command exposes, and exceptions for radio answers that are unexpected or
 * unmatched.
 */
using System;
using System.Text;

namespace HamBook.Radios
{
    /// <summary>
    /// CatAssemblies.Load matches Radio against its radio argument with exact string equality.
    /// </summary>
    public class RadioAttribute : Attribute
    {
        public RadioAttribute(string radio)
        {
            Radio = radio;
        }

        public string Radio { get; set; }
    }

    public class CatLength
    {
        public CatLength() { }

        public int Set { get; set; }

        public int Read { get; set; }

        public int Answer { get; set; }
    }

    public class UnexpectedRadioResponseException : Exception
    {
        public UnexpectedRadioResponseException() : base() { }

        public UnexpectedRadioResponseException(
            string name,
            byte[] buffer) : this()
        {
            Name = name;
            Buffer = buffer;
            // Response is the buffer decoded as ASCII, so bytes above 127 appear as question
            // marks.
            Response = Encoding.ASCII.GetString(buffer);
        }

        public string Name { get; }

        public byte[] Buffer { get; }

        public string Response { get; }
    }

    public class UnmatchedRadioResponseException : Exception
    {
        public UnmatchedRadioResponseException() : base() { }

        public UnmatchedRadioResponseException(
            string name,
            string answer) : this()
        {
            Name = name;
            Answer = answer;
        }

        public string Name { get; }

        public string Answer { get; }
    }

}
