/*
 * Lists the kinds of typed metadata values, each keyed by one character used both as its numeric
 * value and its serialized name.
 */
using System.Runtime.Serialization;

namespace SolriNix.FrameworkExtensions.TypedStringMetadata
{
    [DataContract]
    public enum MetadataType
    {
        /// <summary>
        /// Values are character codes, so Boolean equals 66 and casts back to 'B'.
        /// </summary>
        [EnumMember(Value = "B")] Boolean = 'B',
        [EnumMember(Value = "I")] Integer = 'I',
        [EnumMember(Value = "S")] String = 'S',
        [EnumMember(Value = "E")] Enum = 'E',
        [EnumMember(Value = "D")] DateTime = 'D',
        [EnumMember(Value = "O")] DateTimeOffset = 'O',
        [EnumMember(Value = "G")] Guid = 'G',
        [EnumMember(Value = "F")] Float = 'F',
        [EnumMember(Value = "T")] Timespan = 'T',
        [EnumMember(Value = "X")] Xml = 'X',
        [EnumMember(Value = "*")] Dynamic = '*',
    }

} // End Namespace
