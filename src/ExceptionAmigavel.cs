/*
 * Defines a serializable exception type whose constructors each pass their arguments straight to
 * Exception, adding no state of its own.
 */
using System;

namespace UtilitiesBriroVia
{
    [Serializable]
    public class ExceptionAmigavel : Exception
    {
        public ExceptionAmigavel() : base()
        { }

        public ExceptionAmigavel(string message) : base(message)
        { }

        public ExceptionAmigavel(string message, Exception inner) : base(message, inner)
        { }

        /// <summary>
        /// Called during deserialization to restore the base exception state from info.
        /// </summary>
        protected ExceptionAmigavel(
        System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        { }        
    }
}
