/*
 * Gives the parser one base exception whose constructor takes the inner exception as an F# option.
 * Each subclass names one failure, so callers can catch ParserException for all of them or a
 * subclass for one case.
 */
using System;
using Microsoft.FSharp.Core;

namespace PacketData.Model.Exceptions
{
    /// <summary>
    /// The parser's exceptions: a message and an optional inner exception.
    /// </summary>
    public class ParserException : Exception
    {
        /// <summary>
        /// At run time F# represents None as null, so None gives no inner exception and Some(e)
        /// passes e on.
        /// </summary>
        public ParserException(string message, FSharpOption<Exception> inner)
            : base(message, inner == null ? null : inner.Value)
        {
        }
    }

    public class UnsupportedFileTypeException : ParserException
    {
        public UnsupportedFileTypeException(string message, FSharpOption<Exception> inner) : base(message, inner) { }
    }

    public class UnsupportedPacketSourceTypeException : ParserException
    {
        public UnsupportedPacketSourceTypeException(string message, FSharpOption<Exception> inner) : base(message, inner) { }
    }

    public class UnsupportedPacketLinkTypeException : ParserException
    {
        public UnsupportedPacketLinkTypeException(string message, FSharpOption<Exception> inner) : base(message, inner) { }
    }

    public class UnknownRadioTapField : ParserException
    {
        public UnknownRadioTapField(string message, FSharpOption<Exception> inner) : base(message, inner) { }
    }
}
